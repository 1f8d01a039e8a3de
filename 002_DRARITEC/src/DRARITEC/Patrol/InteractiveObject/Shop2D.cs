/*
 * Interactive object with no behaviour beyond its base class.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using UnityEngine;
	using DRARITEC.Patrol.Data.Models;
	using DRARITEC.Patrol.UI;
	using DRARITEC.Patrol.Data.Definition;

	public class Shop2D : InteractiveObject
	{
	}
}
