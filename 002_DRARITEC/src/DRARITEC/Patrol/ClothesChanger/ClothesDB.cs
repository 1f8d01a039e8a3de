/*
 * Asset listing outfits by name, with character, texture link, cost and default flag. Lookup
 * returns the first name match.
 */
using System.Linq;
using DRARITEC.Patrol.Data.RuntimeCache;
using DRARITEC.Patrol.Interactivity.Character;
using UnityEngine;

namespace DRARITEC.Patrol.ClothesChanger
{
    [CreateAssetMenu(menuName = "DB/ClothesDB")]
    public class ClothesDB : ScriptableObject
    {
        public ClothesData[] ClothesDatas;

        /// <summary>
        /// Logs an error and returns null when no entry matches.
        /// </summary>
        public ClothesData GetClotehsData(string name)
        {
            var data = ClothesDatas.FirstOrDefault(x => x.Name == name);

            if (data != null)
            {
                return data;
            }

            Debug.LogError(name + " is not exists");
            return null;
        }
    }

    [global::System.Serializable]
    public class ClothesData
    {
        public string Name;
        public CharacterType Character;
        public TextureCacheLink TextureCacheLink;
        public bool DefaultClothes;
        public int Cost;
    }
}
