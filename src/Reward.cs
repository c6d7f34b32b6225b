using UnityEngine;

/// <summary>
/// Counts the shots the player fires.
/// </summary>
public class Reward : MonoBehaviour
{
    public static int bulletFired;
}
