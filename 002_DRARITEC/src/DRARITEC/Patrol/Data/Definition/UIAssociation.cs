/*
 * Maps locations, weather, light cycles, character types and interactive object IDs to image
 * names, all stored in one ScriptableObject asset that is set up in the Unity inspector. Each
 * public getter finds the first array entry whose key equals the requested value and returns its
 * image name, or string.Empty when no entry matches. The three plural getters first split an enum
 * value into single names and then look up each one through a private single-value lookup. A value
 * of 0 gives an empty array, and -1 is treated as "every named member".
 */
namespace DRARITEC.Patrol.Data.Definition
{
    using Interactivity.Character;
    using InteractiveObject;
    using Nature;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using UnityEngine;

    /// <summary>
    /// Pairs one Location value with the image name shown for it.
    /// </summary>
    [Serializable]
    public class UILocationAssociation
    {
        public Location Location;

        [ImageName]
        public string Association;
    }

    /// <summary>
    /// Pairs one Weather value with the image name shown for it.
    /// </summary>
    [Serializable]
    public class UIWeatherAssociation
    {
        public Weather Weather;

        [ImageName]
        public string Association;
    }

    /// <summary>
    /// Pairs one LightCycle value with the image name shown for it.
    /// </summary>
    [Serializable]
    public class UILightCycleAssociation
    {
        public LightCycle LightCycle;

        [ImageName]
        public string Association;
    }

    /// <summary>
    /// Pairs one character type with its icon image name.
    /// </summary>
    [Serializable]
    public class UIGirlsIconAssociation
    {
        public CharacterType CharacterType;

        [ImageName]
        public string Association;
    }

    /// <summary>
    /// Pairs one interactive object ID with its image name; both the NPC getter and the interactive
    /// object getter read these entries.
    /// </summary>
    [Serializable]
    public class UIInteractivObjectAssociation
    {
        public InteractiveObjectID InteractiveObject;

        [ImageName]
        public string Association;
    }

    [CreateAssetMenu(menuName = "DB/UIAssociation")]
    public class UIAssociation : ScriptableObject
    {
        [SerializeField]
        private UILocationAssociation[] Locations;

        [SerializeField]
        private UIWeatherAssociation[] Weathers;

        [SerializeField]
        private UILightCycleAssociation[] LightCycle;

        [SerializeField]
        private UIGirlsIconAssociation[] Characters;

        [SerializeField]
        private UIInteractivObjectAssociation[] UIInteractivObjectAssociations;

        /// <summary>
        /// Returns one image name per location name, in the order the names are produced; a name
        /// with no entry gives string.Empty at its position, so the result never has fewer items
        /// than the split names.
        /// </summary>
        public string[] GetLocationTextureNames(Location locations)
        {
            string[] locationFlagNames = new string[] { };

            // A value that is neither 0 nor -1 is split on commas. A value whose ToString is "X,
            // Y" gives two names, and each is parsed back into a single Location.
            if ((locations != (Location)(-1)) && (locations != 0))
            {
                locationFlagNames = locations.ToString().Split(',');
            }
            else if (locations == (Location)(-1))
            {
                // -1 is taken to mean every member, so every name declared in Location is looked
                // up, including any zero-valued member.
                locationFlagNames = Enum.GetNames(typeof(Location));
            }
            else if (locations == 0)
            {
                // 0 returns the empty array before any lookup.
                return locationFlagNames;
            }

            List<string> textureNames = new List<string>();
            for (int i = 0; i < locationFlagNames.Length; i++)
            {
                textureNames.Add(GetLocationTextureName((Location)Enum.Parse(typeof(Location), locationFlagNames[i])));
            }

            return textureNames.ToArray();
        }

        /// <summary>
        /// Works the same way as GetLocationTextureNames but for Weather: 0 gives an empty array,
        /// -1 gives every declared name, and any other value is split on commas.
        /// </summary>
        public string[] GetWeatherTextureNames(Weather weather)
        {
            string[] weatherFlagNames = new string[] { };

            if ((weather != (Weather)(-1)) && (weather != 0))
            {
                weatherFlagNames = weather.ToString().Split(',');
            }
            else if (weather == (Weather)(-1))
            {
                weatherFlagNames = Enum.GetNames(typeof(Weather));
            }
            else if (weather == 0)
            {
                return weatherFlagNames;
            }

            List<string> textureNames = new List<string>();
            for (int i = 0; i < weatherFlagNames.Length; i++)
            {
                textureNames.Add(GetWeatherTextureName((Weather)Enum.Parse(typeof(Weather), weatherFlagNames[i])));
            }

            return textureNames.ToArray();
        }

        /// <summary>
        /// Works the same way as GetLocationTextureNames but for LightCycle, reading from the
        /// LightCycle association array.
        /// </summary>
        public string[] GetLightCycleTextureNames(LightCycle lightCycle)
        {
            string[] lightCycleFlagNames = new string[] { };

            if ((lightCycle != (LightCycle)(-1)) && (lightCycle != 0))
            {
                lightCycleFlagNames = lightCycle.ToString().Split(',');
            }
            else if (lightCycle == (LightCycle)(-1))
            {
                lightCycleFlagNames = Enum.GetNames(typeof(LightCycle));
            }
            else if (lightCycle == 0)
            {
                return lightCycleFlagNames;
            }

            List<string> textureNames = new List<string>();
            for (int i = 0; i < lightCycleFlagNames.Length; i++)
            {
                textureNames.Add(GetLightCycleTextureName((LightCycle)Enum.Parse(typeof(LightCycle), lightCycleFlagNames[i])));
            }

            return textureNames.ToArray();
        }

        public string GetCharacterIconTextureName(CharacterType characterType)
        {
            var foundChar = Characters.FirstOrDefault(x => x.CharacterType == characterType);

            return foundChar == null ? string.Empty : foundChar.Association;
        }

        /// <summary>
        /// Searches the same array as GetInteractivObjectTextureName, so an NPC ID and an object ID
        /// with the same value give the same image name.
        /// </summary>
        public string GetNpcIconTextureName(InteractiveObjectID npc)
        {
            UIInteractivObjectAssociation uiInteractivObject = UIInteractivObjectAssociations.FirstOrDefault(x => x.InteractiveObject == npc);

            return uiInteractivObject == null ? string.Empty : uiInteractivObject.Association;
        }

        public string GetInteractivObjectTextureName(InteractiveObjectID interactiveObjectId)
        {
            var uiInteractivObject = UIInteractivObjectAssociations.FirstOrDefault(x => x.InteractiveObject == interactiveObjectId);

            return uiInteractivObject == null ? string.Empty : uiInteractivObject.Association;
        }

        private string GetLocationTextureName(Location location)
        {
            var foundLocation = Locations.FirstOrDefault(x => x.Location == location);

            return foundLocation == null ? string.Empty : foundLocation.Association;
        }

        private string GetWeatherTextureName(Weather weather)
        {
            var foundWeather = Weathers.FirstOrDefault(x => x.Weather == weather);

            return foundWeather == null ? string.Empty : foundWeather.Association;
        }

        private string GetLightCycleTextureName(LightCycle lightCycle)
        {
            // Here LightCycle is the serialized array field, not the enum type of the same name.
            var foundCycle = LightCycle.FirstOrDefault(x => x.LightCycle == lightCycle);

            return foundCycle == null ? string.Empty : foundCycle.Association;
        }

    }
}
