/*
 * Holds the data for one encyclopedia card group: Stars lists the collected star ranks, and
 * RangePicturesName holds one picture name per rank.
 */
namespace DRARITEC.Patrol.UI
{
    using global::System.Collections.Generic;
    using Data.Definition;
    using DRARITEC.Patrol.Nature;
    using UnityEngine;

    public class PediaCollected
    {
        public CollectibleGroup.CollectibleGroupType CollectibleGroupType;

        public string GroupName;

        public string Name;
        
        public string[] RangePicturesName;

        public List<int> Stars;

        public Location Location;

        public LightCycle LightCycle;

        public Weather Weather;
    }
}
