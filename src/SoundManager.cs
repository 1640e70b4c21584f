using UnityEngine;

/// <summary>
/// Plays the sound effects at the sound volume and keeps the music at the music volume.
/// </summary>
public class SoundManager : MonoBehaviour {
	public AudioSource 	music;
	public AudioSource 	effects;
	// One clip for each eSound, in its order.
	public AudioClip[] 	clips;

	void Update () {
		// The menu's switch is heard at once.
		music.volume = Globals.gMusicVol;
	}

	public void PlaySound(eSound sound){
		effects.PlayOneShot(clips[(int)sound], Globals.gSoundVol);
	}
}
