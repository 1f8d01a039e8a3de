/*
 * Represents one pending delivery: it shows the item's texture and, every frame, counts
 * SecondsTillDelivery down and refreshes the progress bar, the time-left label and the price to
 * skip the wait. The selection and skip buttons raise their events with the definition and show
 * the selection marker, and SetSelectionMarkerState lets the owner clear it. Update writes the
 * countdown into the definition object itself, so anything holding the same reference sees the
 * remaining time shrink. Initialize must run before the first Update, which reads both the
 * definition and the settings.
 */
namespace DRARITEC.Patrol.UI
{
    using DRARITEC.Patrol.Data.Definition;
    using DRARITEC.Patrol.Helpers;
    using UnityEngine;
    using global::System;

    public class AcDeliveryItemView : MonoBehaviour
    {
        [SerializeField]
        private UISprite _itemTexture;

        [SerializeField]
        private UIButton _selectionButton;

        [SerializeField]
        private UIButton _skipWaitingButton;

        [SerializeField]
        private UIProgressBar _progressBar;

        [SerializeField]
        private UILabel _timeLeftLabel;

        [SerializeField]
        private UILabel _skipPriceLabel;

        [SerializeField]
        private GameObject _selectionMarker;

        private ProjectSettingsDB _projectSettingsDB;

        public event Action<AcDeliveryItemDefinition> DeliveryItemSelected = (x) => { };

        public event Action<AcDeliveryItemDefinition> DeliveryItemSkipWaitingButtonClicked = (x) => { };

        public event Action<AcDeliveryItemDefinition> DeliveryItemTimerFinished = (x) => { };

        /// <summary>
        /// The same instance passed to Initialize; Update decrements its countdown in place.
        /// </summary>
        public AcDeliveryItemDefinition DeliveryItemData { get; private set; }

        public void Initialize(
            AcDeliveryItemDefinition deliveryItemData,
            NGUI.AtlasGenerator.AtlasList atlasList,
            ProjectSettingsDB projectSettingsDB)
        {
            DeliveryItemData = deliveryItemData;

            _projectSettingsDB = projectSettingsDB;

            name = DeliveryItemData.StorageID;

            var uiAtlas = atlasList.GetAtlasByTextureName(DeliveryItemData.TextureName);

            if (uiAtlas != null)
            {
                _itemTexture.atlas = uiAtlas;
            }

            _itemTexture.SetSprite(DeliveryItemData.TextureName);

            // Every item starts unselected until one of its buttons is clicked.
            _selectionMarker.SetActive(false);
        }

        public void SetSelectionMarkerState(bool isVisible)
        {
            _selectionMarker.SetActive(isVisible);
        }

        private void Start()
        {
            _selectionButton.onClick.Add(
                new EventDelegate(
                    () =>
                    {
                        DeliveryItemSelected(DeliveryItemData);
                        // The marker is set after the event, so a handler that clears markers on
                        // all items cannot hide this one.
                        _selectionMarker.SetActive(true);
                    }));

            _skipWaitingButton.onClick.Add(
                new EventDelegate(
                    () =>
                    {
                        DeliveryItemSkipWaitingButtonClicked(DeliveryItemData);
                        // The skip button selects the item as well.
                        _selectionMarker.SetActive(true);
                    }));
        }

        private void OnDestroy()
        {
            _selectionButton.onClick.Clear();
            _skipWaitingButton.onClick.Clear();
        }

        private void Update()
        {
            // Subtracts the frame time, so the countdown follows real frame timing.
            DeliveryItemData.SecondsTillDelivery -= Time.deltaTime;

            // Once the time reaches zero, the event fires and the display stops updating. Nothing
            // here stops the component, so the event fires again on every later frame while it
            // keeps running.
            if (DeliveryItemData.SecondsTillDelivery <= 0f)
            {
                DeliveryItemTimerFinished(DeliveryItemData);

                return;
            }

            // Progress is elapsed time over the total: DeliveryDuration 60 with 45 seconds left
            // gives (60 - 45) / 60 = 0.25.
            _progressBar.value = (_projectSettingsDB.DeliveryDuration - DeliveryItemData.SecondsTillDelivery) / _projectSettingsDB.DeliveryDuration;

            // Rounds down, so 12.7 seconds left shows as 12.
            _timeLeftLabel.text = TimeToStringConverter.SecondsToString(Mathf.FloorToInt(DeliveryItemData.SecondsTillDelivery));

            // The int cast drops the fraction, the same as rounding down for the positive values
            // that get this far.
            _skipPriceLabel.text = _projectSettingsDB.GetHardCountBySeconds((int) DeliveryItemData.SecondsTillDelivery).ToString();
        }
    }
}
