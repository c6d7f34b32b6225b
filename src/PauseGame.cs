using UnityEngine;

/// <summary>
/// Whether the game is paused. The camera and the gun read it.
/// </summary>
public class PauseGame : MonoBehaviour
{
    public static bool isPause;
}
