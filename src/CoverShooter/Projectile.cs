using UnityEngine;

namespace CoverShooter
{
	public class Projectile : MonoBehaviour
	{
		[Tooltip("Speed of the projectile in meters per second.")]
		public float Speed = 100.0f;
		[HideInInspector]
		public Vector3 Direction;
		[HideInInspector]
		public GameObject Target;
		[HideInInspector]
		public Hit Hit;
		[HideInInspector]
		public float Distance = 1.0f;
		
		private float _path;
		
		private void OnEnable()
		{
			// Reset on every enable so a re-enabled projectile counts its full Distance again.
			this._path = 0.0f;
		}
		
		private void Update()
		{
			this.transform.position += this.Direction * this.Speed * Time.deltaTime;
			
			// Counts Speed alone, so position matches the path only when Direction has unit
			// length.
			this._path += this.Speed * Time.deltaTime;
			if (this._path >= this.Distance)
			{
				// Send hit message right as the projectile reaches its Distance along its path
				if (this.Target != null) this.Target.SendMessage("OnHit", this.Hit, SendMessageOptions.DontRequireReceiver);
				
				// Destroy the object after the Distance at which point it should've hit
				Destroy(this.gameObject);
			}
		}
	}
}
