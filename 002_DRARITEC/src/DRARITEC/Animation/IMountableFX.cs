using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// Interface that should be implemented to allow mounting points.
	/// </summary>
	/// <example>
	/// Mounting points used to create mounted particles.
	/// </example>
	public interface IMountableFX
	{
		/// <summary>
		/// Count of mounting points.
		/// </summary>
		int MountPointsCount { get; }

		/// <summary>
		/// Sets the mounting point.
		/// </summary>
		/// <param name="idx">Index of point.</param>
		/// <param name="mounts">Transform of point.</param>
		void SetMountPoint(int idx, Transform mounts);

		/// <summary>
		/// Gets the mounting point.
		/// </summary>
		/// <param name="idx">Index of point.</param>
		/// <returns>Transform of point.</returns>
		Transform GetMountPoint(int idx);
	}
}
