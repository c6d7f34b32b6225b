/*
 * Holds the flags that the camera and controllers set and read, and forwards the gun's aim data as
 * pivot and gun properties. Each frame, Update hands the gun its owner, refreshes its aim, and
 * allows firing only while the character is alive. OnDead clears IsAlive, then opens the game-over
 * panel for the player, or the level-complete panel once no tagged enemy is left alive.
 */
using UnityEngine;

namespace CoverShooter
{
	/// <summary>
	/// State of a character that the camera and the gun read, and its death.
	/// </summary>
	public class CharacterMotor : MonoBehaviour
	{
		[Tooltip("Gun held by the character.")]
		public Gun Gun;

		[HideInInspector]
		public bool IsAlive = true;
		[HideInInspector]
		public bool IsInCover;
		[HideInInspector]
		public bool IsInTallCover;
		[HideInInspector]
		public bool IsStandingLeftInCover;
		[HideInInspector]
		public bool IsAimingBackFromCover;
		[HideInInspector]
		public bool IsZoomed;
		[HideInInspector]
		public bool IsCornerAiming;
		[HideInInspector]
		public bool IsCrouching;
		[HideInInspector]
		public bool IsClimbing;
		[HideInInspector]
		public bool CanPeekLeftCorner;
		[HideInInspector]
		public bool CanPeekRightCorner;
		[HideInInspector]
		public bool IsAiming;
		[HideInInspector]
		public bool IsIntendingToAim;
		[HideInInspector]
		public bool IsAimingPrecisely;

		/// <summary>
		/// These properties read straight from Gun, so they need a gun assigned.
		/// </summary>
		public Vector3 GunOrigin
		{
			get { return Gun.Origin; }
		}

		public Vector3 GunDirection
		{
			get { return Gun.Direction; }
		}

		public Vector3 GunTargetDirection
		{
			get { return Gun.TargetDirection; }
		}

		public float RecoilIntensity
		{
			get { return Gun.RecoilIntensity; }
		}

		public Vector3 Top
		{
			// A character stands two meters tall.
			get { return transform.position + Vector3.up * 2.0f; }
		}

		/// <summary>
		/// The pivot is the character's own position and rotation at the feet; the camera state
		/// adds the height.
		/// </summary>
		public Vector3 GetPivotPosition()
		{
			return transform.position;
		}

		public Quaternion GetPivotRotation()
		{
			return transform.rotation;
		}

		public void SetLookTarget(Vector3 point)
		{
			// Turns only about the vertical axis.
			var direction = point - transform.position;
			direction.y = 0;
			// A point directly above or below leaves no horizontal direction, so the rotation is
			// kept.
			if (direction.magnitude > float.Epsilon)
				transform.rotation = Quaternion.LookRotation(direction);
		}

		public void SetFireTarget(Vector3 point)
		{
			Gun.Target = point;
		}

		public void FireFrom(Vector3 point)
		{
			Gun.SetFireFrom(point);
		}

		private void Update()
		{
			if (Gun == null)
				return;

			// The order matters: the gun learns its owner, then updates its aim origin and
			// rotation, then gets permission to fire for this frame.
			Gun.Character = gameObject;
			Gun.UpdateAimOrigin();
			Gun.UpdateIntendedRotation();
			Gun.Allow(IsAlive);
		}

		private void OnDead()
		{
			IsAlive = false;

			if (gameObject.tag == "Player")
			{
				// The player's death goes to the scene's Gameover.
				FindObjectOfType<Gameover>().activateGameoverPanel();
			}
			else if (gameObject.tag == "Enemy")
			{
				// The level is complete when no enemy is left alive.
				foreach (var enemy in GameObject.FindGameObjectsWithTag("Enemy"))
				{
					var motor = enemy.GetComponent<CharacterMotor>();
					// IsAlive was cleared above, so the dying enemy, which FindGameObjectsWithTag
					// still returns, does not count as alive. Objects without a motor are ignored.
					if (motor != null && motor.IsAlive)
						return;
				}

				// Runs only when every tagged enemy with a motor is dead.
				FindObjectOfType<LevelCompletion>().ActivateLevelCompletePanel();
			}
		}
	}
}
