/*
 * Keeps the coin balance and per-slot survival scores in static fields. LoadData, which Logo calls
 * once, reads the coins and the four saved high scores. Coin changes are written to PlayerPrefs at
 * once, while current scores live only in memory.
 */
using UnityEngine;

public static class RewardCoins {

	private static int rewardCoins = 0;
	/// <summary>
	/// There are four slots, so every level argument below must be from 0 to 3.
	/// </summary>
	private static int[] servivalModeScore = new int[4];
	private static int[] servivalModeHighScore = new int[4];
	
	public static void LoadData()
	{
		if(!PlayerPrefs.HasKey("RewardCoins"))
			rewardCoins = 0;
		else
			rewardCoins = PlayerPrefs.GetInt("RewardCoins");

		InitServivalHighScore();
	}
	
	private static void SaveCoinsInPref(){
		PlayerPrefs.SetInt("RewardCoins", rewardCoins);
	}

	public static void AddCoins(int coins){
		rewardCoins += coins;
		SaveCoinsInPref();
	}
	
	public static void MinusCoins(int coins){
		rewardCoins -= coins;
		SaveCoinsInPref();
	}

	public static int RewardCoinsData{
		get{return rewardCoins;}
	}

	private static void InitServivalHighScore(){
		servivalModeHighScore[0] = PlayerPrefs.GetInt("ServivalModeHighScore0");
		servivalModeHighScore[1] = PlayerPrefs.GetInt("ServivalModeHighScore1");
		servivalModeHighScore[2] = PlayerPrefs.GetInt("ServivalModeHighScore2");
		servivalModeHighScore[3] = PlayerPrefs.GetInt("ServivalModeHighScore3");
	}

	public static void ResetServivalModeScore(int level){
		servivalModeScore[level] = 0;
	}

	public static void IncreaseServivalModeScore(int level){
		servivalModeScore[level]++;
	}

	public static int GetServivalModeScore(int level){
		return servivalModeScore[level];
	}

	/// <summary>
	/// This also raises and saves the stored high score when the current score beats it: with a
	/// high of 5 and a current score of 7, it saves 7 under ServivalModeHighScore plus the index.
	/// </summary>
	public static int GetServivalModeHighScore(int level){
		if(servivalModeHighScore[level] < servivalModeScore[level]){
			servivalModeHighScore[level] = servivalModeScore[level];
			PlayerPrefs.SetInt("ServivalModeHighScore"+level, servivalModeHighScore[level]);
		}

		return servivalModeHighScore[level];
	}

}
