/// <summary>
/// The answer that GenricPopup.Confirm passes to its callback.
/// </summary>
public enum eConfirmChoice {
	Yes,
	No
}
