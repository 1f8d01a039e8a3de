/*
 * Fills the descriptive part of the collectible info panel: the localized name, plus a label and
 * icons for time of day, weather, biome and area. Each part turns a flags value into one of a few
 * fixed display cases. SetCollectableInfoView is the only entry point and calls the four setters
 * in turn. Every setter except SetLocation resets all of its own sprites before setting them, and
 * SetLocation also sets all three of its sprites, so the view can be reused for another
 * collectible.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Nature;
using DRARITEC.Patrol.System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class CollectableInfoView : MonoBehaviour
    {
        [SerializeField] private UILabel _collectableNameLabel;

        [Header("LightCycles")]
        [SerializeField] private UILabel _lightCycleLabel;
        [SerializeField] private UISprite _lightCycleDaySprite;
        [SerializeField] private UISprite _lightCycleNightSprite;
        [SerializeField] private UISprite _lightCycleAnySprite;

        [Header("Weathers")]
        [SerializeField] private UILabel _weatherLabel;
        [SerializeField] private UISprite _weatherClearSprite;
        [SerializeField] private UISprite _weatherRainSprite;
        [SerializeField] private UISprite _weatherAnySprite;

        [Header("Biomes")]
        [SerializeField] private UILabel _biomeLabel;

        [SerializeField] private UISprite _biomeFirstSprite;
        [SerializeField] private UISprite _biomeSecondSprite;

        [Header("Locations")]
        [SerializeField] private UILabel _locationLabel;
        [SerializeField] private UISprite _locationCitySprite;
        [SerializeField] private UISprite _locationParkSprite;
        [SerializeField] private UISprite _locationForestSprite;

        /// <summary>
        /// Sprite names given to the first or second biome sprite slot in SetBiome.
        /// </summary>
        private const string CollectableBiomeGrass = "GUI_NewMap_biome_grs";
        private const string CollectableBiomeUrban = "GUI_NewMap_biome_infra";
        private const string CollectableBiomeNature = "GUI_NewMap_biome_tre";
        private const string CollectableBiomeWater = "GUI_NewMap_biome_wtr";

        public void SetCollectableInfoView(string collectableName, LightCycle lightCycle, Weather weather, Location biome, UnlockID location)
        {
            _collectableNameLabel.text = Localization.Get(collectableName);

            SetLightCycle(lightCycle);
            SetWeather(weather);
            SetBiome(biome);
            SetLocation(location);
        }

        /// <summary>
        /// Day means both Morning and Afternoon are set, and night means both Evening and Night are
        /// set. If exactly one of day or night holds, its label and sprite are used; every other
        /// case gets the "any" label. The "any" sprite needs both day and night, so Morning alone
        /// gives the "any" label with no sprite shown.
        /// </summary>
        private void SetLightCycle(LightCycle lightCycle)
        {
            bool isDay = lightCycle.HasFlag(LightCycle.Morning) && lightCycle.HasFlag(LightCycle.Afternoon);
            bool isNight = lightCycle.HasFlag(LightCycle.Evening) && lightCycle.HasFlag(LightCycle.Night);

            if (isDay && isNight == false)
            {
                _lightCycleLabel.text = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LIGHTCYCLE_DAY");
            }
            else if (isDay == false && isNight != false)
            {
                _lightCycleLabel.text = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LIGHTCYCLE_NIGHT");
            }
            else
            {
                _lightCycleLabel.text = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LIGHTCYCLE_ANY");
            }

            _lightCycleDaySprite.gameObject.SetActive(isDay && isNight == false);
            _lightCycleNightSprite.gameObject.SetActive(isDay == false && isNight != false);
            _lightCycleAnySprite.gameObject.SetActive(isDay != false && isNight != false);
        }

        /// <summary>
        /// Same pattern as the light cycle with the Clear and Rain bits: Clear alone or Rain alone
        /// picks that label and sprite, and both bits give the "any" label and sprite. With neither
        /// bit set, the "any" label shows and no sprite does.
        /// </summary>
        private void SetWeather(Weather weather)
        {
            bool isClear = (weather & Weather.Clear) != 0;
            bool isRain = (weather & Weather.Rain) != 0;

            if (isClear && isRain == false)
            {
                _weatherLabel.text = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_WEATHER_CLEAR");
            }
            else if (isClear == false && isRain != false)
            {
                _weatherLabel.text = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_WEATHER_RAIN");
            }
            else
            {
                _weatherLabel.text = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_WEATHER_ANY");
            }

            _weatherClearSprite.gameObject.SetActive(isClear && isRain == false);
            _weatherRainSprite.gameObject.SetActive(isClear == false && isRain != false);
            _weatherAnySprite.gameObject.SetActive(isClear != false && isRain != false);
        }

        /// <summary>
        /// Nature stands for any of Flower, Stone or Tree, so several of those flags still count as
        /// one biome.
        /// </summary>
        private void SetBiome(Location biome)
        {
            bool isGrass = (biome & Location.OpenField) != 0;
            bool isUrban = (biome & Location.Urban) != 0;
            bool isNature = (biome.HasFlag(Location.Flower)) || (biome.HasFlag(Location.Stone)) || (biome.HasFlag(Location.Tree));
            bool isWater = (biome & Location.Lake) != 0;

            // All biome output is cleared first, so a collectible with no matching flags ends with
            // an empty label and no sprites.
            _biomeLabel.text = string.Empty;
            _biomeFirstSprite.gameObject.SetActive(false);
            _biomeSecondSprite.gameObject.SetActive(false);

            // Counts the sprite slots used. At most two biomes are shown, checked in the fixed
            // order grass, urban, nature, water. Once the count reaches 2, no branch matches, so
            // further biomes are skipped; Urban and Lake give the urban icon first and the water
            // icon second.
            int iterator = 0;
            List<string> labels = new List<string>();

            if (isGrass && iterator == 0) {
                iterator++;
                labels.Add(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_GRASS"));
                _biomeFirstSprite.gameObject.SetActive(true);
                _biomeFirstSprite.SetSprite(CollectableBiomeGrass);
            }
            else if (isGrass && iterator == 1) {
                iterator++;
                labels.Add(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_GRASS"));
                _biomeSecondSprite.gameObject.SetActive(true);
                _biomeSecondSprite.SetSprite(CollectableBiomeGrass);
            }

            if (isUrban && iterator == 0) {
                iterator++;
                labels.Add(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_URBAN"));
                _biomeFirstSprite.gameObject.SetActive(true);
                _biomeFirstSprite.SetSprite(CollectableBiomeUrban);
            }
            else if (isUrban && iterator == 1) {
                iterator++;
                labels.Add(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_URBAN"));
                _biomeSecondSprite.gameObject.SetActive(true);
                _biomeSecondSprite.SetSprite(CollectableBiomeUrban);
            }

            if (isNature && iterator == 0) {
                iterator++;
                labels.Add(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_NATURE"));
                _biomeFirstSprite.gameObject.SetActive(true);
                _biomeFirstSprite.SetSprite(CollectableBiomeNature);
            }
            else if (isNature && iterator == 1) {
                iterator++;
                labels.Add(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_NATURE"));
                _biomeSecondSprite.gameObject.SetActive(true);
                _biomeSecondSprite.SetSprite(CollectableBiomeNature);
            }

            if (isWater && iterator == 0) {
                iterator++;
                labels.Add(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_WATER"));
                _biomeFirstSprite.gameObject.SetActive(true);
                _biomeFirstSprite.SetSprite(CollectableBiomeWater);
            }
            else if (isWater && iterator == 1) {
                iterator++;
                labels.Add(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_BIOME_WATER"));
                _biomeSecondSprite.gameObject.SetActive(true);
                _biomeSecondSprite.SetSprite(CollectableBiomeWater);
            }

            // Joins the labels with ", " and no trailing separator, for example "Urban, Water" in
            // the localized text.
            StringBuilder stringBuilder = new StringBuilder();
            string separator = ", ";
            for (int i = 0; i < labels.Count; i++) {
                stringBuilder.Append(labels[i]);
                if (i != labels.Count - 1) {
                    stringBuilder.Append(separator);
                }
            }

            _biomeLabel.text = stringBuilder.ToString();
        }

        /// <summary>
        /// The label names only the first matching area in the order city, park gate, forest. The
        /// sprites are set separately for each flag, so several area icons can show while the label
        /// names one.
        /// </summary>
        private void SetLocation(UnlockID location)
        {
            if ((location & UnlockID.UL_City) != 0) {
                _locationLabel.text = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LOCATION_CITY");
            }
            else if ((location & UnlockID.UL_City_ParkGate) != 0) {
                _locationLabel.text = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LOCATION_PARK");
            }
            else if ((location & UnlockID.UL_Forest) != 0) {
                _locationLabel.text = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_COLLECTABLE_LOCATION_FOREST");
            }

            _locationCitySprite.gameObject.SetActive((location & UnlockID.UL_City) != 0);
            _locationParkSprite.gameObject.SetActive((location & UnlockID.UL_City_ParkGate) != 0);
            _locationForestSprite.gameObject.SetActive((location & UnlockID.UL_Forest) != 0);
        }
    }
}
