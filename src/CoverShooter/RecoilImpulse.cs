using UnityEngine;

namespace CoverShooter
{
	/// <summary>
	/// Recoil of one shot being added over the attack time.
	/// </summary>
	public struct RecoilImpulse
	{
		public Vector3 Direction;

		/// <summary>
		/// Part of the impulse already applied, from 0 to 1.
		/// </summary>
		public float Progress;

		public RecoilImpulse(Vector3 direction)
		{
			Direction = direction;
			Progress = 0;
		}
	}
}
