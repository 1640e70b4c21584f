/*
 * Runs the main menu. Start hides the help, settings and objective panels, reads the saved music,
 * sound and vibration settings into Globals, and shows each one as ON or OFF. Play reads the saved
 * level, which defaults to 1, and opens the objective panel. Its continue button sets Classic
 * mode, the level scene name and a 60-second time, then loads the Loading scene, whose LoadLevel
 * opens that level. The settings toggles and the reset confirm write straight to PlayerPrefs, and
 * the store buttons set Globals.IsAdDisabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
	public Button		continueBtn;
	public GameObject 	helpMenu;
	public GameObject 	settingMenu;
	public GameObject 	objectiveMenu;
	
	private Text 		musicStatus;
	private Text 		soundStatus;
	private Text		vibrationStatus;
	private SoundManager sm;

	// Use this for initialization
	void Start () {
        helpMenu.SetActive(false);
        settingMenu.SetActive(false);
		objectiveMenu.SetActive(false);

		// The status labels must be found before InitOptions runs, because it writes their text.
		musicStatus 		= settingMenu.transform.Find("music_btn/Text").GetComponent<Text>();
		soundStatus 		= settingMenu.transform.Find("sound_btn/Text").GetComponent<Text>();
		vibrationStatus 	= settingMenu.transform.Find("vibrate_btn/Text").GetComponent<Text>();
		
		InitOptions();
		sm 		= GameObject.Find("SoundManager").GetComponent<SoundManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void InitOptions(){
		if(PlayerPrefs.HasKey("music")){
			Globals.gMusicVol 		= PlayerPrefs.GetFloat("music");
		}
		if(PlayerPrefs.HasKey("sound")){
			Globals.gSoundVol 	= PlayerPrefs.GetFloat("sound");
		}
		if(PlayerPrefs.HasKey("vibration")){
			// VibrationClick saves vibration as an int, 1 for on and 0 for off.
			Globals.bIsVibraionOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("vibration"));
		}
		
		// ON is shown only for the exact volume that MusicClick sets; a saved 0 or any other value
		// shows OFF.
		if( Globals.gMusicVol == 0.5f){
			musicStatus.text 	= "ON";
		}
		else{
			musicStatus.text 	= "OFF";
		}
		
		if(Globals.gSoundVol == 0.7f){
			soundStatus.text 	= "ON";
		}
		else{
			soundStatus.text 	= "OFF";
		}

		if(Globals.bIsVibraionOn){
			vibrationStatus.text 	= "ON";
		}
		else{
			vibrationStatus.text 	= "OFF";
		}
	}

	void LoadLevel(){
		Ads.Instance.HideBanner();
		
		Globals.gGameMode 		= GameMode.Classic;
		// With a level number of 3 this becomes Level3, the scene that LoadLevel adds on top of
		// MainLevel.
		Globals.currentLevel 	= "Level" + Globals.currentLevelNumber;
		// InGameController copies this value into its timer when the level starts.
		Globals.currentLevelTime = 60;
		SceneManager.LoadScene("Loading");
	}
	
	public void PlayGameBtnClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		// The saved level is the one InGameController writes after each win.
		Globals.currentLevelNumber 	= PlayerPrefs.GetInt("CurrentLevelNumber", 1);
		ShowObjectiveMenu();
	}

	void ShowObjectiveMenu(){
		objectiveMenu.SetActive(true);
		objectiveMenu.GetComponent<Animator>().SetTrigger("OpenEffect");
		// The title uses the level number that PlayGameBtnClick has just loaded.
		objectiveMenu.transform.Find("title").GetComponent<Text>().text = "LEVEL " + Globals.currentLevelNumber.ToString();
	}

	public void ObjectiveCloseBtnClick(){
		objectiveMenu.SetActive(false);
	}

	public void ContinueObjectiveBtnClick(){
		LoadLevel();
	}

	public void HelpBtnClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		
		helpMenu.SetActive(true);
		helpMenu.GetComponent<Animator>().SetTrigger("OpenEffect");
	}
	
	public void HelpCloseBtnClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		
		helpMenu.SetActive(false);
	}
	
	public void SettingsBtnClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		
		settingMenu.SetActive(true);
		settingMenu.GetComponent<Animator>().SetTrigger("OpenEffect");
	}
	
	public void SettingsCloseBtnClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		
		settingMenu.SetActive(false);
	}
	
	// Setting page button process
	public void MusicClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);

		// Any value other than 0.5 counts as off, so the click switches it to 0.5.
		if( Globals.gMusicVol == 0.5f){
			Globals.gMusicVol 	= 0.0f;
			musicStatus.text 	= "OFF";
		}
		else{
			Globals.gMusicVol 	= 0.5f;
			musicStatus.text 	= "ON";
		}
		
		PlayerPrefs.SetFloat("music", Globals.gMusicVol);
	}
	public void SoundClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		
		// Sound works like music, but its on volume is 0.7.
		if(Globals.gSoundVol == 0.7f){
			Globals.gSoundVol 	= 0.0f;
			soundStatus.text 	= "OFF";
		}
		else{
			Globals.gSoundVol 	= 0.7f;
			soundStatus.text 	= "ON";
		}
		
		PlayerPrefs.SetFloat("sound", Globals.gSoundVol);
	}

	public void VibrationClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);

		if(Globals.bIsVibraionOn){
			Globals.bIsVibraionOn 	= false;
			vibrationStatus.text 	= "OFF";
		}
		else{
			Globals.bIsVibraionOn 	= true;
			vibrationStatus.text 	= "ON";
		}

		PlayerPrefs.SetInt("vibration", System.Convert.ToInt32(Globals.bIsVibraionOn));
	}

	public void NoAdsBtnClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		
		IAPSystem.Instance.PurchaseProduct(IAPSystem.kDisableAds, (string error) =>{
		                                   	// InGameController reads this flag before it shows
		                                   	// interstitial ads.
		                                   	Globals.IsAdDisabled = true;
		                                   	GenricPopup.Instance.Show ("PURCHASE", "ADS HAS BEEN DSIABLED.", false);
		                                   	});
	}
	
	public void RestoreBtnClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);
		
		IAPSystem.Instance.RestorePurchases((System.Collections.Generic.List<string> items) =>{
		                                    	// The restored message is shown whether or not the
		                                    	// ad product is in the list.
		                                    	if(items.Contains(IAPSystem.kDisableAds))
		                                    		Globals.IsAdDisabled = true;
		                                    	GenricPopup.Instance.Show ("RESTORE PURCHASE", "YOUR PURCHASE HAS BEEN RESTORED.", false);
		                                    	});
	}

	public void ResetBtnClick(){
		// play button click sound
		sm.PlaySound(eSound.Button_Click);

		// Only level progress is reset; ScoringSystem stats and coins stay as they are.
		GenricPopup.Instance.Confirm ("RESET", "DO YOU WANT TO RESET YOUR GAME PROGRESSION AND START FRON BEGINING.", false, (eConfirmChoice ch) =>{
			if(ch == eConfirmChoice.Yes){
				PlayerPrefs.SetInt("CurrentLevelNumber", 1);
				Globals.currentLevelNumber = 1;
			}
		});
	}
}
