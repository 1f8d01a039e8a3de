using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using UnityDI;

namespace DRARITEC.Patrol.Data.Models
{
	/// <summary>
	/// Shows the encyclopedia collection that lives in the saved game state.
	/// </summary>
	public sealed class CollectionsModel : IDependent
	{
		[Dependency]
		public CollectableGroupsDB CollectableGroupsDB { get; private set; }

		[Dependency]
		public ISaveController SaveController { private get; set; }

		public PediaCollection Pedia { get; private set; }

		private GameState _gameState;

		public void OnInjected()
		{
			_gameState = SaveController.GameState;
			Pedia = _gameState.Pedia;
		}

		/// <summary>
		/// Debug helper that fills the encyclopedia with every group. Familiars get note, sound,
		/// material and photo entries; plants get only note and photo. Other group types are
		/// skipped.
		/// </summary>
		public void DEBUG_GetAllCollectables()
		{
			foreach (CollectibleGroup group in CollectableGroupsDB.CollectibleGroups)
			{
				if (group.GroupType == CollectibleGroup.CollectibleGroupType.Familiars)
				{
					Pedia.Add(group.Name, (int)CollectibleItem.CollectibleItemSubType.Note);
					Pedia.Add(group.Name, (int)CollectibleItem.CollectibleItemSubType.Sound);
					Pedia.Add(group.Name, (int)CollectibleItem.CollectibleItemSubType.Material);
					Pedia.Add(group.Name, (int)CollectibleItem.CollectibleItemSubType.Photo);

				}
				else if (group.GroupType == CollectibleGroup.CollectibleGroupType.Plants)
				{
					Pedia.Add(group.Name, (int)CollectibleItem.CollectibleItemSubType.Note);
					Pedia.Add(group.Name, (int)CollectibleItem.CollectibleItemSubType.Photo);
				}
			}
		}
	}

}
