/*
 * Acts as the front of a customization screen, turning NGUI button clicks and child-view events
 * into its own C# events and giving outside code Show, Hide and Set methods for each panel. Data
 * flows inward: Initialize hands the shared atlas list and item prefabs to the child views, and
 * each Show method activates a view and then fills it. Control flows outward: Start subscribes
 * once to buttons and child views, and each handler re-raises the matching public event, sometimes
 * also toggling panels. OnEnable resets most panels to hidden each time the object is enabled, and
 * Unity runs it before Start on the first enable. Initialize should run before any Show call,
 * because at least the shop view builds its list from the prefab that Initialize stores.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class AcMainView : MonoBehaviour
    {
        /// <summary>
        /// Every event starts with an empty handler, so the forwarding code can raise it with no
        /// outside subscriber and no null check.
        /// </summary>
        public event Action StartCustomizationButtonClicked = () => { };
        public event Action FinishCustomizationButtonClicked = () => { };
        public event Action ConfirmSlotCustomizationButtonClicked = () => { };
        public event Action ClearSlotButtonClicked = () => { };
        public event Action DeliveryShopButtonClicked = () => { };
        public event Action PlayerStorageButtonClicked = () => { };
        public event Action<AcStorageItemDefinition> PlayerStorageItemClicked = x => { };
        public event Action<AcCollectableItemDefinition> CollectableSelectionItemClicked = x => { };
        public event Action<string> CollectableGradeSelectionItemClicked = x => { };
        public event Action<AcShopItemDefinition> DeliveryShopItemSelectClicked = x => { };
        public event Action<AcShopItemDefinition> DeliveryShopItemBuyClicked = x => { };
        public event Action<AcDeliveryItemDefinition> DeliveryItemSelected = x => { };
        public event Action<AcDeliveryItemDefinition> DeliveryItemSkipWaitingButtonClicked = x => { };
        public event Action<AcDeliveryItemDefinition> DeliveryItemTimerFinished = x => { };

        [SerializeField]
        private UIButton _startCustomizationButton;
        [SerializeField]
        private UIButton _finishCustomizationButton;
        [SerializeField]
        private UIButton _confirmSlotCustomizationButton;
        [SerializeField]
        private UIButton _clearSlotCustomizationButton;
        [SerializeField]
        private UIButton _deliveryShopButton;
        [SerializeField]
        private UIButton _playerStorageButton;

        [SerializeField]
        private AcStorageView _playerStorageView;
        [SerializeField]
        private AcShopView _deliveryShopView;
        [SerializeField]
        private GameObject _bottomPanel;
        [SerializeField]
        private GameObject _hlPrefab;
        [SerializeField]
        private AcCollectablesView _collectableSelectionView;
        [SerializeField]
        private AcFamiliarGradeView _familiarGradeView;
        [SerializeField]
        private AcPlantGradeView _plantGradeView;
        [SerializeField]
        private AcCentralView _acCentralView;
        [SerializeField]
        private UIButton _cancelCollectableSelectionButton;

        /// <summary>
        /// Gives all six child views the same atlas list and gives each prefab only to the view
        /// that builds items from it.
        /// </summary>
        public void Initialize(AtlasList atlasList, GameObject playerStorageItem, GameObject shopItem, 
                               GameObject deliveryItem, GameObject collectibleSelectionItem, float deliveryShopOvercharge, 
                               ProjectSettingsDB projectSettingsDB, float deliverySecondsTotal)
        {
            // The storage view gets both the storage and delivery item prefabs plus _hlPrefab,
            // because it lists delivery items and storage items together.
            _playerStorageView.Initialize(atlasList, projectSettingsDB, playerStorageItem, deliveryItem, _hlPrefab);
            _collectableSelectionView.Initialize(atlasList, collectibleSelectionItem);
            _familiarGradeView.Initialize(atlasList);  
            _plantGradeView.Initialize(atlasList);
            _deliveryShopView.Initialize(atlasList, shopItem);
            _acCentralView.Initialize(atlasList, projectSettingsDB);
        }

        /// <summary>
        /// This and the next three setters show or hide the whole button GameObject, so "disabled"
        /// here means hidden rather than greyed out.
        /// </summary>
        public void SetStartCustomizationButtonState(bool isEnabled)
        {
            _startCustomizationButton.gameObject.SetActive(isEnabled);
        }

        public void SetFinishCustomizationButtonState(bool isEnabled)
        {
            _finishCustomizationButton.gameObject.SetActive(isEnabled);
        }

        public void SetConfirmSlotCustomizationButtonState(bool isEnabled)
        {
            _confirmSlotCustomizationButton.gameObject.SetActive(isEnabled);
        }

        public void SetClearSlotButtonState(bool isEnabled)
        {
            _clearSlotCustomizationButton.gameObject.SetActive(isEnabled);
        }

        /// <summary>
        /// The view is activated first and then rebuilt from both lists, and each call rebuilds the
        /// grid again.
        /// </summary>
        public void ShowPlayerStorage(List<AcDeliveryItemDefinition> deliveryItems, List<AcStorageItemDefinition> storageItems)
        {
            _playerStorageView.gameObject.SetActive(true);
            _playerStorageView.BuildGrid(deliveryItems, storageItems);
        }

        public void HidePlayerStorage()
        {
            _playerStorageView.gameObject.SetActive(false);
        }
        /// <summary>
        /// Activating before BuildGrid matters because the shop's ClearGrid finds old items with
        /// GetComponentsInChildren, which skips inactive objects, so an inactive view would leave
        /// old handlers attached.
        /// </summary>
        public void ShowDeliveryShop(List<AcShopItemDefinition> shopItems)
        {
            _deliveryShopView.gameObject.SetActive(true);
            _deliveryShopView.BuildGrid(shopItems);
        }

        public void HideDeliveryShop()
        {
            _deliveryShopView.gameObject.SetActive(false);
        }

        /// <summary>
        /// Calls SetActive through .gameObject, which on a GameObject returns that same object.
        /// </summary>
        public void SetBottomPanelState(bool isActive)
        {
            _bottomPanel.gameObject.SetActive(isActive);
        }

        public void ShowCollectableSelection(List<AcCollectableItemDefinition> items)
        {
            _collectableSelectionView.gameObject.SetActive(true);
            _collectableSelectionView.BuildGrid(items);
        }

        public void HideCollectableSelection()
        {
            _collectableSelectionView.gameObject.SetActive(false);
        }

        /// <summary>
        /// Also shows the shared cancel button but leaves the collectable selection view as it is;
        /// OnTextureSelected or OnTextureSelectionCancelled hide the button again.
        /// </summary>
        public void ShowFamiliarGradeSelection(IDictionary<int, string> collectablegrades)
        {
            _familiarGradeView.gameObject.SetActive(true);
            _cancelCollectableSelectionButton.gameObject.SetActive(true);
            _familiarGradeView.BuildGrid(collectablegrades);
        }

        /// <summary>
        /// Hides only the grade view; the cancel button keeps its current state.
        /// </summary>
        public void HideFamiliarGradeSelection()
        {
            _familiarGradeView.gameObject.SetActive(false);
        }

        public void ShowPlantGradeSelection(IDictionary<int, string> collectablegrades)
        {
            _plantGradeView.gameObject.SetActive(true);
            _cancelCollectableSelectionButton.gameObject.SetActive(true);
            _plantGradeView.BuildGrid(collectablegrades);
        }

        public void HidePlantGradeSelection()
        {
            _plantGradeView.gameObject.SetActive(false);
        }

        /// <summary>
        /// Passes the flag straight to the central view's lock state; OnEnable resets it to false.
        /// </summary>
        public void SetCentralLockState(bool isVisible)
        {
            _acCentralView.SetLockState(isVisible);
        }

        public void ShowTradingPanel(AcShopItemDefinition data)
        {
            _acCentralView.ShowTradingPanel(data);
        }

        public void HideTradingPanel()
        {
            _acCentralView.HideTradingPanel();
        }

        /// <summary>
        /// Selects an item by its ID through the storage view, without going through a click, and
        /// likewise for delivery items below.
        /// </summary>
        public void ForceSelectStorageItem(string itemID)
        {
            _playerStorageView.ForceSelectStorageItem(itemID);
        }

        public void ForceSelectDeliveryItem(string itemID)
        {
            _playerStorageView.ForceSelectDeliveryItem(itemID);
        }

        /// <summary>
        /// Wires everything once, after the first OnEnable, so the OnEnable resets never depend on
        /// these subscriptions.
        /// </summary>
        private void Start()
        {
            // Each lambda reads the event when the click happens, so handlers added to these
            // events after Start still run.
            _startCustomizationButton.onClick.Add(new EventDelegate(()=> { StartCustomizationButtonClicked(); }));
            _finishCustomizationButton.onClick.Add(new EventDelegate(()=> { FinishCustomizationButtonClicked(); }));
            _confirmSlotCustomizationButton.onClick.Add(new EventDelegate(()=> { ConfirmSlotCustomizationButtonClicked(); })); 
            _clearSlotCustomizationButton.onClick.Add(new EventDelegate(()=> { ClearSlotButtonClicked(); })); 
            _deliveryShopButton.onClick.Add(new EventDelegate(()=> { DeliveryShopButtonClicked(); }));
            _playerStorageButton.onClick.Add(new EventDelegate(()=> { PlayerStorageButtonClicked(); }));

            _playerStorageView.PlayerStorageItemSelected += OnPlayerStorageItemClick;
            _playerStorageView.DeliveryItemSelected += OnDeliveryItemSelected;
            _playerStorageView.DeliveryItemTimerFinished += OnDeliveryItemTimerFinished;
            _playerStorageView.DeliveryItemSkipWaitingButtonClicked += OnDeliveryItemSkipWaitingButtonClicked;

            _collectableSelectionView.CollectableSelectionItemClicked += OnCollectableSelectionItemClick;
            // Both grade views report to the same handler, so listeners get one grade-selection
            // event whichever view was shown.
            _familiarGradeView.TextureSelected += OnTextureSelected;
            _plantGradeView.TextureSelected += OnTextureSelected;
            _cancelCollectableSelectionButton.onClick.Add(new EventDelegate(OnTextureSelectionCancelled));
            // The cancel button starts hidden here because OnEnable never touches it; after this
            // only the grade Show methods make it visible.
            _cancelCollectableSelectionButton.gameObject.SetActive(false);
            _deliveryShopView.DeliveryShopItemSelectClicked += OnDeliveryShopItemSelectClicked;
            _acCentralView.BuyButtonClick += OnDeliveryShopItemBuyClicked;
        }

        /// <summary>
        /// Clear empties each button's whole onClick list, including any delegates other code
        /// added, not just the ones added in Start.
        /// </summary>
        private void OnDestroy()
        {
            _startCustomizationButton.onClick.Clear();
            _finishCustomizationButton.onClick.Clear();
            _confirmSlotCustomizationButton.onClick.Clear();
            _clearSlotCustomizationButton.onClick.Clear();
            _deliveryShopButton.onClick.Clear();
            _playerStorageButton.onClick.Clear();
            _playerStorageView.PlayerStorageItemSelected -= OnPlayerStorageItemClick;
            _collectableSelectionView.CollectableSelectionItemClicked -= OnCollectableSelectionItemClick;
        }

        /// <summary>
        /// Returns the screen to its base layout on every enable: all panels and the customization
        /// buttons except Start are hidden, the trading panel is closed and the lock is off. The
        /// start button keeps its last state.
        /// </summary>
        private void OnEnable()
        {
            _finishCustomizationButton.gameObject.SetActive(false);
            _confirmSlotCustomizationButton.gameObject.SetActive(false);
            _playerStorageView.gameObject.SetActive(false);
            _deliveryShopView.gameObject.SetActive(false);
            _bottomPanel.SetActive(false);
            _collectableSelectionView.gameObject.SetActive(false);
            _familiarGradeView.gameObject.SetActive(false);
            _plantGradeView.gameObject.SetActive(false);
            _clearSlotCustomizationButton.gameObject.SetActive(false);
            _acCentralView.HideTradingPanel();
            _acCentralView.SetLockState(false);
        }
        
        /// <summary>
        /// This and the similar forwarders below re-raise child-view events with the same argument,
        /// so outside code subscribes only to this class.
        /// </summary>
        private void OnPlayerStorageItemClick(AcStorageItemDefinition customizationItem)
        {
            PlayerStorageItemClicked(customizationItem);
        }
        
        private void OnCollectableSelectionItemClick(AcCollectableItemDefinition collectableItem)
        {
            CollectableSelectionItemClicked(collectableItem);
        }
        
        /// <summary>
        /// Reports the chosen texture name and hides the cancel button but leaves the grade view
        /// open; HideFamiliarGradeSelection or HidePlantGradeSelection must close it.
        /// </summary>
        private void OnTextureSelected(string textureName)
        {
            CollectableGradeSelectionItemClicked(textureName);
            _cancelCollectableSelectionButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Backs out of grade choice without raising any event: both grade views are hidden,
        /// whichever was open, and the collectable list is shown again without a rebuild, so it
        /// keeps its previous items.
        /// </summary>
        private void OnTextureSelectionCancelled()
        {
            _familiarGradeView.gameObject.SetActive(false);
            _plantGradeView.gameObject.SetActive(false);
            _collectableSelectionView.gameObject.SetActive(true);
            _cancelCollectableSelectionButton.gameObject.SetActive(false);
        }

        private void OnDeliveryShopItemSelectClicked(AcShopItemDefinition data)
        {
            DeliveryShopItemSelectClicked(data);
        }

        private void OnDeliveryShopItemBuyClicked(AcShopItemDefinition data)
        {
            DeliveryShopItemBuyClicked(data);
        }

        private void OnDeliveryItemSelected(AcDeliveryItemDefinition data)
        {
            DeliveryItemSelected(data);
        }

        private void OnDeliveryItemTimerFinished(AcDeliveryItemDefinition data)
        {
            DeliveryItemTimerFinished(data);
        }

        private void OnDeliveryItemSkipWaitingButtonClicked( AcDeliveryItemDefinition acDeliveryItemDefinition )
        {
            DeliveryItemSkipWaitingButtonClicked(acDeliveryItemDefinition);
        }

        /// <summary>
        /// Only AtticCustomization is handled, and it shows or hides the start button; any other ID
        /// does nothing.
        /// </summary>
        public void UpdateControlState(GuiControlID guiControlID,bool state)
        {
            switch (guiControlID)
            {
                case GuiControlID.AtticCustomization:
                    _startCustomizationButton.gameObject.SetActive(state);
                    break;
            }
        }
    }
}
