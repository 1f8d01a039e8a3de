/*
 * Bobs the arrow up and down for as long as it is active.
 */
using UnityEngine;
using DG.Tweening;

namespace DRARITEC.Patrol.Collectables
{
    public class InteractiveArrowBehaviour : MonoBehaviour
    {
        Vector3 _defaultLocalPosition;
        
        void Awake()
        {
            _defaultLocalPosition = transform.localPosition;
        }

        void OnEnable()
        {
            // Moves 0.25 units down over 0.5 s and back, repeating without end.
            transform
                .DOLocalMoveY(transform.localPosition.y - 0.25f, 0.5f)
                .SetEase(Ease.InOutCubic)
                .SetLoops(-1, LoopType.Yoyo);

        }

        void OnDisable()
        {
            // Killing the tween and restoring the start position keeps each new enable bobbing
            // from the same spot, not from wherever the last loop stopped.
            transform.DOKill();
            transform.localPosition = _defaultLocalPosition;
        }
    }
}
