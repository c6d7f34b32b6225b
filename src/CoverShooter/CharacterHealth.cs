using UnityEngine;

namespace CoverShooter
{
	/// <summary>
	/// Takes damage from OnHit messages and sends OnDead when the health runs out.
	/// </summary>
	public class CharacterHealth : MonoBehaviour
	{
		[Tooltip("Current health of the character.")]
		public float Health = 100.0f;

		[Tooltip("Maximum health of the character.")]
		public float MaxHealth = 100.0f;

		private void OnHit(Hit hit)
		{
			// A dead character takes no more hits.
			if (Health <= 0)
				return;

			Health = Mathf.Max(0, Health - hit.Damage);

			if (Health <= 0)
				SendMessage("OnDead", SendMessageOptions.DontRequireReceiver);
		}
	}
}
