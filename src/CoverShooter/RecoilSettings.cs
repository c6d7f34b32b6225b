/*
 * Holds the tuning values for gun recoil; Default supplies a starting set.
 */
using System;
using UnityEngine;

namespace CoverShooter
{
	/// <summary>
	/// Settings that manage gun's recoil behaviour.
	/// </summary>
	[Serializable]
	public struct RecoilSettings
	{
		[Tooltip("Length of the recoil vector added by a single shot.")]
		public float Strength;

		[Tooltip("Time in seconds for the recoil of a single shot to wear off.")]
		public float DecayTime;

		[Tooltip("Time in seconds over which the recoil of a single shot is added.")]
		public float AttackTime;

		[Tooltip("How much the recoil points up instead of back along the shot.")]
		[Range(0, 1)]
		public float UpForce;

		[Tooltip("Maximum length of the recoil vector.")]
		public float Limit;

		/// <summary>
		/// By the tooltips' meanings: 1 unit of recoil per shot, added over 0.05 s and worn off
		/// over 0.5 s, half of it upward, with the total capped at length 2.
		/// </summary>
		public static RecoilSettings Default()
		{
			var settings = new RecoilSettings();
			settings.Strength = 1.0f;
			settings.DecayTime = 0.5f;
			settings.AttackTime = 0.05f;
			settings.UpForce = 0.5f;
			settings.Limit = 2.0f;
			return settings;
		}
	}
}
