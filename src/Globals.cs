/// <summary>
/// Game-wide settings and the level being played.
/// </summary>
public static class Globals {
	public static string 	currentLevel 		= "Level1";
	public static int 		currentLevelNumber 	= 1;
	public static int 		currentLevelTime 	= 60;
	public static GameMode 	gGameMode 			= GameMode.Classic;

	// "ON" as the menu defines it: music 0.5, sound 0.7.
	public static float 	gMusicVol 			= 0.5f;
	public static float 	gSoundVol 			= 0.7f;
	public static bool 		bIsVibraionOn 		= true;

	public static bool 		IsAdDisabled 		= false;
}
