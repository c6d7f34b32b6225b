/*
 * Holds the field of view, pivot, offset and tilt for one camera situation; CameraStates keeps one
 * of these per situation.
 */
using System;
using UnityEngine;

namespace CoverShooter
{
	/// <summary>
	/// Camera placement for one gameplay situation.
	/// </summary>
	[Serializable]
	public struct CameraState
	{
		[Tooltip("Field of view.")]
		public float FOV;

		[Tooltip("Point around which the camera turns, relative to the character.")]
		public Vector3 Pivot;

		[Tooltip("Position of the camera relative to the pivot.")]
		public Vector3 Offset;

		[Tooltip("Euler angles that tilt the view.")]
		public Vector3 Orientation;

		/// <summary>
		/// Orientation starts at zero, so a state built with this constructor has no tilt.
		/// </summary>
		public CameraState(float fov, Vector3 pivot, Vector3 offset)
		{
			FOV = fov;
			Pivot = pivot;
			Offset = offset;
			Orientation = Vector3.zero;
		}
	}
}
