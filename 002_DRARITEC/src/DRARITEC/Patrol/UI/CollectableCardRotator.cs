/*
 * Rotates a stack of overlapping NGUI panels using left and right arrow buttons. Start records
 * each panel's starting position and depth. SetActiveCards restores those values and sets how many
 * panels take part. Each arrow click then runs a DOTween slide-out and slide-back on one end card,
 * changing its depth halfway and re-sorting the active list so index 0 holds the highest depth.
 */
namespace DRARITEC.Patrol.UI
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using DG.Tweening;
    using UnityEngine;

    public class CollectableCardRotator : MonoBehaviour
    {
        [SerializeField]
        private UIButton _leftArrowButton;
        [SerializeField]
        private UIButton _rightArrowButton;
        [SerializeField]
        private UIPanel[] _cards;

        private const float Duration = 0.5f;
        private readonly List<CollectableCardTransformData> _defaultTransform = new List<CollectableCardTransformData>();
        private UIPanel[] _activeCards;
        /// <summary>
        /// Set while a rotation tween runs, so MoveCard ignores clicks that arrive before the
        /// sequence finishes.
        /// </summary>
        private bool _inProgress;
        /// <summary>
        /// Index of the last active card, which after sorting is the one with the lowest depth.
        /// </summary>
        private int _lastElement;

        public void SetActiveCards(List<int> activeIndexes)
        {
            // Relies on Start having filled _defaultTransform; if called before Start, the reset
            // restores nothing.
            ResetCardTransform();

            _lastElement = activeIndexes.Count() - 1;
            _activeCards = new UIPanel[activeIndexes.Count];
            for (var i = 0; i < activeIndexes.Count; i++)
            {
                _activeCards[i] = _cards[i];
            }

            // With a single card there is nothing to rotate, so both arrows are hidden.
            _leftArrowButton.gameObject.SetActive(activeIndexes.Count > 1);
            _rightArrowButton.gameObject.SetActive(activeIndexes.Count > 1);
        }

        private void Start()
        {
            foreach (var card in _cards)
            {
                _defaultTransform.Add(new CollectableCardTransformData() { Position = card.transform.position, Depth = card.depth });
            }

            _leftArrowButton.onClick.Add(new EventDelegate(MoveLeft));
            _rightArrowButton.onClick.Add(new EventDelegate(MoveRight));
        }

        private void OnDestroy()
        {
            _leftArrowButton.onClick.Clear();
            _rightArrowButton.onClick.Clear();
        }

        private void MoveRight()
        {
            // Sends the front card to the back: depths A3, B2, C1 become A1, B3, C2, so B is now
            // in front.
            MoveCard(_activeCards[0], _activeCards[_lastElement], 1);
        }

        private void MoveLeft()
        {
            // Brings the back card to the front: depths A3, B2, C1 become A2, B1, C3, so C is now
            // in front.
            MoveCard(_activeCards[_lastElement], _activeCards[0], -1);
        }

        private void ResetCardTransform()
        {
            for (var i = 0; i < _defaultTransform.Count; i++)
            {
                _cards[i].transform.position = _defaultTransform[i].Position;
                _cards[i].depth = _defaultTransform[i].Depth;
            }
        }

        private void MoveCard(UIPanel cardFrom, UIPanel cardTo, int direction)
        {
            if (!_inProgress)
            {
                _inProgress = true;
                // Both targets are computed now from the current front card, before any
                // reordering, so the card slides 1 unit to its right and back again over 0.5 s in
                // total.
                Sequence s = DOTween.Sequence();
                s.Append(cardFrom.transform.DOMove(new Vector2(_activeCards[0].transform.position.x + 1, _activeCards[0].transform.position.y), 0.25f));
                s.AppendCallback(() =>
                {
                    // The depth changes at the midpoint, while the card is shifted aside.
                    ChangeCardDepth(cardFrom, cardTo, direction);
                });
                s.Append(cardFrom.transform.DOMove(new Vector2(_activeCards[0].transform.position.x, _activeCards[0].transform.position.y), 0.25f));
                s.AppendCallback(() => { _inProgress = false; });
            }
        }

        private void ChangeCardDepth(UIPanel cardFrom, UIPanel cardTo, int direction)
        {
            cardFrom.depth = cardTo.depth;
            foreach (var card in _activeCards.Where(x => x != cardFrom))
            {
                card.depth += direction;
            }

            // Sorting keeps index 0 as the highest depth and _lastElement as the lowest, which
            // MoveRight and MoveLeft rely on.
            _activeCards = _activeCards.OrderByDescending(x => x.depth).ToArray();
        }
    }
}
