/*
 * Destroys the parent of any collider that enters this trigger.
 */
using UnityEngine;

public class RoadEndIndicator : MonoBehaviour {

	void OnTriggerEnter(Collider collider)
	{
		Object.Destroy(collider.transform.parent.gameObject);
	}
}
