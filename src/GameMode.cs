/// <summary>
/// Game modes; Classic, the only one, is Globals' default.
/// </summary>
public enum GameMode {
	Classic
}
