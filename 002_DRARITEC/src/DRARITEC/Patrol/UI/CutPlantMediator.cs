/*
 * Creates the cut-plant card panel under the UI root and hides it until Show is called. It listens
 * to the character's collect events: a failed collect hides the panel, and a successful plant
 * collect builds a card for the view. Show looks up the collectible group named by CollectName and
 * stores it; CollectComplete later reads that stored group to choose the texture whose plant star
 * level equals the collected stars. Initialize must run before Show or Hide, because both use the
 * view it creates.
 */
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.System;

using NGUI.AtlasGenerator;

using UnityDI;

using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class CutPlantMediator : IGuiPanel
	{
		/// <summary>
		/// Read only in Show, so assign it before calling Show.
		/// </summary>
		public string CollectName;
		private CutPlantView _instancedView;
		private CollectibleGroup _groupItem;

		[Dependency]
		public PrefabsProvider PrefabsProvider { private get; set; }

		[Dependency]
		public CharacterControl CharacterControl { private get; set; }

		[Dependency]
		public CollectableGroupsDB CollectableGroupsDB { private get; set; }

		[Dependency]
		public ItemDB ItemDB { private get; set; }

		[Dependency]
		public AtlasList AtlasList { private get; set; }

		public GuiPanelID GuiPanelId
		{
			get { return GuiPanelID.CutPlant; }
		}

		public void Initialize(Transform uiRoot)
		{
			_instancedView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.CutPlant.Value)
				.GetComponent<CutPlantView>();
			CharacterControl.CollectedCardSucccess += CollectComplete;
			CharacterControl.CollectedCardFailed += Hide;
			Hide();
		}

		public void Show()
		{
			_groupItem = CollectableGroupsDB.GetByID(CollectName);
			_instancedView.gameObject.SetActive(true);
		}

		public void Hide()
		{
			_instancedView.gameObject.SetActive(false);
		}

		private void CollectComplete(CollectableType type, string name, int stars)
		{
			if (type != CollectableType.Plant) return;
			// A collect arriving before Show has set the group leaves the name empty.
			var familiarName = _groupItem != null ? _groupItem.LocalizationNameKey : string.Empty;
			string texturename = string.Empty;
			
			// Pick the card texture that matches the star count
			if (_groupItem != null && _groupItem.GroupType == CollectibleGroup.CollectibleGroupType.Plants)
				foreach (var currentItem in _groupItem.ItemsId)
				{
					var item = ItemDB.GetById(currentItem);
					var typeComponent = item.GetComponent<PlantComponent>();
					// The first item without a PlantComponent ends the scan, so later items are
					// never checked; if several items match the star count, the last one scanned
					// wins.
					if (typeComponent == null) break;
					if (typeComponent.Star == stars) texturename = item.GetTextureName();
				}

			_instancedView.ShowCard(AtlasList, familiarName, texturename, type, stars);
		}
	}
}
