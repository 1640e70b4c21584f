using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour {
	public UIPanelManager panelManager;
	// Use this for initialization
	void Start () {
		// The game starts here, so the saved stats and coins are read once.
		ScoringSystem.LoadData();
		RewardCoins.LoadData();
		
		// Reuses an existing "myfacebook" object so returning to this scene does not create a
		// second one.
		GameObject go = GameObject.Find("myfacebook");
		if(go == null){
			go = GameObject.Instantiate(Resources.Load("Prefabs/myfacebook") as GameObject) as GameObject;
			go.name = "myfacebook";
		}

		// Panel 0 shows for 4 s, panel 1 for 4 s, then a 1 s dismiss, then the menu loads.
		panelManager.BringIn(0);
		Invoke("ShowGameName", 4);
	}

	void ShowGameName()
	{
		panelManager.BringIn(1);
		Invoke("DismissGameName", 4);
	}
	
	void DismissGameName(){
		panelManager.Dismiss();
		Invoke("LoadMenu", 1);
	}

	void LoadMenu(){
        SceneManager.LoadScene("Menu");
	}
}
