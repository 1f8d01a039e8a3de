/*
 * Two relax states, Near and Far, for cinematic touch controllers.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Cinematic.TouchControllers
{
	public enum RelaxState
	{
		Near,
		Far
	}
}
