/*
 * A message popup that survives scene loads and starts hidden. Showing it sets a 30-second
 * real-time timeout, after which the text becomes a timeout notice and the OK button appears.
 */
using UnityEngine;

public class TopPopup : MonoBehaviour {
	
	private SpriteText 	objMsg;
	private GameObject 	goOk;
	private float		timeoutTime;
	
	void Awake(){
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start () {
		objMsg 			= Utility.FindTransform(transform, "msg_text").GetComponent<SpriteText>();
		objMsg.Text 	= string.Empty;
		
		goOk 			= Utility.FindTransform(transform, "ok").gameObject;
		
		gameObject.SetActiveRecursively(false);
	}
	
	void Update(){
		// Zero means no timeout is pending; real time keeps counting while timeScale is 0.
		if(timeoutTime != 0 && Time.realtimeSinceStartup > timeoutTime){
			objMsg.Text 	= "TRANSCATION TIME OUT.";
			goOk.SetActiveRecursively(true);
			timeoutTime 	= 0;
		}
	}
	
	public void ShowTopPopup(string msg, bool showOk)
	{
		timeoutTime 	= Time.realtimeSinceStartup + 30f;
		objMsg.Text 	= msg;
		gameObject.SetActiveRecursively(true);
		if(!showOk)
			goOk.SetActiveRecursively(false);
	}
	
	void OKClick(){
		gameObject.SetActiveRecursively(false);
	}
}
