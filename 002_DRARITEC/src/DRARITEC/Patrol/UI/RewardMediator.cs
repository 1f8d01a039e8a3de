/*
 * Reward popup panel registered with GuiRoot under GuiPanelID.Reward. Initialize creates a hidden
 * RewardView under the UI root. InitReward stores a dictionary of item IDs to counts and, if that
 * dictionary is not null, shows the popup. Each Show rebuilds the view's list from the stored
 * dictionary, together with the injected atlases and item database.
 */
namespace DRARITEC.Patrol.UI
{
	using Data.Models;
	using Items;
	using NGUI.AtlasGenerator;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using UnityDI;
	using global::System;
	using UnityEngine;

	public class RewardMediator : IGuiPanel
	{
		private RewardView _instancedView;
		private Dictionary<string, int> _receivedItem;

		[Dependency]
		public System.PrefabsProvider PrefabsProvider
		{
			private get;
			set;
		}

		[Dependency]
		public CollectionsModel CollectionsModel
		{
			get;
			set;
		}

		[Dependency]
		public IPlayerItemsModel PlayerItemsModel
		{
			private get;
			set;
		}

		[Dependency]
		public CurrencyModel CurrencyModel
		{
			get;
			set;
		}

		[Dependency]
		public AtlasList AtlasList
		{
			get;
			set;
		}

		[Dependency]
		public ItemDB ItemDB
		{
			get;
			set;
		}

		public GuiPanelID GuiPanelId
		{
			get
			{
				return GuiPanelID.Reward;
			}
		}

		public void Initialize(Transform uiRoot)
		{
			// The view is parented under the root transform that GuiRoot passes in, then switched
			// off until a reward arrives.
			_instancedView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.Reward.Value).GetComponent<RewardView>();
			_instancedView.gameObject.SetActive(false);
		}

		public void Show()
		{
			// The list is rebuilt from the dictionary last given to InitReward, so the view
			// reflects the most recent reward every time it is shown.
			_instancedView.InitRewardList(_receivedItem, AtlasList, ItemDB);
			_instancedView.gameObject.SetActive(true);
		}

		public void Hide()
		{
			_instancedView.gameObject.SetActive(false);
		}

		public void InitReward(Dictionary<string, int> receivedItem)
		{
			_receivedItem = receivedItem;
			// A null dictionary is stored but does not open the popup.
			if(_receivedItem != null)
				Show();
		}
	}
}
