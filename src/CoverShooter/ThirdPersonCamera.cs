/*
 * Drives a third-person camera for a touch-controlled shooter. While aiming, touch drags build up
 * yaw and pitch, the camera is placed around a smoothed pivot of the target motor, and its
 * settings blend toward a CameraState picked from the motor's situation. Each LateUpdate also
 * casts a screen-centre ray to choose the red or orange crosshair and casts along the camera's
 * forward axis to find the fire point handed to the motor, keeping that distance for OnGUI. OnGUI
 * then draws the crosshair, shifted by recoil at that depth. Control is gated by static flags of
 * other classes (pause, game over, level completion, aiming) and shared through the static
 * isAimMoving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CoverShooter
{
	[RequireComponent(typeof(Camera))]
	public class ThirdPersonCamera : MonoBehaviour
	{
		#region Properties
		#region Static Public

		/// <summary>
		/// Static, so it is shared by every instance. It is set while the tracked finger drags and
		/// cleared when that finger lifts or a button touch takes over.
		/// </summary>
		public static bool isAimMoving;

		public static Vector2 movementVal;

		#endregion

		#region Inspector
		/// <summary>
		/// Target character motor.
		/// </summary>
		[Tooltip("Target character motor.")]
		public CharacterMotor Target;

		/// <summary>
		/// Multiplier for horizontal camera rotation.
		/// </summary>
		[Tooltip("Multiplier for horizontal camera rotation.")]
		[Range(0f, 10f)]
		public float HorizontalRotateSpeed = .9f;
		
		/// <summary>
		/// Multiplier for vertical camera rotation.
		/// </summary>
		[Tooltip("Multiplier for vertical camera rotation.")]
		[Range(0f, 10f)]
		public float VerticalRotateSpeed = 1f;

		/// <summary>
		/// Crosshair texture to be displayed in the middle of screen.
		/// </summary>
		[Tooltip("Crosshair texture to be displayed in the middle of screen.")]
		public Texture Crosshair;

		/// <summary>
		/// Chosen when the centre ray hits an object tagged "Enemy", and orange when it hits
		/// anything else; Awake starts with orange.
		/// </summary>
		public Texture redCrosshair;

		public Texture orangeCrosshair;
		
		/// <summary>
		/// Handle visiblity of crosshair.
		/// </summary>
		[Tooltip("Handle visiblity of crosshair.")]
		public bool IsCrosshairEnabled = true;
		
		/// <summary>
		/// Size of the crosshair as a fraction of screen height.
		/// </summary>
		[Tooltip("Size of the crosshair as a fraction of screen height.")]
		[Range(0f, 1f)]
		public float CrosshairSize = .05f;

		/// <summary>
		/// Camera settings for all gameplay situations.
		/// </summary>
		[Tooltip("Camera settings for all gameplay situations.")]
		public CameraStates States = CameraStates.GetDefault();
		
		/// <summary>
		/// Is camera responding to mouse movement when the mouse cursor is unlocked.
		/// </summary>
		[Tooltip("Is camera responding to mouse movement when the mouse cursor is unlocked.")]
		public bool RotateWhenUnlocked = true;

		/// <summary>
		/// Yaw and pitch in degrees, fed to Quaternion.Euler. Horizontal copies rotationX and
		/// Vertical is the negated rotationY, so an upward drag pitches the camera up.
		/// </summary>
		[HideInInspector]
		public float Horizontal;
		[HideInInspector]
		public float Vertical;

		#endregion

		#endregion

		#region Fields
		#region Non-Inspector
		/// <summary>
		/// Current values blended each frame toward the active state's Pivot, Offset and
		/// Orientation; Awake seeds _offset from the Default state, while the others start at zero.
		/// </summary>
		Vector3 _pivot = Vector3.zero;
		Vector3 _offset;
		Vector3 _orientation;
		/// <summary>
		/// At 1 the camera follows the motor pivot at once. It drops to 0 whenever cover status
		/// flips and eases back toward 1, which softens the jump.
		/// </summary>
		float _motorPivotSpeed = 1f;

		float _crosshairAlpha;

		Vector3 _motorPosition;
		Quaternion _motorRotation;
		bool _wasInCover;
		/// <summary>
		/// Distance from the camera to the last fire point, so OnGUI can project the gun and aim
		/// directions at the same depth.
		/// </summary>
		float _lastTargetDistance = 0f;
		#endregion

		#region Cache

		/// <summary>
		/// Reused buffer for RaycastNonAlloc; hits beyond 64 are not reported.
		/// </summary>
		RaycastHit[] _hits = new RaycastHit[64];
		
		#endregion

		[Space(5)]
		
		#region Customized by Me

		Transform myTransform;

		float xRot = 0.0f;
		public float minimumX = -70f;
        public float maximumX = 70f;

        /// <summary>
        /// Clamp rotationY, so with these defaults the pitch Vertical stays between -10 and 20
        /// degrees.
        /// </summary>
        public float minimumY = -20f;
        public float maximumY = 10f;

        private float yRot = 0.0f;

        /// <summary>
        /// Accumulated yaw, left unbounded.
        /// </summary>
        private float rotationX = 0.0f;
        [HideInInspector]
        public float rotationY = 0.0f;
        private Quaternion originalRotation;

        private Vector2 lastTouchPosition;

        /// <summary>
        /// -1 means no finger is currently steering the camera.
        /// </summary>
        private int fingerId = -1;

        private Rect upperTouchArea;

        public float upperTouchAreaX;
        public float upperTouchAreaY = 0.4f;
        [Space(2)]
        public float upperTouchAreaW = 1f;
        public float upperTouchAreaH = 0.6f;

        private Rect lowerTouchArea;
        [Space(6)]
        public float lowerTouchAreaX = 0.35f;
        public float lowerTouchAreaY;
        [Space(2)]
        public float lowerTouchAreaW = 0.5f;
        public float lowerTouchAreaH = 1f;

        Quaternion smoothHV = Quaternion.identity;

        public float rotationSpeed;

        [Space(7)]
        [SerializeField]
        private float distance = 10f;

        [Space(5)]
        public float height = 5f;

        [Space(3)]
        public Vector3 off;
        [Space(3)]
        public Transform target;
        public Transform pivot;
        public Texture redButtonTexture;
        public Transform cameraLookPos;
        /// <summary>
        /// Divisors of the screen width and height that set the drag-zone thresholds in
        /// RotateCamera; larger values move a threshold toward the left or bottom edge.
        /// </summary>
        public float x1 = 15f, y1 = 3f, x2 = 4f, y2 = 4f;
        
        RaycastHit hit;
        RaycastHit crosshairHit;
        /// <summary>
        /// Layers tested by the screen-centre ray that picks the crosshair colour.
        /// </summary>
        public LayerMask CrosshairlayerMask;
        #endregion
		#endregion
		
		#region Unity

		/// <summary>
		/// Resets the static flag because static values outlive a scene reload.
		/// </summary>
		private void Awake()
        {
			_offset = States.Default.Offset;
			isAimMoving = false;
			RotateWhenUnlocked = true;
			Crosshair = orangeCrosshair;
		}

        /// <summary>
        /// Saves GUI.backgroundColor, draws the box and restores the colour so later GUI calls are
        /// unaffected.
        /// </summary>
        public void DrawRect(Rect position, Color color, GUIContent content = null)
        {
            Color backupColor = GUI.backgroundColor;
            GUI.backgroundColor = color;
            GUI.Box(position, content ?? GUIContent.none);
            GUI.backgroundColor = backupColor;
        }

        void OnGUI()
		{
			if (Crosshair == null || !IsCrosshairEnabled || PauseGame.isPause || LevelCompletion.isLevelCompleted || Gameover.isGameover)
				return;

			// A fraction of the screen height, e.g. 1080 × 0.05 gives a 54 px square.
			float size = Screen.height * CrosshairSize;
			Vector3 position = new Vector3(Screen.width * .5f, Screen.height * .5f);

			if (Target != null)
			{    
				// FOR RECOIL
				Vector3 aimPoint = Target.GunOrigin + Target.GunTargetDirection * _lastTargetDistance;
				// Both points lie at the last fire distance, one along the intended aim and one
				// along the actual gun direction. For example, if the gun point lands 20 px right
				// of the aim point and RecoilIntensity is 0.5, the crosshair moves 10 px right.
				Vector3 gunPoint = Target.GunOrigin + Target.GunDirection * _lastTargetDistance;
				Vector3 aimScreen = GetComponent<Camera>().WorldToScreenPoint(aimPoint);
				Vector3 gunScreen = GetComponent<Camera>().WorldToScreenPoint(gunPoint);
				position.x += (gunScreen.x - aimScreen.x) * Target.RecoilIntensity;
				// The y term is subtracted because WorldToScreenPoint counts from the bottom edge,
				// while GUI rectangles count from the top.
				position.y -= (gunScreen.y - aimScreen.y) * Target.RecoilIntensity;
			}
			
			// GUI.color is restored after drawing so the crosshair alpha does not leak into other
			// GUI.
			Color color = GUI.color;
			GUI.color = new Color(1f, 1f, 1f, _crosshairAlpha);
			GUI.DrawTexture(new Rect(position.x - size * .5f, position.y - size * .5f, size, size), Crosshair);
			GUI.color = color;
		}
		
		/// <summary>
		/// Collects one drag delta per frame, in pixels, from the tracked finger only; a later
		/// Moved touch with the same fingerId overwrites an earlier one.
		/// </summary>
		private void RotateCamera()
        {
				float horizontal = 0.0f;
				float vertical = 0.0f;

				foreach (Touch touch in Input.touches)
				{
					if (!IsPointerOverUIObject(touch.position))
					{
						// Layout -1, or the last scene in the build list, uses the x1/y1/x2 zone.
						if (Mainmenu.gameplayButtonType == -1 || SceneManager.GetActiveScene().buildIndex == SceneManager.sceneCountInBuildSettings-1)
						{
							// && binds tighter than ||, so this is (x > W/x1 and y > H/y1) or x >
							// W/x2. With the defaults on a 1920x1080 screen: right of 128 px and
							// above 360 px, or right of 480 px. A lift counts anywhere, so the
							// tracked finger is always released.
							if (touch.position.x > Screen.width / x1 && touch.position.y > Screen.height / y1 || touch.position.x > Screen.width / x2 || touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
							{
								if (touch.phase == TouchPhase.Began)
								{
										// A new touch beginning in the zone takes over tracking
										// even if another finger is already tracked.
										fingerId = touch.fingerId;
										lastTouchPosition = touch.position;
								}
								else if (fingerId == touch.fingerId && touch.phase == TouchPhase.Moved)
								{
									isAimMoving = true;
									Vector2 p = touch.position;
									Vector2 diff = p - lastTouchPosition;
									lastTouchPosition = p;
									horizontal = diff.x;
									vertical = diff.y;
								}

								if (fingerId == touch.fingerId)
								{
									if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
									{
										lastTouchPosition = Vector2.zero;
										fingerId = -1;
										isAimMoving = false;
									}
								}
							}
						}
						

						// Layout 1 uses a left-side zone instead; if both branches match, a touch
						// is handled twice.
						if (Mainmenu.gameplayButtonType == 1)
						{
							// Both sides test x < W/1.48, so only the left side of the screen
							// counts, about 1297 px of 1920, and a lift anywhere.
							if (touch.position.x < Screen.width / 1.48f && touch.position.y > Screen.height / y1 || touch.position.x < Screen.width / 1.48f || touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
							{
								if (touch.phase == TouchPhase.Began)
								{
									fingerId = touch.fingerId;
									lastTouchPosition = touch.position;
								}
								else if (fingerId == touch.fingerId && touch.phase == TouchPhase.Moved)
								{
									isAimMoving = true;
									Vector2 p = touch.position;
									Vector2 diff = p - lastTouchPosition;
									lastTouchPosition = p;
									horizontal = diff.x;
									vertical = diff.y;
								}

								if (fingerId == touch.fingerId)
								{
									if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
									{
										lastTouchPosition = Vector2.zero;
										fingerId = -1;
										isAimMoving = false;
									}
								}
							}
						}
					}
					else if (fingerId == -1 || fingerId == touch.fingerId)
					{
						// A touch on a button, unless another finger is tracked, moves the drag
						// start to that touch and stops aiming, so the next Moved delta starts
						// from here rather than from an old position. Lifted there, it is released.
						lastTouchPosition = touch.position;
						fingerId = touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended ? -1 : touch.fingerId;
						isAimMoving = false;
					}
				}

				// Lerp(a, a + h, t) adds h × t: a 40 px drag with t = 5 × 0.016 = 0.08 adds 3.2
				// degrees. Because Lerp clamps t, the full delta is applied once smoothDeltaTime
				// reaches 0.2.
				rotationX = Mathf.Lerp(rotationX, rotationX + horizontal, 5f * Time.smoothDeltaTime);
				rotationY = Mathf.Lerp(rotationY, rotationY + vertical, 5f * Time.smoothDeltaTime);
				rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
        }

		/// <summary>
		/// Flips RotateWhenUnlocked, which lets drags rotate the camera while the cursor is not
		/// locked.
		/// </summary>
		public void AllowAiming()
        {
			RotateWhenUnlocked = !RotateWhenUnlocked;
        }
		
		/// <summary>
		/// Runs after every Update, so it works from the motor's positions for this frame; nothing
		/// moves unless ControllsHandler.isAiming is set and the game is not over.
		/// </summary>
		private void LateUpdate()
		{
			if (PauseGame.isPause)
				return;

			if (Target == null)
				return;

			if (ControllsHandler.isAiming && !LevelCompletion.isLevelCompleted && !Gameover.isGameover) {

				if (Cursor.lockState == CursorLockMode.Locked || RotateWhenUnlocked) {

					// The last build-index scene is treated as the tutorial, and rotation there is
					// allowed only from tutorial part 3 on.
					if (SceneManager.GetActiveScene().buildIndex != SceneManager.sceneCountInBuildSettings - 1)
					{
						RotateCamera();
						Vertical = -rotationY;
						Horizontal = rotationX;
					}
					else if (Tutorial.currentTutorialPart >= 3)
					{
						RotateCamera();
						Vertical = -rotationY;
						Horizontal = rotationX;
					}
				}

				if (SceneManager.GetActiveScene().buildIndex == SceneManager.sceneCountInBuildSettings - 1) {
					// In tutorial part 3, once the combined angle magnitude reaches 1.3 degrees, a
					// PlayerPrefs flag is written.
					if (new Vector2(Vertical, Horizontal).magnitude >= 1.3f && Tutorial.currentTutorialPart == 3) {
						PlayerPrefs.SetInt("proceedTutorial", 1);
					}
				}

				Vector3 motorPosition = Target.GetPivotPosition();
				Quaternion motorRotation = Target.GetPivotRotation();

				_motorPivotSpeed = Mathf.Lerp(_motorPivotSpeed, 1f, Time.deltaTime * 5f);
				
				if (Target.IsInCover != _wasInCover)
				{
					_motorPivotSpeed = 0;
				}

				// The blend factor is Lerp(dt × 5, 1, speed): a speed of 1 gives 1, an instant
				// snap, and a speed of 0 gives dt × 5, a slow follow.
				_motorPosition = Vector3.Lerp(_motorPosition, motorPosition, Mathf.Lerp(Time.deltaTime * 5f, 1f, _motorPivotSpeed));
				_motorRotation = Quaternion.Slerp(_motorRotation, motorRotation, Mathf.Lerp(Time.deltaTime * 3f, 1f, _motorPivotSpeed));

				Quaternion orientation = Quaternion.Euler(Vertical, Horizontal, 0f);
				// The pivot offset turns with the motor, and the camera offset turns with the
				// player's yaw and pitch.
				Vector3 pivot = (_motorRotation * _pivot) + _motorPosition;
				Vector3 cameraPosition = pivot + orientation * _offset;
				Vector3 aimCameraTarget = _motorPosition + _pivot + orientation * Vector3.forward * 10f;
				
				// The state's Orientation rotates the look direction about the camera position,
				// tilting the view without moving the camera.
				Vector3 targetDiff = Quaternion.Euler(_orientation) * (aimCameraTarget - cameraPosition);
				aimCameraTarget = cameraPosition + targetDiff;

				transform.position = cameraPosition;
				transform.LookAt(aimCameraTarget);

				// A point 10 units ahead of the camera, used as the default fire point.
				Vector3 camTarget = transform.position + transform.forward * 10;
				if (MovementList.inCover) {
					Target.SetLookTarget(camTarget);
				}
				transform.TransformDirection(target.position);

				float targetDistance = Vector3.Distance(cameraPosition, Target.Top);
				float targetCameraDistance = Vector3.Distance(cameraPosition, camTarget);
				Vector3 targetCamera = camTarget;
				Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
				// Casts from the main camera's viewport centre for up to 350 units; on a miss the
				// previous texture stays.
				if (Physics.Raycast(ray, out crosshairHit, 350, CrosshairlayerMask)) {
					if (crosshairHit.transform.tag.Equals("Enemy")) {
						Crosshair = redCrosshair;
					} else {
						Crosshair = orangeCrosshair;
					}
				}
				
				// Keeps the nearest non-trigger hit that is not the motor itself and lies farther
				// than the character's top but nearer than camTarget, so geometry between the
				// camera and the character never catches the fire point.
				for (int i = 0; i < Physics.RaycastNonAlloc(transform.position, transform.forward, _hits); i++)
				{
					RaycastHit hit = _hits[i];

					if (hit.collider.gameObject != Target.gameObject && !hit.collider.isTrigger)
					{
						float dist = Vector3.Distance(cameraPosition, hit.point);
						
						if (dist > targetDistance && dist < targetCameraDistance)
						{
							targetCameraDistance = dist;
							// When aiming precisely, the point is pushed one unit past the surface
							// along the view direction.
							targetCamera = hit.point + (Target.IsAimingPrecisely ? transform.forward : Vector3.zero);
						}
					}
				}
				
				_lastTargetDistance = Vector3.Distance(transform.position, targetCamera);

				Target.SetFireTarget(targetCamera);
				Target.FireFrom(transform.position);

				// The first matching case below wins: dead, zoom, climb, corner peek, cover,
				// crouch, aim, then default; only default hides the crosshair.
				float crosshairAlpha = 1f;
				CameraState state;

				if (!Target.IsAlive)
				{
					state = States.Dead;
				}
				else if (Target.IsZoomed)
				{
					if (Target.IsCornerAiming)
					{
						if (Target.IsInTallCover)
							state = Target.IsStandingLeftInCover ? States.LeftTallCornerZoom : States.RightTallCornerZoom;
						else
							state = Target.IsStandingLeftInCover ? States.LeftLowCornerZoom : States.RightLowCornerZoom;
					}
					else if (Target.IsInCover)
					{
						if (!Target.IsInTallCover && Target.IsAimingBackFromCover)
							state = States.LowCoverBackZoom;
						else
							state = States.LowCoverZoom;
					}
					else if (Target.IsCrouching)
						state = States.CrouchZoom;
					else
						state = States.Zoom;
				}
				else if (Target.IsClimbing)
				{
					state = States.Climb;
				}
				else if (Target.CanPeekLeftCorner || Target.CanPeekRightCorner)
				{
					state = Target.IsStandingLeftInCover ? States.LeftCorner : States.RightCorner;
				}
				else if (Target.IsInCover)
				{
					crosshairAlpha = 1f;

					if (Target.IsInTallCover)
					{
						if (Target.IsAimingBackFromCover)
							state = States.TallCoverBack;
						else
						{
							state = Target.IsStandingLeftInCover ? States.TallCoverLeft : States.TallCoverRight;
						}
					}
					else
						state = States.LowCover;
				}
				else if (Target.IsCrouching && !Target.IsAiming)
				{
					state = States.Crouch;
				}
				else if (Target.IsIntendingToAim)
				{
					state = States.Aim;
				}
				else
				{
					crosshairAlpha = 0f;
					state = States.Default;
				}

				Camera camera = GetComponent<Camera>();
				
				// Every blend uses rate smoothDeltaTime × 6, an exponential approach toward the
				// state's values.
				camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, state.FOV, Time.smoothDeltaTime * 6f);
				
				_crosshairAlpha = Mathf.Lerp(_crosshairAlpha, crosshairAlpha, Time.smoothDeltaTime * 6f);
				_pivot = Vector3.Slerp(_pivot, state.Pivot, Time.smoothDeltaTime * 6f);
				_offset = Vector3.Slerp(_offset, state.Offset, Time.smoothDeltaTime * 6f);
				_orientation = Vector3.Slerp(_orientation, state.Orientation, Time.smoothDeltaTime * 6f);

				// Kept for the next frame's cover-change check, which resets _motorPivotSpeed.
				_wasInCover = Target.IsInCover;
			}
		}
		#endregion

		/// <summary>
		/// Returns true only when a UI hit under the given position carries a Button; other UI
		/// elements do not block camera drags.
		/// </summary>
		private bool IsPointerOverUIObject(Vector2 position)
        {
			PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
			pointerEventData.position = position;
			List<RaycastResult> raycastResults = new List<RaycastResult>();
			EventSystem.current.RaycastAll(pointerEventData, raycastResults);

			if (raycastResults.Count > 0) {
				// Each hit object itself is checked for a Button component; its parents are not
				// checked.
				foreach (RaycastResult rayResult in raycastResults) {
					if (rayResult.gameObject.GetComponent<Button>()) {
						return true;
					}
				}
			}
			
			return false;
		}
	}
}
