/*
 * Serializable showcase record: an ID and a map from ware key to an integer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DRARITEC.Patrol.Data.State
{
    [Serializable]
    [DataContract]
    public class ShowcaseState
    {
        [DataMember(IsRequired = true)]
        public string ID;
        
        [DataMember(IsRequired = true)]
        public Dictionary<string, int> Wares;
    }
}
