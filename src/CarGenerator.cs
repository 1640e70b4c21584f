using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes a car from the car object every interval of game time.
/// </summary>
public class CarGenerator : MonoBehaviour {
	public GameObject 	car;
	public float 		interval = 3;

	// What retries added, by level and generator. It outlives the scene, so the reloaded level keeps it.
	static Dictionary<string, float> widening = new Dictionary<string, float>();
	private float 		nextTime;

	void Start () {
		nextTime = Time.time + Interval;
	}

	void Update () {
		if(Time.time >= nextTime){
			GameObject go = Instantiate(car) as GameObject;
			go.SetActive(true);
			nextTime = Time.time + Interval;
		}
	}

	string Key {
		get { return Globals.currentLevel + "/" + gameObject.name; }
	}

	float Added {
		get {
			float added;
			widening.TryGetValue(Key, out added);
			return added;
		}
	}

	float Interval {
		get { return interval + Added; }
	}

	public void IncreaseGenerationInterval(){
		widening[Key] = Added + 1;
	}
}
