/*
 * Holds game-wide tuning values in one Unity asset created through the DB/ProjectSettings menu.
 * The values cover collectable spawning, trade and currency, weather and day-part hours, tap
 * distance, GUI, 3D ware scaling and starting currency. Every value is a private serialized field
 * set in the inspector and read through a matching get-only property, so outside code can read but
 * not reassign them. Array properties return the serialized arrays themselves, so writing into
 * their elements changes the asset's data. GetHardCountBySeconds is the only logic: it turns a
 * duration into a hard-currency count from a price curve fixed inside the method.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition {
    [CreateAssetMenu(menuName = "DB/ProjectSettings")]
    public class ProjectSettingsDB : ScriptableObject {
        #region Properties
        /// <summary>
        /// Range only limits the inspector slider to 0..1; the getter returns the stored value
        /// unchecked.
        /// </summary>
        [SerializeField, Header("Collectables Settings"), Range(0, 1)]
        private float _activeSpawnPoints;

        [SerializeField] private float _collectableInteractiveAngle;
        [SerializeField] private float _collectableInteractiveDistance;
        [SerializeField] private float _collectableAppearanceDistance;
        [SerializeField] private int _collectableRespawnDelayMin;
        [SerializeField] private int _collectableRespawnDelayMax;
        [SerializeField] private int _collectableLifetimeMin;
        [SerializeField] private int _collectableLifetimeMax;
        [SerializeField] private int _collectableSpawnPointBlockDuration;
        [SerializeField] private int _questRequirementSpawnChanceMod;
        [SerializeField, Range(0f, 1f)] private float _rarePlantSpawnChance;

        [SerializeField, Header("Trade Settings")]
        private float _sellingMod;
        [SerializeField] private float[] _starsPriceMod;
        [SerializeField] private string[] _instantConsumableWares;
        [SerializeField] private CurrencyTypeTextureDefinition[] _currencyTypeTextureDefinitions;
        [SerializeField] private CurrencyExchangeRateDefinition[] _currencyExchangeRateDefinition;
        /// <summary>
        /// A whole hour of the day in UTC, which the inspector keeps within 0..23.
        /// </summary>
        [SerializeField, Range(0, 23)] private int _slotsRefreshHourUTC;
        [SerializeField] private float _hardShopMod, _deliveryShopMod;
        [SerializeField] private int _deliveryDuration;

        [SerializeField, Header("Nature Settings")]
        private int _weatherIntervalMin;
        [SerializeField] private int _weatherIntervalMax;
        [SerializeField, Range(0, 100)] private int _rainPercentage;
        [SerializeField] private int _morningHour;
        [SerializeField] private int _afternoonHour;
        [SerializeField] private int _eveningHour;
        [SerializeField] private int _nightHour;

        [SerializeField, Header("Interactivity Settings")]
        private float _npcTapProcessorActivationDistance;

        [SerializeField, Header("GUI Settings")]
        private int _showLowChargesAmount;

        [SerializeField, Header("3D UI Settings"),] private float _frameWareScaleMod;
        [SerializeField] private float _vaseWareScaleMod;

        [SerializeField, Header("Player Start Settings")]
        private int _startSoftCurrencyAmount;
        [SerializeField] private int _startHardCurrencyAmount;


        #region Settings

        public float RarePlantSpawnChance { get { return _rarePlantSpawnChance; } }
        public float CollectableInteractiveAngle { get { return _collectableInteractiveAngle; } }
        public float CollectableInteractiveDistance { get { return _collectableInteractiveDistance; } }
        public float CollectableAppearanceDistance { get { return _collectableAppearanceDistance; } }
        public int CollectableRespawnDelayMin { get { return _collectableRespawnDelayMin; } }
        public int CollectableRespawnDelayMax { get { return _collectableRespawnDelayMax; } }
        public int CollectableLifetimeMin { get { return _collectableLifetimeMin; } }
        public int CollectableLifetimeMax { get { return _collectableLifetimeMax; } }
        public int CollectableSpawnPointBlockDuration { get { return _collectableSpawnPointBlockDuration; } }
        public int QuestRequirementSpawnChanceMod { get { return _questRequirementSpawnChanceMod; } }


        public float ActiveSpawnPoints { get { return _activeSpawnPoints; } }

        public float SellingMod { get { return _sellingMod; } }
        public float[] StarsPriceMod { get { return _starsPriceMod; } }
        public string[] InstantConsumableWares { get { return _instantConsumableWares; } }
        public CurrencyTypeTextureDefinition[] CurrencyTypeTextureDefinitions { get { return _currencyTypeTextureDefinitions; } }
        public CurrencyExchangeRateDefinition[] CurrencyExchangeRateDefinition { get { return _currencyExchangeRateDefinition; } }
        public int SlotsRefreshHourUtc { get { return _slotsRefreshHourUTC; } }
        public float HardShopMod { get { return _hardShopMod; } }
        public float DeliveryShopMod { get { return _deliveryShopMod; } }
        /// <summary>
        /// The int field is widened to float on return.
        /// </summary>
        public float DeliveryDuration { get { return _deliveryDuration; } }

        public int WeatherIntervalMin { get { return _weatherIntervalMin; } }
        public int WeatherIntervalMax { get { return _weatherIntervalMax; } }
        public int RainPercentage { get { return _rainPercentage; } }

        public int MorningHour { get { return _morningHour; } }
        public int AfternoonHour { get { return _afternoonHour; } }
        public int EveningHour { get { return _eveningHour; } }
        public int NightHour { get { return _nightHour; } }

        public float NpcTapProcessorActivationDistance { get { return _npcTapProcessorActivationDistance; } }
        public int StartSoftCurrencyAmount { get { return _startSoftCurrencyAmount; } }
        public int StartHardCurrencyAmount { get { return _startHardCurrencyAmount; } }

        public int ShowLowChargesAmount { get { return _showLowChargesAmount; } }

        public float FrameWareScaleMod { get { return _frameWareScaleMod; } }
        public float VaseWareScaleMod { get { return _vaseWareScaleMod; } }
        #endregion
        #endregion

        /// <summary>
        /// Prices a duration in hard currency by piecewise linear interpolation between breakpoints
        /// and rounds to the nearest int. Zero or negative durations cost 0, and anything up to 60
        /// seconds costs 1. Example: 1800 seconds falls in the 60..3600 segment, InverseLerp gives
        /// 1740/3540 ≈ 0.49, and Lerp(1, 20, 0.49) ≈ 10.3 rounds to 10.
        /// </summary>
        public int GetHardCountBySeconds(int seconds) {
            if (seconds <= 0) {
                return 0;
            }

            // These are parallel arrays: prices[i] is the cost at exactly interval[i] seconds.
            var interval = new[] {0, 60, 3600, 86400, 604800};
            var prices = new[] {1, 1, 20, 260, 1000};
            var count = 1;

            // The loop starts at 1 so that each segment runs from interval[count-1] to
            // interval[count]. The first breakpoint at or above seconds selects the segment.
            for (; count < interval.Length; count++) {
                if (seconds <= interval[count]) {
                    return Mathf.RoundToInt(Mathf.Lerp(prices[count-1], prices[count], Mathf.InverseLerp(interval[count-1], interval[count], seconds)));
                }
            }

            // Past the last breakpoint, the final segment is extended unclamped. Example: 1123200
            // seconds gives dif 1036800 over 518400, so t = 2, and LerpUnclamped(260, 1000, 2) =
            // 1740.
            var dif = seconds - interval[interval.Length - 2];
            var difInter = interval[interval.Length - 1] - interval[interval.Length - 2];
            var t = (double)dif / difInter;
            var pouet = Mathf.RoundToInt(Mathf.LerpUnclamped(prices[prices.Length - 2], prices[prices.Length - 1], (float)t));
            return pouet;
        }
    }

}
