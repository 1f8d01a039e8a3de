using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.QuestScenarios.Actions;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
    /// <summary>
    /// The world map screen; its events fan subscriptions out to every matching child button.
    /// </summary>
    public class MapMainView : MonoBehaviour
    {
        [SerializeField] private TeleportUIButton[] _teleportButtons;
        [SerializeField] private UnlockInfoButton[] _unlockInfoButtons;
        [SerializeField] private ActionUIButton _exitButton;
        [SerializeField] private UIPlayerIconSprite[] _playerIcons;
        [SerializeField] private UICollectableIconSprite[] _collectableIcons;
        [SerializeField] private LocationTargetInfo[] _questTargets;
        [SerializeField] private StarIndicator[] _starIndicators;
        [SerializeField] private UIProgressBar _progressBar;
        [SerializeField] private UILabel _starsLabel;
        [SerializeField] private UnlocksInfoView _unlocksInfoView;
        [SerializeField] private GameObject _mapView;
        private AtlasList _atlasList;
        /// <summary>
        /// All three events share this lock, so adds and removes across the button arrays do not
        /// interleave.
        /// </summary>
        private object _locker = new object();

        /// <summary>
        /// One subscription attaches the handler to every teleport button, and removing it detaches
        /// it from all of them.
        /// </summary>
        public event global::System.Action<Teleport, string> OnTeleportButtonClick
        {
            add
            {
                lock (_locker)
                {
                    foreach (TeleportUIButton teleportButton in _teleportButtons)
                    {
                        teleportButton.OnButtonClick += value;
                    }
                }
            }
            remove
            {
                lock (_locker)
                {
                    foreach (TeleportUIButton teleportButton in _teleportButtons)
                    {
                        teleportButton.OnButtonClick -= value;
                    }
                }
            }
        }

    public event global::System.Action OnExitButton
        {
            add
            {
                lock (_locker)
                {
                    _exitButton.OnButtonClick += value;
                }
            }
            remove
            {
                lock (_locker)
                {
                    _exitButton.OnButtonClick -= value;
                }
            }
        }

        public event global::System.Action<UnlockID> OnTeleportButton
        {
            add
            {
                lock (_locker)
                {
                    foreach (UnlockInfoButton unlockInfoButton in _unlockInfoButtons)
                    {
                        unlockInfoButton.OnButtonClick += value;
                    }
                }
            }
            remove
            {
                lock (_locker)
                {
                    foreach (UnlockInfoButton teleportButton in _unlockInfoButtons)
                    {
                        teleportButton.OnButtonClick -= value;
                    }
                }
            }
        }

        public void Initialize(AtlasList atlasList)
        {
            _atlasList = atlasList;
        }

        private void Awake()
        {
            _unlocksInfoView.BackButton.OnButtonClick += ShowMap;
        }

        /// <summary>
        /// Only park and forest teleports are gated on unlocks; buttons for other destinations keep
        /// their current visibility.
        /// </summary>
        public void UpdateTeleportButtonsVisibility(UnlocksModel unlocksModel)
        {
            foreach (TeleportUIButton teleportUIButton in _teleportButtons)
            {
                switch (teleportUIButton._teleportDestination)
                {
                    case Teleport.TELEPORT_PARK:
                        teleportUIButton.gameObject.SetActive(unlocksModel.GetUnlockState(UnlockID.UL_City_ParkGate) == UnlockState.Complete);
                        break;
                    case Teleport.TELEPORT_FOREST:
                        teleportUIButton.gameObject.SetActive(unlocksModel.GetUnlockState(UnlockID.UL_Forest) == UnlockState.Complete);
                        break;
                }
            }
        }

        public void UpdateView(Teleport currentLocation, CharacterType currentCharacterType, Teleport currentQuestLocation, string characterSprite, string npcSprite, int totalStars, Dictionary<UnlockID, int> currentStars, Teleport currentCollectableLocation, string collectableSprite)
        {
            foreach (UIPlayerIconSprite playerIcon in _playerIcons)
            {
                playerIcon.gameObject.SetActive(playerIcon.LocationAssociation == currentLocation);
                playerIcon._playerSprite.spriteName = characterSprite;
            }

            foreach (UICollectableIconSprite collectableIcon in _collectableIcons)
            {
                collectableIcon.gameObject.SetActive(collectableIcon.LocationAssociation == currentCollectableLocation);
                // A sprite with no atlas found leaves the icon's previous atlas and sprite in
                // place.
                var collectableAtlas = _atlasList.GetAtlasByTextureName(collectableSprite);
                if (collectableAtlas != null)
                {
                    collectableIcon.CollectableSprite.atlas = collectableAtlas;
                    collectableIcon.CollectableSprite.SetSprite(collectableSprite);
                }
            }

            foreach (LocationTargetInfo questTarget in _questTargets)
            {
                questTarget.gameObject.SetActive(questTarget.Location == currentQuestLocation);
                if (questTarget.Location == currentQuestLocation)
                {
                    questTarget.InteractiveObjectIcon.spriteName = npcSprite;
                }
            }

            foreach (StarIndicator starIndicator in _starIndicators)
            {
                // Indicators with no entry in currentStars keep their previous text.
                if (currentStars.ContainsKey(starIndicator.UnlockId))
                {
                    starIndicator.SetView(currentStars[starIndicator.UnlockId].ToString());
                }
            }

            _starsLabel.text = currentStars.Values.Sum(x => x) + "/" + totalStars;
            // The sum is cast to float before dividing, for example 7 of 20 gives 0.35; totalStars
            // of zero gives a non-finite value.
            _progressBar.value = (float)currentStars.Values.Sum(x => x) / totalStars;
        }

        public void ShowLocationInfo(string locationName, UnlockInfo[] unlockInfos, AtlasList atlasList)
        {
            _mapView.SetActive(false);
            _unlocksInfoView.gameObject.SetActive(true);
            _unlocksInfoView.SetView(locationName, unlockInfos, atlasList);
        }

        /// <summary>
        /// Each call resets to the map view and closes any open location info.
        /// </summary>
        public void SetActive(bool val)
        {
            gameObject.SetActive(val);
            _unlocksInfoView.gameObject.SetActive(false);
            ShowMap();
        }

        private void ShowMap()
        {
            _mapView.SetActive(true);
        }

        private void OnDestroy()
        {
            _unlocksInfoView.BackButton.OnButtonClick -= ShowMap;
        }
    }
}
