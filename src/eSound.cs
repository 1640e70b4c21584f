/// <summary>
/// The sound effects, in the order of SoundManager.clips.
/// </summary>
public enum eSound {
	Button_Click,
	Transition,
	Popup_Display
}
