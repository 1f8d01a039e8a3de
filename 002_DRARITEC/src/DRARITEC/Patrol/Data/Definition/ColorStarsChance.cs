/*
 * Pairs a star level with a chance that the Inspector limits to 0 through 100.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
	[Serializable]
	public class ColorStarsChance
	{
		public int StarsLevel;
		[Range(0, 100)]
		public int Chance;
	}
}
