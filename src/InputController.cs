using UnityEngine;

/// <summary>
/// The level's input handler, looked up by name by InGameController.
/// </summary>
public class InputController : MonoBehaviour {
}
