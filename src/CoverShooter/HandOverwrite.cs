using System;

namespace CoverShooter
{
	/// <summary>
	/// Links to objects that overwrite the left hand position in gameplay situations.
	/// </summary>
	[Serializable]
	public class HandOverwrite
	{
	}
}
