/*
 * Asset that stores slot counts per level and decor type as serialized arrays and exposes them as
 * a nested dictionary keyed first by level, then by type. The dictionary is built on first access
 * and then cached.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Trade;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition.Upgrade
{
	[CreateAssetMenu(menuName = "DB/AtticSlotsCounts")]
	public class AtticSlotCountDB : ScriptableObject
	{
		[SerializeField] private AtticLevelSlotCounts[] _slotCountsForLevels;
		private Dictionary<int, Dictionary<DecorType, int>> _slotCounts;
		public Dictionary<int, Dictionary<DecorType, int>> SlotCounts
		{
			get
			{
				// The dictionary is built only while _slotCounts is null, so later edits to
				// _slotCountsForLevels are not seen by this instance.
				if (_slotCounts == null)
				{
					var result = new Dictionary<int, Dictionary<DecorType, int>>(_slotCountsForLevels.Length);
					foreach (var levelDictionary in _slotCountsForLevels)
					{
						var slotCountsForLevel = new Dictionary<DecorType, int>();
						foreach (var slotCountsForType in levelDictionary.CountsForTypes)
						{
							// A level or type listed twice makes Dictionary.Add throw. Because
							// _slotCounts is assigned only after the loops, the next access
							// retries the build.
							slotCountsForLevel.Add(slotCountsForType.Type, slotCountsForType.SlotCount);
						}
						result.Add(levelDictionary.Level, slotCountsForLevel);
					}
					_slotCounts = result;
				}

				return _slotCounts;
			}
		}
	}
	
	[Serializable]
	public class SlotCountForType
	{
		public DecorType Type;
		public int SlotCount;
	}
	
	[Serializable]
	public class AtticLevelSlotCounts
	{
		public int Level;
		public SlotCountForType[] CountsForTypes;
	}
}
