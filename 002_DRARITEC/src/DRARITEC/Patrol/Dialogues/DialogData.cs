/*
 * Serializable line of dialogue: the speaking interactive object, the text, and flags for a self
 * message and a phone message, matching DialogueMediator.ShowMessage's parameters.
 */
using System;
using System.Runtime.Serialization;
using DRARITEC.Patrol.InteractiveObject;

namespace DRARITEC.Patrol.Dialogues
{
    [Serializable]
    [DataContract]
    public class DialogData
    {
        [DataMember(IsRequired = true)]
        public InteractiveObjectID Id;
        
        [DataMember(IsRequired = true)]
        public string Text;
        
        [DataMember(IsRequired = true)]
        public bool IsSelfMessage;
        
        [DataMember(IsRequired = true)]
        public bool IsPhoneMessage;
    }
}
