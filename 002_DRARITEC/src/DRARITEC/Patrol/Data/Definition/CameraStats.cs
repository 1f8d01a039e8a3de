/*
 * Inspector-edited settings for one camera level: a photo progress curve, plus a progress value
 * and a list of star-level chances for each of three colour areas. GetColorChances picks the list
 * that matches a photo result.
 */
using System;
using DRARITEC.Patrol.UI;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
	[Serializable]
	public class CameraStats
	{
		public int CameraLevel;
		public AnimationCurve CurvePhotoProgress;

		public int RedAreaProgress;
		public ColorStarsChance[] RedStarsChances;

		public int YellowAreaProgress;
		public ColorStarsChance[] YellowChances;

		public int GreenAreaProgress;
		public ColorStarsChance[] GreenChances;

		[JetBrains.Annotations.Pure]
		public ColorStarsChance[] GetColorChances(PhotoProgressResult color)
		{
			switch (color)
			{
				case PhotoProgressResult.Green:
					return GreenChances;
				case PhotoProgressResult.Yellow:
					return YellowChances;
				// Any result other than Green or Yellow gets the red chances.
				default:
					return RedStarsChances;
			}
		}
	}
}
