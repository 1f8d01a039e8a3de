/*
 * Base for fade actions: holds the fade object and its TweenAlpha, and finishes the state once the
 * tween completes.
 */
using HutongGames.PlayMaker;

namespace DRARITEC.Patrol.PlayMakerExtensions
{
    public abstract class FadeBase : DependencyStateAction
    {
        [RequiredField]
        public FsmGameObject Fade;

        protected TweenAlpha Tweener;

        protected void OnPlayFinished()
        {
            Finish();
        }
    }
}
