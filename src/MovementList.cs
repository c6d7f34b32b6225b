using UnityEngine;

/// <summary>
/// Movement state of the player that the camera reads.
/// </summary>
public class MovementList : MonoBehaviour
{
    public static bool inCover;

    public void resetVariables()
    {
        inCover = false;
    }
}
