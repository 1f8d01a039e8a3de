/*
 * Fills a card's info icons for light cycle, location and weather. Texture names come from
 * UIAssociation, and each icon slot is set in order. Slots with a name get that sprite, and slots
 * beyond the names are hidden. InitCardDescription calls Awake itself, so base.Awake has run
 * before UIAssociation is read, even when called before Unity's own Awake.
 */
using NGUI.AtlasGenerator;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI.FamiliarPedia
{
    public class CardInformation : SceneObject
    {
        [SerializeField]
        protected UISprite[] _lightCycle;

        [SerializeField]
        protected UISprite[] _weather;

        [SerializeField]
        protected UISprite[] _location;

        [Dependency]
        public DRARITEC.Patrol.Data.Definition.UIAssociation UIAssociation { get; private set; }

        /// <summary>
        /// Guards base.Awake so it runs once, whether Unity or InitCardDescription calls first.
        /// </summary>
        private bool _awaked = false;

        public override void Awake()
        {
			if (!_awaked)
			{
				base.Awake();
			}

			_awaked = true;
		}

        public void InitCardDescription(DRARITEC.Patrol.Data.Definition.Location location,
            DRARITEC.Patrol.Nature.Weather weather,
            DRARITEC.Patrol.Nature.LightCycle lightCycle)
        {
			Awake();

            var lightCycleNames = UIAssociation.GetLightCycleTextureNames(lightCycle);
            // Each slot is enabled, then given a sprite or hidden. With 3 slots and 2 names, slots
            // 0 and 1 show and slot 2 is hidden. Names beyond the slot count are ignored.
            for (int indexLightCycle = 0; indexLightCycle < _lightCycle.Length; indexLightCycle++)
            {
                _lightCycle[indexLightCycle].gameObject.SetActive(true);
                if (indexLightCycle < lightCycleNames.Length)
                {
                    _lightCycle[indexLightCycle].SetSprite(lightCycleNames[indexLightCycle]);
                }
                else
                {
                    _lightCycle[indexLightCycle].gameObject.SetActive(false);
                }
            }

            // Location icons follow the same slot rule.
            var locationNames = UIAssociation.GetLocationTextureNames(location);
            for (int indexLocation = 0; indexLocation < _location.Length; indexLocation++)
            {
                _location[indexLocation].gameObject.SetActive(true);
                if (indexLocation < locationNames.Length)
                {
                    _location[indexLocation].SetSprite(locationNames[indexLocation]);
                }
                else
                {
                    _location[indexLocation].gameObject.SetActive(false);
                }
            }

            // Weather icons follow the same slot rule.
            var weatherNames = UIAssociation.GetWeatherTextureNames(weather);
            for (int indexWeather = 0; indexWeather < _weather.Length; indexWeather++)
            {
                _weather[indexWeather].gameObject.SetActive(true);
                if (indexWeather < weatherNames.Length)
                {
                    _weather[indexWeather].SetSprite(weatherNames[indexWeather]);
                }
                else
                {
                    _weather[indexWeather].gameObject.SetActive(false);
                }
            }
        }
    }
}
