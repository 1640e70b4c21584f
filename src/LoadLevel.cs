/*
 * Loads the scene named in Globals.currentLevel: Menu alone, any other name added on top of
 * MainLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour {
	// Use this for initialization
	void Start () {
        if (Globals.currentLevel == "Menu")
			SceneManager.LoadScene(Globals.currentLevel);
		else
		{
			SceneManager.LoadScene("MainLevel");
			SceneManager.LoadScene(Globals.currentLevel, LoadSceneMode.Additive );
		}
	}
}
