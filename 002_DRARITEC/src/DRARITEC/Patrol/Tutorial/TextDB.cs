/*
 * Asset holding tutorial message texts keyed by TutorialMessage. GetMessageData returns the first
 * entry of the requested type, or a new empty definition when none matches, so callers get a
 * non-null result whose MessageText is null.
 */
using System;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Patrol.Tutorial
{
    [CreateAssetMenu(menuName = "DB/TextDB")]
    public class TextDB : ScriptableObject
    {
        [SerializeField]
        private TutorialMessageDefinition[] _tutorialMessages;
        public TutorialMessageDefinition[] AllTutorialMessages {  get { return _tutorialMessages; }    }

        public TutorialMessageDefinition GetMessageData(TutorialMessage messageType)
        {
            var messageDifinition = _tutorialMessages.FirstOrDefault(x => x.MessageType == messageType);

            if (messageDifinition == null)
            {
                return new TutorialMessageDefinition();
            }

            return messageDifinition;
        }
    }

    [Serializable]
    public class TutorialMessageDefinition
    {
        public TutorialMessage MessageType;
        public string MessageText;
    }
}
