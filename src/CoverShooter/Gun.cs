/*
 * Runs one weapon: each LateUpdate it counts down the melee cooldown, decays and builds up recoil,
 * fires queued shots at the set rate and places and fades the laser sight. Shots and the laser
 * both use Raycast, which ignores the owner, triggers and hits nearer than a custom fire point.
 * Each hit is passed on as a Hit, either inside a spawned Projectile or through an immediate OnHit
 * message. Callers press the trigger with Fire and Allow. They must keep Origin and the recoil
 * baseline current through UpdateAimOrigin and UpdateIntendedRotation, because neither value
 * updates itself.
 */
using UnityEngine;
using System.Collections.Generic;
namespace CoverShooter
{
	//Note: You might want to modify that file and some others to fit your game needs.
	public class Gun : MonoBehaviour
	{
		[Tooltip("Link to the object that controls the aiming direction.")]
		public GameObject Aim;
		[Tooltip("Object to be instantiated as a bullet.")]
		public GameObject Bullet;
		[Tooltip("Link to the object that controls the position of character's left hand relative to the weapon.")]
		public Transform LeftHandDefault;
		[Tooltip("Links to objects that overwrite the value in LeftHand based on the gameplay situation.")]
		public HandOverwrite LeftHandOverwrite;
		[HideInInspector]
		public GameObject Character;
		[HideInInspector]
		public Vector3 Target;
		/// <summary>
		/// Upgrade tables read by Start, one entry per upgrade level; each array needs at least as
		/// many entries as the stored level.
		/// </summary>
		public int[]    damageUpgrade;   
        public int[] fireRateUpgrade;     
        public int[] ReloadSpeedUpgrade;      
		[Tooltip("Name of the gun to be display on the HUD.")]
		[Space(8)]
		public string Name = "Gun";
		[Tooltip("Rate of fire in bullets per second.")]
		[Range(0.0f,1000.0f)] 
		public float Rate = 7.0f;
		[Tooltip("Maximum distance of a bullet hit. Objects further than this value are ignored.")]
		public float Distance = 50.0f;
		[Tooltip("Damage dealt by a single bullet.")]
		[Range(0,1000.0f)] 
		public float Damage = 10.0f;
		[Tooltip("Size of a clip. Clip is set to this value on reload.")]
		[Range(0,1000)] 
		public int ClipSize = 10;
		[Tooltip("Current number of bullets in a clip.")]
		[Range(0,1000)] 
		public int Clip = 10;
		[Tooltip("Damage done by a melee attack.")]
		public float MeleeDamage = 20.0f;
		[Tooltip("Distance of a sphere that checks for melee targets in front of the character.")]
		public float MeleeDistance = 1.5f;
		[Tooltip("Radius of a sphere that checks for melee targets in front of the character.")]
		public float MeleeRadius = 1.0f;
		[Tooltip("Height of a sphere that checks for melee targets in front of the character.")]
		public float MeleeHeight = 0.5f;
		[Tooltip("Time in seconds for to wait for another melee hit.")]
		public float HitCooldown = 0.4f;
		[Tooltip("Will the character fire by just aiming the mobile controller.")]
		public bool FireOnMobileAim = true;
		[Tooltip("Should the gun modify the transparency of the attached laser.")]
		public bool ManageLaserAlpha = true;
		[Tooltip("Settings that manage gun's recoil behaviour.")]
		public RecoilSettings RecoilSettings = RecoilSettings.Default();
		public float bulletSpeed = 3;
		/// <summary>
		/// Pending recoil pushes, one per shot. Each is added into _recoil over AttackTime and then
		/// removed.
		/// </summary>
		private List<RecoilImpulse> _recoilImpulses = new List<RecoilImpulse>();
		/// <summary>
		/// Shared result buffer for the melee sphere cast and every Raycast call, so hits beyond
		/// the first 16 are dropped.
		/// </summary>
		private RaycastHit[] _hits = new RaycastHit[16];

		private float _recoilIntensity;
		private bool _isUsingCustomRaycastOrigin;
		private Vector3 _customRaycastOrigin;
		/// <summary>
		/// Seconds until the next shot may leave. It goes negative while waiting and is reset to
		/// zero when no shots are owed.
		/// </summary>
		private float _fireWait;
		private bool _isFiring;
		private bool _isAllowed;
		private bool _wasAllowedAndFiring;
		private Vector3 _lastAimOrigin;
		private Vector3 _intendedForward;
		/// <summary>
		/// Current recoil offset, built from impulses and decayed back toward zero in LateUpdate.
		/// </summary>
		private Vector3 _recoil;
		private float _hitWait;
		private LineRenderer _laser;
		private float _laserIntensity;

		public Vector3 Origin
		{
			// Holds the last value set by UpdateAimOrigin rather than tracking the aim object
			// live.
			get { return _lastAimOrigin; }
		}

		public Vector3 Direction
		{
			// Aim direction with the recoil pitch applied, so shots follow the kicked-up barrel.
			get { return getRecoiledDirectionFrom(Origin); }
		}
		
		public Vector3 TargetDirection
		{
			get { return getTargetDirectionFrom(Origin); }
		}

		public float RecoilIntensity
		{
			get { return _recoilIntensity; }
		}
		
		public Vector3 RecoilShift
		{
			get { return _recoil; }
		}

		public bool IsClipEmpty
		{
			get { return Clip <= 0; }
		}

		public bool CanHit
		{
			get { return _hitWait <= 0; }
		}

		private void Start()
		{
			_laser = GetComponent<LineRenderer>();
			if (_laser != null)
			{
				// Gives the laser a copy of its material, which LateUpdate then changes the alpha
				// of.
				_laser.material = _laser.material == null ? null : Instantiate(_laser.material);
			}

			if(Name.Equals("Pistol"))
                 {
                     // Only the last loop pass, where i + 1 equals the stored level, adds
                     // anything. For example, level 2 adds 2 plus fireRateUpgrade[1] to Rate, and
                     // level 0 leaves Rate unchanged.
                     for (int i = 0; i < PlayerPrefs.GetInt("pistolFireRateStatus"); i++)
                     {
                         if (PlayerPrefs.GetInt("pistolFireRateStatus") == i + 1)
                         {
                             Rate += PlayerPrefs.GetInt("pistolFireRateStatus") + fireRateUpgrade[i];
                         }
                     }

                     // Same pattern for damage: level 3 adds 3 plus damageUpgrade[2] to Damage.
                     for (int i = 0; i < PlayerPrefs.GetInt("pistolDamageStatus"); i++)
                     {
                         if (PlayerPrefs.GetInt("pistolDamageStatus") == i + 1)
                         {
                             Damage += PlayerPrefs.GetInt("pistolDamageStatus") + damageUpgrade[i];
                         }
                     }
                 }
                 else if (Name.Equals("Rifle"))
                 {
                     for (int i = 0; i < PlayerPrefs.GetInt("rifleFireRateStatus"); i++)
                     {
                         if (PlayerPrefs.GetInt("rifleFireRateStatus") == i + 1)
                         {
                             Rate += PlayerPrefs.GetInt("rifleFireRateStatus") + fireRateUpgrade[i];
                         }
                     }

                     for (int i = 0; i < PlayerPrefs.GetInt("rifleDamageStatus"); i++)
                     {
                         if (PlayerPrefs.GetInt("rifleDamageStatus") == i + 1)
                         {
                             Damage += PlayerPrefs.GetInt("rifleDamageStatus") + damageUpgrade[i];
                         }
                     }
                 }


		}

		public GameObject FindCurrentAimedTarget()
		{
			// Returns the object under the recoiled aim ray within Distance, or null if nothing
			// counts as a hit.
			var hit = Raycast();
			if (hit.collider != null)
				return hit.collider.gameObject;
			return null;
		}
		
		private void OnValidate()
		{
			Distance = Mathf.Max(0, Distance);
		}
		
		private Vector3 getRecoiledDirectionFrom(Vector3 origin)
		{
			// Rotation from the forward saved by UpdateIntendedRotation to the current forward,
			// which measures how far recoil has turned the gun.
			var pitch = Quaternion.FromToRotation(_intendedForward, transform.forward);
			var aimVector = getTargetDirectionFrom(origin);
			var result = pitch * aimVector;
			// Takes only the vertical part from the rotated vector, so recoil tilts the shot up or
			// down but never sideways.
			result.x = aimVector.x;
			result.z = aimVector.z;
			return result.normalized;
		}

		private Vector3 getTargetDirectionFrom(Vector3 origin)
		{
			var direction = Target - origin;
			// A zero-length vector, when Target equals the origin, is returned unnormalized
			// instead of being divided by zero.
			if (direction.magnitude > float.Epsilon)
				direction.Normalize();
			return direction;
		}
		
		private void OnDisable()
		{
			// Drops recoil pushes that have not been applied yet, so a re-enabled gun does not
			// kick on its own.
			_recoilImpulses.Clear();
		}

		public void Reload()
		{
			Clip = ClipSize;
		}

		public void Hit()
		{
			// Melee is skipped without an owner or while the previous swing's cooldown is still
			// running.
			if(Character == null || _hitWait > 0)
				return;
			_hitWait = HitCooldown;
			// Sweeps a sphere forward from the owner's position, raised by MeleeHeight, over
			// MeleeDistance.
			var raycastOrigin = Character.transform.position + Vector3.up * MeleeHeight;
			RaycastHit hit = new RaycastHit();
			bool hitHasCharacter = false;
			var hitCount = Physics.SphereCastNonAlloc(raycastOrigin, MeleeRadius, Character.transform.forward, _hits, MeleeDistance);
			for (int i = 0; i < hitCount; i++)
			{
				if (_hits[i].collider != null && _hits[i].collider.gameObject != null && _hits[i].collider.gameObject != Character)
				{
					var currentHit = _hits[i];
					bool currentIsHealth = currentHit.collider.GetComponent<CharacterHealth>() != null;
					// Targets with CharacterHealth beat other colliders whatever their distance,
					// and a plain collider never replaces one. Within the same kind, the nearer
					// hit wins.
					if (hit.collider == null || (currentIsHealth && !hitHasCharacter) || (currentHit.distance < hit.distance && (!hitHasCharacter || currentIsHealth)))
					{
						hit = currentHit;
						hitHasCharacter = currentIsHealth;
					}
				}
			}

			if (hit.collider != null)
				hit.collider.SendMessage("OnHit", new Hit(hit.point, hit.normal, MeleeDamage, Character), SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Arms one trigger pull. LateUpdate clears it after the next shot, so automatic fire needs
		/// a call every frame.
		/// </summary>
		public void Fire() { _isFiring = true; }

		public void CancelFire() { _isFiring = false; }

		public void Allow(bool value) { _isAllowed = value; }

		private Vector3 raycastOrigin
		{
			// Custom fire point from SetFireFrom when set, otherwise the aim origin.
			get { return _isUsingCustomRaycastOrigin ? _customRaycastOrigin : Origin; }
		}

		public void SetFireFrom(Vector3 point)
		{
			_isUsingCustomRaycastOrigin = true;
			_customRaycastOrigin = point;
		}

		public void StopFiringFromCustom()
		{
			_isUsingCustomRaycastOrigin = false;
		}

		public void UpdateAimOrigin()
		{
			_lastAimOrigin = Aim == null ? transform.position : Aim.transform.position;
		}
		
		public void UpdateIntendedRotation()
		{
			_intendedForward = transform.forward;
		}

		private void LateUpdate()
		{
			// Runs down the melee cooldown that CanHit and Hit check.
			if (_hitWait >= 0)
				_hitWait -= Time.deltaTime;
			var isFiringNow = _isFiring && _isAllowed;
			if (Character != null)
			{
				// OnStartGunFire and OnStopGunFire are sent only on the change between firing and
				// not firing, never on every frame.
				if (isFiringNow && !_wasAllowedAndFiring)
					Character.SendMessage("OnStartGunFire", SendMessageOptions.DontRequireReceiver);
				if (!isFiringNow && _wasAllowedAndFiring)
					Character.SendMessage("OnStopGunFire", SendMessageOptions.DontRequireReceiver);
			}
			_wasAllowedAndFiring = isFiringNow;
		    // Recoil intensity falls by 10 per second and is clamped to 0..1 further down.
		    _recoilIntensity -= Time.deltaTime * 10;

			if (RecoilSettings.DecayTime <= float.Epsilon)
				_recoil = Vector3.zero;
			else
			{
				var recoilVectorMagnitude = _recoil.magnitude;
				if (recoilVectorMagnitude > float.Epsilon)
				{
					var normalized = _recoil / recoilVectorMagnitude;
					// Linear decay: a full Strength of recoil returns to zero in DecayTime
					// seconds. With Strength 1 and DecayTime 0.5, each second removes 2 units.
					var subtract = RecoilSettings.Strength * Time.deltaTime / RecoilSettings.DecayTime;
					// Sets recoil to zero instead of subtracting past it, so the vector never
					// flips direction.
					if (subtract >= recoilVectorMagnitude)
						_recoil = Vector3.zero;
					else
						_recoil -= normalized * subtract;
				}	
			}

			// A zero attack time applies every pending impulse at full strength at once.
			if (RecoilSettings.AttackTime <= float.Epsilon)
			{
				foreach (var impulse in _recoilImpulses)
					_recoil += impulse.Direction * RecoilSettings.Strength;
				_recoilImpulses.Clear();
			}
			else
			{
				// Walks backward so RemoveAt does not skip the next impulse.
				for (int i = _recoilImpulses.Count - 1; i >= 0; i--)
				{
					var impulse = _recoilImpulses[i];
					impulse.Progress += Time.deltaTime / RecoilSettings.AttackTime;
					if (impulse.Progress >= 1f)
						_recoilImpulses.RemoveAt(i);
					else
					{
						// RecoilImpulse is copied out of the list, so the advanced progress must
						// be written back.
						_recoilImpulses[i] = impulse;
						// Each frame adds a share of the push equal to the frame's fraction of
						// AttackTime, so about one full Strength arrives over AttackTime.
						_recoil += impulse.Direction * RecoilSettings.Strength * Mathf.Clamp01(Time.deltaTime / RecoilSettings.AttackTime);
					}
				}
			}

			// Keeps the recoil offset no longer than Limit.
			if (_recoil.magnitude > RecoilSettings.Limit)	
				_recoil = _recoil.normalized * RecoilSettings.Limit;
			
			_fireWait -= Time.deltaTime;
			if (_isFiring && _isAllowed)
			{
				var waitTime = 1.0f / Rate;
				var bulletOffset = 0f;
				// Recoil intensity builds when the next shot is near and shots come faster than
				// recoil can attack and settle. At Rate 7 the wait is about 0.143 s, so this needs
				// DecayTime plus AttackTime above that.
				if (_fireWait < waitTime * 0.5f && waitTime < RecoilSettings.DecayTime + RecoilSettings.AttackTime)
		            _recoilIntensity += Time.deltaTime * 20;
				// Can fire several shots in one long frame. For example, _fireWait at -0.3 with a
				// 0.143 s wait fires three times, and each OnFire gets a bulletOffset 0.143 s
				// larger than the last.
				while (_fireWait < 0.0f)
				{
					// With an empty clip the shot time still passes but nothing fires.
					if (!IsClipEmpty)
					{
						SendMessage("OnFire", bulletOffset, SendMessageOptions.DontRequireReceiver);
						// Recoil pushes back against the shot direction, blended toward straight
						// up by UpForce.
						_recoilImpulses.Add(new RecoilImpulse(Vector3.Lerp(-Direction, Vector3.up, RecoilSettings.UpForce)));
						fire();
						Clip--;
					}
					
					bulletOffset += waitTime;
					_fireWait += waitTime;
					_isFiring = false;
				}
			}

            _recoilIntensity = Mathf.Clamp01(_recoilIntensity);
			// Clamping here stops idle time from saving up a burst of shots.
			if (_fireWait < 0.0f)	
				_fireWait = 0.0f;
			
			if (_laser != null)
			{
				var gunForward = (Aim == null ? transform.forward : Aim.transform.forward).normalized;
				var aimForward = TargetDirection.normalized;

				var dot = Vector3.Dot(gunForward, aimForward);

				var characterMotor = Character == null ? null : Character.GetComponent<CharacterMotor>();
				var intendedIntensity = 0.0f;
				// The laser fades in only while the owner's motor reports alive and aiming.
				// Without a motor the target is zero.
				if (characterMotor != null)
					intendedIntensity = characterMotor.IsAlive && characterMotor.IsAiming ? 1 : 0;
				if (intendedIntensity < _laserIntensity)
				{
					// Fades out at 8 per second but in at 3 per second, and the clamps stop each
					// fade at its target.
					_laserIntensity -= Time.deltaTime * 8f;
					_laserIntensity = Mathf.Clamp(_laserIntensity, intendedIntensity, 1);
				}
				else
				{
					_laserIntensity += Time.deltaTime * 3f;
					_laserIntensity = Mathf.Clamp(_laserIntensity, 0, intendedIntensity);
				}

				if (_laser.material != null && ManageLaserAlpha)
				{
					var laserColor = _laser.material.color;
					laserColor.a = _laserIntensity;
					_laser.material.color = laserColor;
				}

				// A dot above 0.75 means the target direction is within about 41 degrees of the
				// barrel, and then the laser follows the target. Otherwise it follows the barrel.
				var laserForward = dot > 0.75f ? aimForward : gunForward;
				var laserHit = Raycast(Origin, laserForward);
				_laser.SetPosition(0, Origin);
				if (laserHit.collider == null)
					_laser.SetPosition(1, Origin + laserForward * Distance);
				else
					_laser.SetPosition(1, laserHit.point);
			}
		}

		private void fire()
		{
            var hit = Raycast();
            var hitPoint = hit.point;
            if (hit.collider == null)
            {
                // On a miss, the bullet still flies to the full Distance along the recoiled
                // direction.
                hitPoint = raycastOrigin + Distance * Direction;                
            }

            if (Bullet != null )
            {
                // Shots count toward the reward tally only for guns under a Player-tagged root
                // while play is running.
                if (!PauseGame.isPause && !Gameover.isGameover && !LevelCompletion.isLevelCompleted)
                {
                    if (transform.root.tag.Equals("Player"))
                    {
                        Reward.bulletFired += 1;
                    }
                }
                
                
                var bullet = Instantiate(Bullet, Origin, transform.rotation);
                bullet.transform.position = Origin;
                bullet.transform.parent = null;

                // The bullet faces the point it will reach, whether that is a real hit or the end
                // point of a miss.
                bullet.transform.LookAt(hitPoint);
                var projectile = bullet.GetComponent<Projectile>();
                var hitVector = hitPoint - Origin;
                // A Projectile carries the Hit and delivers it later, and a bullet without a
                // Projectile applies the damage right away.
                if (projectile != null)
                {
                    projectile.Distance = hitVector.magnitude;
                    projectile.Direction = hitVector.normalized;
                    if (hit.collider != null)
                    {
                         projectile.Target = hit.collider.gameObject;
                         projectile.Hit = new Hit(hit.point, -Direction, Damage, Character);                             
                    }
                }
                else
                {
                    if (hit.collider != null) 
                        hit.collider.SendMessage("OnHit", new Hit(hit.point, -Direction, Damage, Character), SendMessageOptions.DontRequireReceiver);
                }
                    
                bullet.SetActive(true);
            }
            else
            {
                 if (hit.collider != null) 
					hit.collider.SendMessage("OnHit", new Hit(hit.point, -Direction, Damage, Character), SendMessageOptions.DontRequireReceiver);
            }
		}

		public RaycastHit Raycast()
		{
			return Raycast(raycastOrigin, getRecoiledDirectionFrom(raycastOrigin));
		}

		public RaycastHit Raycast(Vector3 origin, Vector3 direction)
		{
			RaycastHit result = new RaycastHit();
			// Starts above Distance, so any hit the cast returns can become the nearest.
			var nearestDistance = Distance * 10;
			var customOffset = 0f;
			if(_isUsingCustomRaycastOrigin)
				customOffset = Vector3.Distance(Origin, raycastOrigin);
			var hitCount = Physics.RaycastNonAlloc(origin, direction, _hits, Distance);
			for (int i = 0; i < hitCount; i++)
			{
				var hit = _hits[i];
				if (hit.collider.gameObject != Character && hit.distance < nearestDistance && !hit.collider.isTrigger && hit.distance > customOffset)
				{
					result = hit;
					nearestDistance = hit.distance;
				}
			}
			// On a miss the result is a default RaycastHit, whose collider callers check for null.
			return result;
		}
	}
}
