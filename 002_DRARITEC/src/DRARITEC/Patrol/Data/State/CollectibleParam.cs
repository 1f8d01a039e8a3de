/*
 * Serializable record of one collection goal inside a quest: the item's name and texture, how many
 * have been collected and how many are needed.
 */
using System;
using System.Runtime.Serialization;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.Data.Definition;

namespace DRARITEC.Patrol.Data.State
{
    [Serializable]
    [DataContract]
    public class CollectibleParam
    {
        [DataMember(IsRequired = true)]
        public string CollectItemName;
        
        [DataMember(IsRequired = true)]
        [ImageName]
        public string CollectItemTexture;
        
        [DataMember(IsRequired = true)]
        public int Collected;
        
        [DataMember(IsRequired = true)]
        public int NeedToCollect;
    }
}
