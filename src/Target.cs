/*
 * Counts passing cars toward a goal, shows the count as current/target, and ends the level at the
 * goal; setting MaxTarget restarts the count at 0.
 */
using UnityEngine;

public class Target : MonoBehaviour {
	private int current;
	private int _target = 30;
	private SpriteText			 st;
	private InGameController	 inGameController;

	// Use this for initialization
	void Start () 
	{
		st = GetComponent<SpriteText>();
		inGameController = GameObject.Find("InGameController").GetComponent<InGameController>();
	}
	
	public int MaxTarget
	{
		get {return _target;}
		set
		{
			current = 0;
			_target = value;
			if (st != null)
				st.Text = current.ToString() + "/" + _target.ToString();
		}
	}

	public int Current {get {return current;}}

	public void OnCarPass()
	{
		current++;
		if (st != null)
			st.Text = current.ToString() + "/" + _target.ToString();

		// Only an exact match fires, so with a goal of 30 the 30th pass calls Win after 0.2
		// seconds.
		if (current == _target)
			Invoke("Win", 0.2f);
	}

	void Win()
	{
		Time.timeScale 	= 0;
		
		inGameController.ShowWinPopup();
	}
}
