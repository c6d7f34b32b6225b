using UnityEngine;

namespace CoverShooter
{
	/// <summary>
	/// Description of a bullet or melee hit, sent with the OnHit message.
	/// </summary>
	public struct Hit
	{
		/// <summary>
		/// Point of the hit in world space.
		/// </summary>
		public Vector3 Position;

		/// <summary>
		/// Normal of the hit surface.
		/// </summary>
		public Vector3 Normal;

		/// <summary>
		/// Damage dealt by the hit.
		/// </summary>
		public float Damage;

		/// <summary>
		/// Object that made the hit.
		/// </summary>
		public GameObject Attacker;

		public Hit(Vector3 position, Vector3 normal, float damage, GameObject attacker)
		{
			Position = position;
			Normal = normal;
			Damage = damage;
			Attacker = attacker;
		}
	}
}
