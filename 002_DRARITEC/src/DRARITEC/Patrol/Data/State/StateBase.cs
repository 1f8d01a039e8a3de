/*
 * Base for named saved states; the Name given to the constructor is the key StateCollection.Get
 * matches on.
 */
using System;
using System.Runtime.Serialization;

namespace DRARITEC.Patrol.Data.State
{
    [Serializable]
    [DataContract]
    public abstract class StateBase
    {
        [DataMember(IsRequired = true)]
        public string Name;
 
        protected StateBase(string name)
        {
            Name = name;
        }
    }
}
