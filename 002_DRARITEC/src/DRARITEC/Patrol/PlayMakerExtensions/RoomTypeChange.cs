/*
 * On entry, stores the configured room type in the shared RuntimePrefs, then finishes at once.
 */
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.System;
using HutongGames.PlayMaker;

namespace DRARITEC.Patrol.PlayMakerExtensions
{
    public class RoomTypeChange : DependencyStateAction
    {
        [RequiredField]
        public RoomType RoomType;

        public override void OnEnter()
        {
            RuntimePrefs.RoomType = RoomType;
            Finish();
        }
    }
}
