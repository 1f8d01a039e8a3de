/*
 * Pops an icon to 0.8 scale with a bounce when enabled, and on disable stops tweens and resets to
 * 0.1 so the next pop starts small.
 */
using DG.Tweening;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Collectables
{
    public class CollectIconBehaviour : MonoBehaviour
    {
        private void OnEnable()
        {
            transform.DOScale(0.8f, 0.25f).SetEase(Ease.InOutBounce);
        }

        private void OnDisable()
        {
            transform.DOKill();
            transform.localScale = new Vector3(0.1f,0.1f,0.1f);
        }
    }
}
