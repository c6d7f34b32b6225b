using CoverShooter;
using UnityEngine;

/// <summary>
/// Touch controls of the player: hands the aim and cover state to the motor and fires the gun while
/// the shoot button is held.
/// </summary>
public class MobileController : MonoBehaviour
{
    CharacterMotor motor;

    bool isShootPressed;

    void Awake()
    {
        motor = GetComponent<CharacterMotor>();
    }

    void Update()
    {
        motor.IsAiming = ControllsHandler.isAiming;
        motor.IsIntendingToAim = ControllsHandler.isAiming;
        motor.IsInCover = MovementList.inCover;

        // The gun fires only in a frame where Fire was called, so it is called every frame.
        if (isShootPressed && motor.IsAlive)
        {
            motor.Gun.Fire();
        }
    }

    public void Shoot_PressedDown()
    {
        isShootPressed = true;
    }

    public void Shoot_PressedUp()
    {
        isShootPressed = false;
    }
}
