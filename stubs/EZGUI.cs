// Stand-ins for two EZGUI controls, which are not on these machines: SpriteText holds the text that it
// shows; UIPanelManager shows one of its child panels at a time.
using UnityEngine;

public class SpriteText : MonoBehaviour {
	public string Text;
}

public class UIPanelManager : MonoBehaviour {
	int shown = -1;

	public void BringIn(int index) {
		Dismiss();
		shown = index;
		transform.GetChild(index).gameObject.SetActive(true);
	}

	public void Dismiss() {
		if (shown >= 0) transform.GetChild(shown).gameObject.SetActive(false);
		shown = -1;
	}
}
