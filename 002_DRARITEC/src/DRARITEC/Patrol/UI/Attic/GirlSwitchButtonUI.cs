/*
 * Girl selection button whose click hands its CharacterType to listeners.
 */
using DRARITEC.Patrol.Interactivity.Character;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Attic
{
    public class GirlSwitchButtonUI : GenericActionUIButton<CharacterType>
    {
    }
}
