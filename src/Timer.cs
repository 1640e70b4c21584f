using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	private	int seconds = 45;
	private	Text st;
	private float nextTime;
	
	// Use this for initialization
	void Start () {
		st = GetComponent<Text>();
		
		// Ticks on Time.time, which stops when timeScale is 0, so the countdown pauses with the
		// game.
		nextTime = Time.time + 1;
		
		if(st != null){
			st.text = ToString();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// logic for reduce 1 second
		if (Time.time > nextTime) {
			// The countdown stops at 0 and never goes negative.
			if(seconds > 0){
				// subtract 1 second
				seconds--;
				
				if(st != null){
					st.text = ToString();
				}
			}
			
			// set next time
			nextTime = Time.time + 1;
		}		
	}
	
	public int Seconds{
		get { return seconds; }
		set{
			seconds = value;
			
			if(st != null){
				st.text = ToString();
			}
		}
	}
	
	// Extend to string function
	string ToString(){
		// The m:ss display holds only for 0-59 seconds. For example, 7 shows "0:07".
		if(seconds < 10) {
			return "0:0" + seconds;
		}
		return "0:" + seconds;
	}
}
