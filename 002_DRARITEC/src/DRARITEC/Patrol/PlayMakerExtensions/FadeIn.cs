/*
 * Activates the fade object, plays its TweenAlpha forward and finishes the state through the base
 * callback when the tween ends.
 */
using HutongGames.PlayMaker;

namespace DRARITEC.Patrol.PlayMakerExtensions
{
    public class FadeIn : FadeBase
    {
        public override void OnEnter()
        {
            Fade.Value.SetActive(true);

            Tweener = Fade.Value.GetComponent<TweenAlpha>();
            Tweener.PlayForward();
            Tweener.AddOnFinished(OnPlayFinished);
        }
    }
}
