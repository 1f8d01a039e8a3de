/*
 * Serializable unlock record: which unlock it is, its current unlock state and when it completed;
 * UsedImplicitly marks two properties as used without direct references.
 */
using System;
using System.Runtime.Serialization;
using DRARITEC.Patrol.Data.Definition;
using JetBrains.Annotations;

namespace DRARITEC.Patrol.Data.State
{
    [Serializable]
    [DataContract]
    public class UnlocksState
    {
        [DataMember(IsRequired = true)]
        [UsedImplicitly]
        public UnlockID ID { get; set; }
        
        [DataMember(IsRequired = true)]
        [UsedImplicitly]
        public UnlockState UnlockState { get; set; }
        
        [DataMember(IsRequired = true)]
        public DateTime CompleteDateTime { get; set; }
    }
}
