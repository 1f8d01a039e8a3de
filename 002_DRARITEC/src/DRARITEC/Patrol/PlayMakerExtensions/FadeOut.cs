/*
 * Plays the fade object's TweenAlpha in reverse and finishes the state when it ends. The
 * start-scene variant can first lengthen the tween delay so the logo stays up for the configured
 * time.
 */
using DRARITEC.Patrol.QuestScenarios.Actions;
using HutongGames.PlayMaker;

namespace DRARITEC.Patrol.PlayMakerExtensions
{
    public class FadeOut : FadeBase
    {
        public override void OnEnter()
        {
            Tweener = Fade.Value.GetComponent<TweenAlpha>();
            Tweener.PlayReverse();
            Tweener.AddOnFinished(OnPlayFinished);
        }
    }
    public class FadeOutStartScene : FadeBase
    {
       private int _startFadeCounter = 0;
        [RequiredField]
        public FsmFloat StartLogoDelayTime;

        [RequiredField]
        public FsmFloat TimeStartLoad;

        public override void OnEnter()
        {
            Tweener = Fade.Value.GetComponent<TweenAlpha>();
            // Runs only on this instance's first entry, and only if loading started before the
            // logo delay ran out. For example, a delay of 3 and a start time of 1 give a tween
            // delay of 2.
            if (_startFadeCounter == 0 && TimeStartLoad.Value < StartLogoDelayTime.Value)
            {
                Tweener.delay = StartLogoDelayTime.Value - TimeStartLoad.Value;
            }
            Tweener.PlayReverse();
            Tweener.AddOnFinished(OnPlayFinished);
            _startFadeCounter++;
        }
    }
}
