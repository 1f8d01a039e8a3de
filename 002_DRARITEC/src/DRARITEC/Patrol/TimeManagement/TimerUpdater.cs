/*
 * Scene object whose per-frame Update drives IRuntimeTimer and adds the frame's scaled time, in
 * seconds, to the saved tutorial stage counter.
 */
using DRARITEC.Patrol.Data.State;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.TimeManagement
{
    public class TimerUpdater : SceneObject
    {
        [Dependency]
        public IRuntimeTimer RunTimeTimer { get; set; }
        
        [Dependency]
        public ISaveController SaveController { get; private set; }

        public void Update()
        {
            RunTimeTimer.Update(); 
            SaveController.GameState.TutorialStageTimeCounter += Time.deltaTime;
        }
    }
}
