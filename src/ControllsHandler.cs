using UnityEngine;

/// <summary>
/// The gameplay buttons on the control canvas. The camera turns only while the aim button is held.
/// </summary>
public class ControllsHandler : MonoBehaviour
{
    public static bool isAiming;

    public void Aim_PressedDown()
    {
        isAiming = true;
    }

    public void Aim_PressedUp()
    {
        isAiming = false;
    }
}
