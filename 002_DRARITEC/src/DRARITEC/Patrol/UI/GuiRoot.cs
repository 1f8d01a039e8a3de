/*
 * Central registry that shows and hides UI panels by GuiPanelID. Initialize first creates the
 * persistent UI root and camera, then registers the injected mediators under fixed IDs. It then
 * instantiates each prefab listed in GuiPanelsDB under the camera transform and routes the button
 * requests of any GuiPanel to Show and Hide. After that it initializes every registered panel with
 * that transform and hides all but a fixed set. Show and Hide look a panel up, toggle it and then
 * raise GuiPanelShown or GuiPanelHidden. Initialize must run before HideAll, Show or Hide, because
 * only Initialize fills the dictionary they read.
 */
namespace DRARITEC.Patrol.UI
{
	using global::System;
	using Dialogues;
	using global::System.Collections.Generic;
	using Data.Models;
	using global::System.Linq;
	using UnityDI;
	using UnityEngine;
	using Warning;
	using UserRating;
	using Attic;
	using Assets.Scripts.UI.InputPanel;
	using Assets.Scripts.UI.MentorMouse;
	using Loader;
	using Map;
	using MiniGames;

	public class GuiRoot : IInitializable, IGuiRoot
	{
		public event Action<GuiPanelID> GuiPanelShown = delegate { };
		public event Action<GuiPanelID> GuiPanelHidden = delegate { };

		/// <summary>
		/// Each mediator below is set through its [Dependency] setter. The private getter keeps it
		/// readable only inside this class.
		/// </summary>
		[Dependency]
		public EncyclopediaMediator EncyclopediaMediator
		{
			private get;
			set;
		}

		[Dependency]
		public DialogueMediator DialogueMediator
		{
			private get;
			set;
		}

		[Dependency]
		public PhotoMediator PhotoMediator
		{
			private get;
			set;
		}

		[Dependency]
		public CutPlantMediator CutPlantMediator
		{
			private get;
			set;
		}

		[Dependency]
		public BankMediator BankMediator
		{
			private get;
			set;
		}

		[Dependency]
		public OfferMediator OfferMediator
		{
			private get;
			set;
		}

		[Dependency]
		public RewardMediator RewardMediator
		{
			private get;
			set;
		}

		[Dependency]
		public DebugMediator DebugMediator
		{
			private get;
			set;
		}

		[Dependency]
		public HUDMediator HUDMediator
		{
			private get;
			set;
		}

		[Dependency]
		public Shop2DMediator Shop2DMediator
		{
			private get;
			set;
		}

		[Dependency]
		public MobileMediator MobileMediator
		{
			private get;
			set;
		}

		[Dependency]
		public WarningMediator WarningMediator
		{
			private get;
			set;
		}

		[Dependency]
		public UserRatingMediator UserRatingMediator
		{
			private get;
			set;
		}

		[Dependency]
		public GuiPanelsDB GuiPanelsDB
		{
			private get;
			set;
		}

		[Dependency]
		public System.PrefabsProvider PrefabsProvider
		{
			private get;
			set;
		}

		[Dependency]
		public InventoryMediator InventoryMediator
		{
			private get;
			set;
		}

		[Dependency]
		public GameInputMediator GameInputMediator
		{
			private get;
			set;
		}

		[Dependency]
		public FaderMediator FaderMediator
		{
			private get;
			set;
		}

		[Dependency]
		public ShopTransactionMediator ShopTransactionMediator
		{
			private get;
			set;
		}

		[Dependency]
		public AuthorizeVkMediator AuthorizeVkMediator
		{
			private get;
			set;
		}
		
		[Dependency]
		public CharacterChangeMediator CharacterChangeMediator
		{
			private get;
			set;
		}

		[Dependency]
		public HardShopMediator HardShopMediator
		{
			private get;
			set;
		}

		[Dependency]
		public AtticCustomizationMediator AtticCustomizationMediator
		{
			private get;
			set;
		}

		[Dependency]
		public MentorMediator MentorMediator
		{
			get;
			set;
		}

		[Dependency]
		public LoaderMediator Loader
		{
			private get;
			set;
		}

		[Dependency]
		public SubscriptionPurchaseMediator SubscriptionPurchase
		{
			private get;
			set;
		}

		[Dependency]
		public CollectableInfoMediator CollectableInfoMediator
		{
			private get;
			set;
		}

		[Dependency]
		public MapMediator MapMediator
		{
			get;
			set;
		}

		/// <summary>
		/// This is the "Camera" child of the instantiated root. Every panel, including those built
		/// from prefabs and the map, is parented here.
		/// </summary>
		private Transform _uiParent;

		/// <summary>
		/// These IDs are skipped by HideAll, so those panels keep whatever visibility they had.
		/// </summary>
		private List<GuiPanelID> _nonHidable;
		/// <summary>
		/// The key is the panel ID; the value is either an injected mediator or the IGuiPanel found
		/// on an instantiated prefab copy.
		/// </summary>
		private Dictionary<GuiPanelID, IGuiPanel>
			_guiPanelsDic;

		public string StringTemp
		{
			get;
			set;
		}

		public int IntTemp
		{
			get;
			set;
		}
        
		private bool _isInputEnabled = true;
		public bool IsInputEnabled
		{
			get
			{
				return _isInputEnabled;
			}
			// Creating the camera first means the stored flag can be applied to it at once. The
			// flag also survives for later camera creation, because InitCameraIfNeed reads it too.
			set
			{
				InitCameraIfNeed();
				_isInputEnabled = value;
				_uiCam.useTouch = _isInputEnabled;
				_uiCam.useMouse = _isInputEnabled;
			}
		}

		public void Initialize()
		{
			// This has to come first, since building prefabs and calling Initialize on panels both
			// need _uiParent.
			InitCameraIfNeed();
			_nonHidable = new List<GuiPanelID>
			              {
				GuiPanelID.CutPlant,
				GuiPanelID.Hud,
				GuiPanelID.GameInput,
				GuiPanelID.Fader
			};
			// Dictionary.Add throws on a repeated key, so an ID used here must not appear again in
			// GuiPanelsDB.
			_guiPanelsDic = new Dictionary<GuiPanelID, IGuiPanel>();
			_guiPanelsDic.Add(GuiPanelID.Familiarpedia, EncyclopediaMediator);
			_guiPanelsDic.Add(GuiPanelID.PhotoSliderbar, PhotoMediator);
			_guiPanelsDic.Add(GuiPanelID.CutPlant, CutPlantMediator);
			_guiPanelsDic.Add(GuiPanelID.Dialogue, DialogueMediator);
			_guiPanelsDic.Add(GuiPanelID.Hud, HUDMediator);
			_guiPanelsDic.Add(GuiPanelID.Bank, BankMediator);
			_guiPanelsDic.Add(GuiPanelID.Mobile, MobileMediator);
			_guiPanelsDic.Add(GuiPanelID.Offer, OfferMediator);
			_guiPanelsDic.Add(GuiPanelID.Reward, RewardMediator);
			_guiPanelsDic.Add(GuiPanelID.Debug, DebugMediator);
			_guiPanelsDic.Add(GuiPanelID.Warning, WarningMediator);
			_guiPanelsDic.Add(GuiPanelID.UserRating, UserRatingMediator);
			_guiPanelsDic.Add(GuiPanelID.Shop2D, Shop2DMediator);
			_guiPanelsDic.Add(GuiPanelID.Inventory, InventoryMediator);
			_guiPanelsDic.Add(GuiPanelID.GameInput, GameInputMediator);
			_guiPanelsDic.Add(GuiPanelID.Fader, FaderMediator);
			_guiPanelsDic.Add(GuiPanelID.ShopTransaction, ShopTransactionMediator);
			_guiPanelsDic.Add(GuiPanelID.AuthorizeVk, AuthorizeVkMediator);
			_guiPanelsDic.Add(GuiPanelID.ChoosePanel, CharacterChangeMediator);
			_guiPanelsDic.Add(GuiPanelID.HardShop, HardShopMediator);
			_guiPanelsDic.Add(GuiPanelID.AtticCustomization, AtticCustomizationMediator);
			_guiPanelsDic.Add(GuiPanelID.MentorView, MentorMediator);
			_guiPanelsDic.Add(GuiPanelID.Loader, Loader);
			_guiPanelsDic.Add(GuiPanelID.SubscriptionPurchase, SubscriptionPurchase);
			_guiPanelsDic.Add(GuiPanelID.CollectableInfo, CollectableInfoMediator);


			// Each entry is checked on the prefab before anything is instantiated. An entry with a
			// missing prefab or no IGuiPanel is logged and skipped, and nothing is created for it.
			foreach(var panelDefinition in GuiPanelsDB.GuiPanelDefinitions)
			{
				if(panelDefinition.Prefab == null)
				{
					Debug.LogError("No prefab available for GuiPanel with ID = " + panelDefinition.GuiPanelId);
					continue;
				}
				var panel = panelDefinition.Prefab.GetComponent<IGuiPanel>();
				if(panel == null)
				{
					Debug.LogError("No IGuiPanel component available for GuiPanel with ID = " + panelDefinition.GuiPanelId);
					continue;
				}
				// The copy is parented under the UI camera and given the prefab's name. The
				// component is then fetched from the copy, not the prefab, so the live instance is
				// what gets registered.
				var panelCopy = NGUITools.AddChild(_uiParent.gameObject, panelDefinition.Prefab);
				panelCopy.name = panelDefinition.Prefab.name;
				var iPanel = panelCopy.GetComponent<IGuiPanel>();
				_guiPanelsDic.Add(panelDefinition.GuiPanelId, iPanel);
			}

			// Only plain GuiPanel components have request events. Mediators are not subscribed
			// here.
			foreach(var panel in _guiPanelsDic)
			{
				var panel2 = panel.Value as GuiPanel;
				if(panel2 != null)
				{
					panel2.GuiPanelShowRequested += Show;
					panel2.GuiPanelHideRequested += Hide;
				}
			}
			// This loop runs after all registrations, so every panel, whether a mediator or a
			// prefab copy, receives the same parent transform.
			foreach(var guiPanel in _guiPanelsDic.Values)
			{
				guiPanel.Initialize(_uiParent);
			}
			// The map is set up with the same parent but is never added to the dictionary, so
			// Show, Hide and HideAll do not reach it.
			MapMediator.Initialize(_uiParent);

			// Panels start hidden, except CutPlant, Hud, GameInput and Fader.
			HideAll();
		}

		public void HideAll()
		{
			InitCameraIfNeed();
			foreach(var panel in _guiPanelsDic)
			{
				if(!_nonHidable.Contains(panel.Key))
					panel.Value.Hide();
			}
		}

		public void Show(GuiPanelID guiPanelId)
		{
			InitCameraIfNeed();
			// A missing key yields a default pair whose Value is null. A mediator registered as
			// null gives the same result, and both cases are logged and ignored.
			var panel = _guiPanelsDic.FirstOrDefault(x => x.Key == guiPanelId);
			if(panel.Value == null)
			{
				Debug.LogError("Can't find GuiPanel with ID = " + guiPanelId);
				return;
			}
			panel.Value.Show();
			// The event fires only after the panel's own Show has run.
			GuiPanelShown(guiPanelId);
		}

		public void Hide(GuiPanelID guiPanelId)
		{
			InitCameraIfNeed();
			var panel = _guiPanelsDic.FirstOrDefault(x => x.Key == guiPanelId);
			if(panel.Value == null)
			{
				Debug.LogError("Can't find GuiPanel with ID = " + guiPanelId);
				return;
			}
			panel.Value.Hide();
			GuiPanelHidden(guiPanelId);
		}

		/// <summary>
		/// These are created lazily on the first call to any public method or to the IsInputEnabled
		/// setter.
		/// </summary>
		private Boolean _isCameraInited;
		private UICamera _uiCam;

		private void InitCameraIfNeed()
		{
			if (_isCameraInited)
				return;
			// The flag is set before instantiation, so a later failure in this method is not
			// retried on the next call.
			_isCameraInited = true;
			var guiRoot = UnityEngine.Object.Instantiate(PrefabsProvider.GuiRoot.Value);
			// This replaces Unity's clone name with the prefab's own name.
			guiRoot.name = PrefabsProvider.GuiRoot.Value.name;
			// The root and its camera persist across scene loads, so the registered panels stay
			// alive with them.
			UnityEngine.Object.DontDestroyOnLoad(guiRoot);
			_uiParent = guiRoot.transform.FindChild("Camera");
			_uiCam = _uiParent.GetComponent<UICamera>();
			_uiCam.useTouch = _isInputEnabled;
			_uiCam.useMouse = _isInputEnabled;
		}
	}
}
