using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one level: the timer, result popups, pause, and the level's stats. Time.timeScale == 0 is
/// the "game stopped" state that every popup and check below relies on.
/// </summary>
public class InGameController : MonoBehaviour {

	public GameObject  	pausePopup;
	public GameObject 	winPopup;
	public GameObject 	collidePopup;
	public GameObject 	trafficBackedUpPopup;
	public GameObject 	startLevel;
	public Timer 		timer;
	
	private	SoundManager 	sm;
	private float 	        fBackKeyInputTime;
	private	InputController objIC;
	private string          confirmFrom = string.Empty;

	// Use this for initialization
	void Start () {
        pausePopup.SetActive(false);
        winPopup.SetActive(false);
		collidePopup.SetActive(false);
		trafficBackedUpPopup.SetActive(false);
        startLevel.SetActive(true);
		
		// apply background selection
		GameObject plane = GameObject.Find("Plane");
		// With int arguments Random.Range excludes the max, so this loads Env1 or Env2.
		plane.GetComponent<MeshRenderer>().material = Resources.Load("Env/Env" + Random.Range(1, 3)) as Material;

		// get sound manager
		sm 							= GameObject.Find("SoundManager").GetComponent<SoundManager>();
		
		// input the seconds
		timer.Seconds 				= Globals.currentLevelTime;
		
		// get instance of input controller
		objIC 						= GameObject.Find("InputController").GetComponent<InputController>();

		// The start banner and all three result popups show the same "LEVEL n" caption.
		string levelInfo = "LEVEL " + Globals.currentLevelNumber;
		startLevel.transform.Find("level_number_text").GetComponent<Text>().text = levelInfo;
		winPopup.transform.Find("title").GetComponent<Text>().text = levelInfo;
		collidePopup.transform.Find("title").GetComponent<Text>().text = levelInfo;
		trafficBackedUpPopup.transform.Find("title").GetComponent<Text>().text = levelInfo;

		// Invoke runs on scaled time, so the banner fades after 2 seconds of unpaused play.
		Invoke("HideStartLevel", 2);
	}
	
	void HideStartLevel(){
		startLevel.GetComponent<Animator>().SetTrigger("Fade");
	}
	
	// calcute time and if win, call win alert
	void Update () {
		// The winPopup and timeScale checks stop this from firing again every frame. They also
		// stop a crash, jam or pause that already froze time from turning into a win.
		if(timer != null && !winPopup.activeSelf && timer.Seconds <= 0 && Time.timeScale > 0){
			Time.timeScale 	= 0;
			ShowWinPopup();
		}
		
		// back key
		if (Time.realtimeSinceStartup > fBackKeyInputTime && Input.GetKey(KeyCode.Escape))
		{
			// GetKey reports a held key, so this delay stops one press from toggling every frame.
			// It uses real time because Time.time is frozen while paused.
			fBackKeyInputTime 		= Time.realtimeSinceStartup + 0.2f;
			if (Time.timeScale != 0.0f)
			{
				PauseClick();
				fBackKeyInputTime 	= Time.realtimeSinceStartup + 1.0f;
			}
			// Only the pause popup resumes. A win, crash or backed-up popup keeps the game stopped.
			else if (confirmFrom == "PAUSEMENU")
			{
				ResumeClick();
			}
        }
	}

	/// <summary>
	/// Counts the win, then advances and saves the level number. The next and retry buttons rely on
	/// the level number already pointing at the following level, which after the last stays 35.
	/// </summary>
	public void ShowWinPopup(){
		winPopup.SetActive(true);
		Time.timeScale 		= 0;
		
		confirmFrom 		= "WIN";
		
		ScoringSystem.TotalLevelCompleted++;
		// Rank holds the highest level number ever won.
		if(Globals.currentLevelNumber > ScoringSystem.Rank)
			ScoringSystem.Rank = Globals.currentLevelNumber;

		Globals.currentLevelNumber++;
		// Level 35 is the last, so the text switches to the all-levels-complete message and the
		// level number stays at 35.
		if(Globals.currentLevelNumber > 35){
			Globals.currentLevelNumber = 35;
			winPopup.transform.Find("txt1").GetComponent<Text>().text = "CONGRATULATION !!";
			winPopup.transform.Find("txt2").GetComponent<Text>().text = "YOU HAVE COMPLETE ALL LEVEL.";
		}

        // Progress only moves upward, so replaying an earlier level does not lower the saved
        // level.
        if (PlayerPrefs.GetInt("CurrentLevelNumber") < Globals.currentLevelNumber)
        {
		    PlayerPrefs.SetInt("CurrentLevelNumber", Globals.currentLevelNumber);
        }
		
		// play transion sound
		sm.PlaySound(eSound.Transition);

		if (!Globals.IsAdDisabled){
			Ads.Instance.ShowDefaultAd();
		}
	}

	public void ShowCollidePopup(){
		// If a pause or popup already froze time, a second collision from the same crash is
		// neither counted nor shown again.
		if (Time.timeScale == 0) return; // Don't show on multiple occasion
		
		collidePopup.SetActive(true);
		confirmFrom 		= "COLLIDE";

		if(Time.timeScale > 0) ScoringSystem.TotalAccidentCaused++;
		Time.timeScale 		= 0;
		sm.PlaySound(eSound.Transition);
	}

	public void ShowTrafficBackedUpPopup(){
		trafficBackedUpPopup.SetActive(true);
		confirmFrom          = "BACKEDUP";
		Time.timeScale       = 0;

		// play transion sound
		sm.PlaySound(eSound.Transition);
	}
	
	// Pause button clicked, pause the game
	public void PauseClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		
		confirmFrom 				= "PAUSEMENU";
		
		// pause the game
		Time.timeScale 				= 0;
		
		// play transion sound
		sm.PlaySound(eSound.Transition);
		
		// show pause pannel
		pausePopup.SetActive(true);
	}
	
	// Resume button clicked, wake up the game
	public void ResumeClick()
	{
		confirmFrom 				= string.Empty;
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		
		// apply the game
		Time.timeScale 				= 1;
		
		// hide pause menu
		pausePopup.SetActive(false);
	}
	
	public void RestartClick(){
		// Play sound
		sm.PlaySound(eSound.Button_Click);

		RestartLevel();
	}

	public void RetryClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);

		// A retry first widens the spawn interval on every object tagged "Generator", then
		// reloads.
		GameObject[] generators = GameObject.FindGameObjectsWithTag("Generator");
		foreach(GameObject go in generators){
			go.GetComponent<CarGenerator>().IncreaseGenerationInterval();
		}

		RestartLevel();
	}

	void RestartLevel(){
		// Level scenes are named "Level" + number. The Loading scene reads Globals.currentLevel to
		// pick what to load.
		Globals.currentLevel = "Level" + Globals.currentLevelNumber;
		
		// wake up the game
		Time.timeScale = 1;
		
		// remove banner ad
		Ads.Instance.HideBanner();
		
		// load level
		SceneManager.LoadScene("Loading");
	}
	
	public void NextLevelClick()
	{
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		
		Globals.currentLevel = "Level" + Globals.currentLevelNumber;
		
		// wake up the game
		Time.timeScale = 1;
		
		// remove banner ad
		Ads.Instance.HideBanner();
		
		// load level
		SceneManager.LoadScene("Loading");
	}

	// Quit button clicked, wake up the game
	public void QuikMenuClick()
	{
		// wake up the stopped game
		Time.timeScale = 1;
		
		// "Menu" makes the Loading scene load the menu on its own instead of MainLevel plus a
		// level.
		Globals.currentLevel = "Menu";

		// remove banner ad
		Ads.Instance.HideBanner();

		// load level
		SceneManager.LoadScene("Loading");
		
		if(!Globals.IsAdDisabled){
			// show interstitial ads
			Ads.Instance.ShowDefaultAd();
		}
	}

	/// <summary>
	/// Called once for each car that reaches a passing trigger. In Classic this counts lifetime
	/// cars. In the other mode it pays the level number + 1 in coins (level 2 pays 3). It also
	/// scores into a slot indexed by the level number, and RewardCoins has only slots 0-3.
	/// </summary>
	public void CarPass(){
		if(Globals.gGameMode == GameMode.Classic){
			ScoringSystem.TotalCarClear++;
		}
		else{
			RewardCoins.AddCoins(Globals.currentLevelNumber + 1);
			RewardCoins.IncreaseServivalModeScore(Globals.currentLevelNumber);
		}
	}
}
