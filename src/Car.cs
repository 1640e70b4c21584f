using UnityEngine;

/// <summary>
/// Drives on until a signal stops it. Its collider sits on a child object.
/// </summary>
public class Car : MonoBehaviour {
	public float 	speed 			= 5;
	// How many cars the lane before a signal holds.
	public int 		laneCapacity 	= 5;

	private bool 	stopped;
	private InGameController inGameController;

	void Start () {
		inGameController = GameObject.Find("InGameController").GetComponent<InGameController>();
	}

	void Update () {
		if(!stopped)
			transform.Translate(0, 0, speed * Time.deltaTime);
	}

	/// <summary>
	/// Stops at a signal, at that place in its queue (0 is the first).
	/// </summary>
	public void Break(int place){
		stopped = true;
		// A place that the lane can't hold means the traffic has backed up.
		if(place >= laneCapacity)
			inGameController.ShowTrafficBackedUpPopup();
	}

	public void Accelarate(){
		stopped = false;
	}

	void OnTriggerEnter(Collider collider){
		// Only another car's collider is a crash.
		if(collider.transform.parent == null || collider.transform.parent.GetComponent<Car>() == null)
			return;
		if(Globals.bIsVibraionOn)
			Handheld.Vibrate();
		inGameController.ShowCollidePopup();
	}
}
