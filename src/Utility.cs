using UnityEngine;

public static class Utility {
	/// <summary>
	/// The descendant of that name, at any depth, or null.
	/// </summary>
	public static Transform FindTransform(Transform parent, string name){
		for(int i = 0; i < parent.childCount; i++){
			Transform child = parent.GetChild(i);
			if(child.gameObject.name == name)
				return child;
			Transform found = FindTransform(child, name);
			if(found != null)
				return found;
		}
		return null;
	}
}
