/*
 * Scene object that exposes the game's prefabs as cache links assigned in the Inspector. The
 * public links are read directly by other code. Character prefabs are private and come in three
 * sets, one for each place; GetGOForCharacter chooses one by place and character and returns the
 * link's Value. GetAllCaches gathers links into one list for code that has to walk through them.
 */
using DRARITEC.Patrol.Data.RuntimeCache;
using DRARITEC.Patrol.Interactivity.Character;

using System;

using System.Collections.Generic;

using UnityDI.SceneObjectBinding;

using UnityEngine;

namespace DRARITEC.Patrol.System
{
	/// <summary>
	/// Holds no state besides the serialized links, and neither method changes them.
	/// </summary>
	public class PrefabsProvider : SceneObject
	{
		/// <summary>
		/// Header only groups the fields in the Inspector and has no effect at runtime.
		/// </summary>
		[Header("GUI")]
		public GameObjectCacheLink GuiRoot;
		public GameObjectCacheLink Encyclopedia;
		public GameObjectCacheLink EncyclopediaCollectableItem;
		public GameObjectCacheLink PhotoSlider;
		public GameObjectCacheLink CutPlant;
		public GameObjectCacheLink Dialogue;
		public GameObjectCacheLink HUD;
		public GameObjectCacheLink Mobile;
		public GameObjectCacheLink Debug;
		public GameObjectCacheLink Inventory;
		public GameObjectCacheLink InventoryItem;
		public GameObjectCacheLink InventoryGridRow;
		public GameObjectCacheLink Alert;
		public GameObjectCacheLink UserRating;
		public GameObjectCacheLink GameInput;
		public GameObjectCacheLink Shop2D;
		public GameObjectCacheLink Shop2DWare;
		public GameObjectCacheLink Shop2DGridRow;
		public GameObjectCacheLink Fader;
		public GameObjectCacheLink ShopTransaction;
		public GameObjectCacheLink HardShop;
		public GameObjectCacheLink HardShopWare;
		public GameObjectCacheLink AtticCustomization;
		public GameObjectCacheLink AcStorageItem;
		public GameObjectCacheLink AcCollectableItem;
		public GameObjectCacheLink AcShopItem;
		public GameObjectCacheLink AcDeliveryItem;
		public GameObjectCacheLink Bank;
		public GameObjectCacheLink Offer;
		public GameObjectCacheLink RequirementElementPrefab;
		public GameObjectCacheLink QuestItem;
		public GameObjectCacheLink PlantsProgressPrefab;
		public GameObjectCacheLink Reward;
		public GameObjectCacheLink MentorUiWindow;
		public GameObjectCacheLink AuthorizeVk;
		public GameObjectCacheLink Loader;
		public GameObjectCacheLink SubscriptionAccept;
		public GameObjectCacheLink CharacterChoosePanel;
		public GameObjectCacheLink CollectableInfoPanel;
		public GameObjectCacheLink MapView;
		public GameObjectCacheLink PermanentOfferWindow;

		[Header("Collectables")]
		public GameObjectCacheLink FamiliarPrefab;
		public GameObjectCacheLink PlantPrefab;
		public GameObjectCacheLink SpriteItem;

		/// <summary>
		/// These twelve links are serialized but private, so code elsewhere reaches them only
		/// through GetGOForCharacter or GetAllCaches. There is one link for each of the four
		/// characters in each of the Game, Attic and shop sets.
		/// </summary>
		[Header("Characters")]
		[SerializeField]
		private GameObjectCacheLink _alyonkaPrefab;

		[SerializeField]
		private GameObjectCacheLink _mashaPrefab;

		[SerializeField]
		private GameObjectCacheLink _snezhaPrefab;

		[SerializeField]
		private GameObjectCacheLink _varyaPrefab;

		[SerializeField]
		private GameObjectCacheLink _alyonkaAtticPrefab;

		[SerializeField]
		private GameObjectCacheLink _mashaAtticPrefab;

		[SerializeField]
		private GameObjectCacheLink _snezhaAtticPrefab;

		[SerializeField]
		private GameObjectCacheLink _varyaAtticPrefab;

		/// <summary>
		/// The shop set is the one returned for any place that is neither Game nor Attic.
		/// </summary>
		[SerializeField]
		private GameObjectCacheLink _alyonkaShopPrefab;

		[SerializeField]
		private GameObjectCacheLink _mashaShopPrefab;

		[SerializeField]
		private GameObjectCacheLink _snezhaShopPrefab;

		[SerializeField]
		private GameObjectCacheLink _varyaShopPrefab;

		[Header("Other")]
		public GameObjectCacheLink ShadowProjectorPrefab;
		public GameObjectCacheLink GAnalyticsPrefab;
		public GameObjectCacheLink HighlightParticles;
		public GameObjectCacheLink TutorialScreenHand;
		public GameObjectCacheLink IapPurchases;
		public GameObjectCacheLink UnlockNPCPrefab;
		public GameObjectCacheLink MaterialSpherePrefab;
		public GameObjectCacheLink SlotActivator;

		/// <summary>
		/// Game and Attic each have their own set; any other place gets the shop variants. An
		/// unknown character throws.
		/// </summary>
		public GameObject GetGOForCharacter(CharacterType character, CharacterPlace place)
		{
			// Place is tested first. For example (Varya, Game) returns _varyaPrefab.Value here,
			// and the later blocks are never reached.
			if (place == CharacterPlace.Game)
			{
				switch (character)
				{
					case CharacterType.Alyonka:
						return _alyonkaPrefab.Value;
					case CharacterType.Masha:
						return _mashaPrefab.Value;
					case CharacterType.Snezha:
						return _snezhaPrefab.Value;
					case CharacterType.Varya:
						return _varyaPrefab.Value;
					default:
						// The exception names the "character" parameter and carries the value that
						// was passed.
						throw new ArgumentOutOfRangeException("character", character, null);
				}
			}

			// Reached only when place is not Game; for example (Masha, Attic) returns
			// _mashaAtticPrefab.Value.
			if (place == CharacterPlace.Attic)
			{
				switch (character)
				{
					case CharacterType.Alyonka:
						return _alyonkaAtticPrefab.Value;
					case CharacterType.Masha:
						return _mashaAtticPrefab.Value;
					case CharacterType.Snezha:
						return _snezhaAtticPrefab.Value;
					case CharacterType.Varya:
						return _varyaAtticPrefab.Value;
					default:
						throw new ArgumentOutOfRangeException("character", character, null);
				}
			}

			// Any place besides Game and Attic falls through to this block, a value outside the
			// enum included, so (Snezha, that place) returns _snezhaShopPrefab.Value.
			switch (character)
			{
				case CharacterType.Alyonka:
					return _alyonkaShopPrefab.Value;
				case CharacterType.Masha:
					return _mashaShopPrefab.Value;
				case CharacterType.Snezha:
					return _snezhaShopPrefab.Value;
				case CharacterType.Varya:
					return _varyaShopPrefab.Value;
				default:
					throw new ArgumentOutOfRangeException("character", character, null);
			}
		}

		/// <summary>
		/// Builds a new list on every call, so callers can change it without touching the provider.
		/// Links are added in a fixed order: GUI, then collectables, characters by set, then
		/// others. A new link has to be added here as well to show up in this list.
		/// </summary>
		public List<GameObjectCacheLink> GetAllCaches()
		{
			var allCaches = new List<GameObjectCacheLink>();

			allCaches.Add(GuiRoot);
			allCaches.Add(Encyclopedia);
			allCaches.Add(EncyclopediaCollectableItem);
			allCaches.Add(PhotoSlider);
			allCaches.Add(CutPlant);
			allCaches.Add(Dialogue);
			allCaches.Add(HUD);
			allCaches.Add(Mobile);
			allCaches.Add(Debug);
			allCaches.Add(Inventory);
			allCaches.Add(InventoryItem);
			allCaches.Add(InventoryGridRow);
			allCaches.Add(Alert);
			allCaches.Add(UserRating);
			allCaches.Add(GameInput);
			allCaches.Add(Shop2D);
			allCaches.Add(Shop2DWare);
			allCaches.Add(Shop2DGridRow);
			allCaches.Add(Fader);
			allCaches.Add(ShopTransaction);
			allCaches.Add(HardShop);
			allCaches.Add(HardShopWare);
			allCaches.Add(AtticCustomization);
			allCaches.Add(AcStorageItem);
			allCaches.Add(AcCollectableItem);
			allCaches.Add(AcShopItem);
			allCaches.Add(AcDeliveryItem);
			allCaches.Add(Bank);
			allCaches.Add(Offer);
			allCaches.Add(RequirementElementPrefab);
			allCaches.Add(QuestItem);
			allCaches.Add(PlantsProgressPrefab);
			allCaches.Add(Reward);
			allCaches.Add(MentorUiWindow);
			allCaches.Add(AuthorizeVk);
			allCaches.Add(Loader);
			allCaches.Add(SubscriptionAccept);
			allCaches.Add(CharacterChoosePanel);

			allCaches.Add(FamiliarPrefab);
			allCaches.Add(PlantPrefab);
			allCaches.Add(_alyonkaPrefab);
			allCaches.Add(_mashaPrefab);
			allCaches.Add(_snezhaPrefab);
			allCaches.Add(_varyaPrefab);
			allCaches.Add(_alyonkaAtticPrefab);
			allCaches.Add(_mashaAtticPrefab);
			allCaches.Add(_snezhaAtticPrefab);
			allCaches.Add(_varyaAtticPrefab);
			allCaches.Add(_alyonkaShopPrefab);
			allCaches.Add(_mashaShopPrefab);
			allCaches.Add(_snezhaShopPrefab);
			allCaches.Add(_varyaShopPrefab);
			allCaches.Add(ShadowProjectorPrefab);
			allCaches.Add(GAnalyticsPrefab);
			allCaches.Add(HighlightParticles);
			allCaches.Add(TutorialScreenHand);
			allCaches.Add(IapPurchases);
			allCaches.Add(UnlockNPCPrefab);
			allCaches.Add(MaterialSpherePrefab);
			allCaches.Add(SlotActivator);

			// Holds 58 links, given in the order they were added.
			return allCaches;
		}
	}
}
