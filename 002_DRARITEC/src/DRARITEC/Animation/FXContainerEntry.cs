/*
 * Pairs the name FXContainer looks entries up by with the PrefabFX it pops.
 */
using System;
using DRARITEC.Unity;
using UnityEngine;

namespace DRARITEC.Animation
{
	[Serializable]
	public class FXContainerEntry
	{
		[SerializeField]
		public PrefabFX PrefabFX;
		
		[SerializeField]
		public string EntryName;
	}
}
