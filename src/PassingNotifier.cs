using UnityEngine;

public class PassingNotifier : MonoBehaviour {
	private InGameController inGameController;
	private SoundManager sm;

	// Use this for initialization
	void Start ()
	{
		sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		inGameController = GameObject.Find("InGameController").GetComponent<InGameController>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Every collider entering this trigger plays a sound and counts as one car pass.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		sm.PlaySound(eSound.Popup_Display);
		
		inGameController.CarPass();
	}
	
}
