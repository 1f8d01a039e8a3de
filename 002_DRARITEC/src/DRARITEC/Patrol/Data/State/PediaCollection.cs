/*
 * Keeps the player's caught collectibles as a serialized list of CollectibleState, one entry per
 * distinct name and star pair. Add skips pairs already present, so the same name caught at another
 * star count becomes a second entry, and GetStarsByName gathers those counts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRARITEC.Patrol.Helpers;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.Patrol.Data.State
{
    #region CollectionState

    [DataContract]
    [JsonObject]
    public class PediaCollection
    {
        [DataMember(IsRequired = true)]
        [JsonProperty]
        protected List<CollectibleState> _list;

        public PediaCollection()
        {
            _list = new List<CollectibleState>();
        }

        /// <summary>
        /// Adds a caught element to the collection unless one with the same name and stars is already there
        /// </summary>
        /// <param name="name">Caught item</param>
        /// <param name="stars">Add star</param>
        public void Add(string name, int stars)
        {
            // Deduplicates on name and stars together, not on name alone.
            if (!Contains(name, stars))
            {
                var newElement = new CollectibleState(name);
                newElement.InitRangeElement(stars);
                _list.Add(newElement);
            }
        }

        /// <summary>
        /// Returns every star count stored under the name, highest first; for entries with 1 and 3
        /// stars it returns [3, 1], and an empty list if the name is absent.
        /// </summary>
        public List<int> GetStarsByName(string name)
        {
            return _list
                .Where(x => x.Name == name)
                .OrderByDescending(x => x.Stars)
                .Select(y => y.Stars)
                .ToList();
        }
        
        public bool Contains(string name, int stars)
        {
            return _list.Where(x => x.Name == name && x.Stars == stars).Count() > 0;
        }

        public bool Contains(string name)
        {
            return _list.Any(x => x.Name == name);
        }
    }

    #endregion
}
