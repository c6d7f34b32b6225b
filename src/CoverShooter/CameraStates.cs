/*
 * Groups one CameraState for each gameplay situation. GetDefault fills them all with a shared
 * over-the-shoulder scheme: a standing or a low pivot, a right-shoulder offset mirrored to the
 * left for left corners and low-cover back aiming, and closer, narrower zoomed states.
 */
using System;
using UnityEngine;

namespace CoverShooter
{
	/// <summary>
	/// Camera settings for all gameplay situations.
	/// </summary>
	[Serializable]
	public class CameraStates
	{
		public CameraState Default;
		public CameraState Aim;
		public CameraState Zoom;
		public CameraState CrouchZoom;
		public CameraState LowCoverZoom;
		public CameraState LowCoverBackZoom;
		public CameraState LeftTallCornerZoom;
		public CameraState RightTallCornerZoom;
		public CameraState LeftLowCornerZoom;
		public CameraState RightLowCornerZoom;
		public CameraState Dead;
		public CameraState Climb;
		public CameraState LeftCorner;
		public CameraState RightCorner;
		public CameraState TallCoverBack;
		public CameraState TallCoverLeft;
		public CameraState TallCoverRight;
		public CameraState LowCover;
		public CameraState Crouch;

		/// <summary>
		/// An over-the-shoulder camera, nearer and narrower when zoomed, lower when crouching or in low cover.
		/// </summary>
		public static CameraStates GetDefault()
		{
			// The pivot is 1.5 m up when standing and 1.0 m when crouching, in low cover, or dead.
			var stand = new Vector3(0, 1.5f, 0);
			var low = new Vector3(0, 1.0f, 0);
			var states = new CameraStates();
			// The default view sits 0.7 m right of and 3 m behind the pivot, with a 60-degree
			// field of view.
			states.Default = new CameraState(60, stand, new Vector3(0.7f, 0.3f, -3.0f));
			states.Aim = new CameraState(50, stand, new Vector3(0.7f, 0.2f, -2.0f));
			// Every zoomed state uses 35 degrees and sits 1.2 m back. Corner zooms move 0.9 m
			// sideways instead of 0.6 m.
			states.Zoom = new CameraState(35, stand, new Vector3(0.6f, 0.1f, -1.2f));
			states.CrouchZoom = new CameraState(35, low, new Vector3(0.6f, 0.1f, -1.2f));
			states.LowCoverZoom = new CameraState(35, low, new Vector3(0.6f, 0.3f, -1.2f));
			// A negative x moves the camera over the left shoulder; this state mirrors
			// LowCoverZoom.
			states.LowCoverBackZoom = new CameraState(35, low, new Vector3(-0.6f, 0.3f, -1.2f));
			states.LeftTallCornerZoom = new CameraState(35, stand, new Vector3(-0.9f, 0.1f, -1.2f));
			states.RightTallCornerZoom = new CameraState(35, stand, new Vector3(0.9f, 0.1f, -1.2f));
			states.LeftLowCornerZoom = new CameraState(35, low, new Vector3(-0.9f, 0.1f, -1.2f));
			states.RightLowCornerZoom = new CameraState(35, low, new Vector3(0.9f, 0.1f, -1.2f));
			// The dead view is centred and raised 1.5 m above the low pivot, 4 m back.
			states.Dead = new CameraState(60, low, new Vector3(0, 1.5f, -4.0f));
			states.Climb = new CameraState(60, stand, new Vector3(0, 0.5f, -3.5f));
			states.LeftCorner = new CameraState(60, stand, new Vector3(-0.9f, 0.3f, -3.0f));
			states.RightCorner = new CameraState(60, stand, new Vector3(0.9f, 0.3f, -3.0f));
			// TallCoverBack repeats Default, and TallCoverLeft and TallCoverRight repeat
			// LeftCorner and RightCorner.
			states.TallCoverBack = new CameraState(60, stand, new Vector3(0.7f, 0.3f, -3.0f));
			states.TallCoverLeft = new CameraState(60, stand, new Vector3(-0.9f, 0.3f, -3.0f));
			states.TallCoverRight = new CameraState(60, stand, new Vector3(0.9f, 0.3f, -3.0f));
			states.LowCover = new CameraState(60, low, new Vector3(0.7f, 0.4f, -3.0f));
			states.Crouch = new CameraState(60, low, new Vector3(0.7f, 0.3f, -3.0f));
			return states;
		}
	}
}
