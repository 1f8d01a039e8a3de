/*
 * Internal four-step range from MinNear through Near and Far to MaxFar.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Cinematic.TouchControllers
{
	internal enum UserState
	{
		MinNear,
		Near,
		Far,
		MaxFar
	}
}
