/*
 * DOTween animation for a card: it scales the card up from 0.1 to 1.6, pauses, then starts a path
 * move, a spin and a shrink together. The path tween's completion raises CardAnimationComplete.
 * ResetAnimation completes the sequence and each stored tweener, then clears the list.
 */
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;

namespace DRARITEC.Patrol.UI.MiniGames
{
	public class CardAnimation : MonoBehaviour
	{
		[SerializeField]
		private float _increaseTime = 1;

		[SerializeField]
		private float _movingTime = 1;

		[SerializeField]
		private Transform[] path;

		[SerializeField]
		private float _rotationTime = 1;

		[SerializeField]
		private float _decreaseTime = 1;

		[SerializeField]
		private float _delayTime = 0.5f;

		private Sequence _sequence;

		private readonly List<Tweener> _tweeners = new List<Tweener>();

		/// <summary>
		/// Raised when the path tween finishes, not when the spin or shrink ends.
		/// </summary>
		public global::System.Action CardAnimationComplete;

		public void GoToPedia()
		{
			transform.localScale = new Vector2(0.1f, 0.1f);
			_sequence = DOTween.Sequence();
			_sequence.Append(transform.DOScale(1.6f, _increaseTime))
				.AppendInterval(_delayTime)
				.OnComplete(() =>
				{
					MoveToWaypoint();
					Rotate();
					DecreaseElement();
				});
		}

		private void DecreaseElement()
		{
			_tweeners.Add(transform.DOScale(0, _decreaseTime));
		}

		private void Rotate()
		{
			_tweeners.Add(
				transform.DORotate(new Vector3(0, 0, 360 * 3 + 280), _rotationTime, RotateMode.FastBeyond360)
					.OnComplete(() => { transform.eulerAngles = Vector3.zero; }));
		}

		private void MoveToWaypoint()
		{
			_tweeners.Add(transform
				.DOPath(path.Select(x => x.position)
					.ToArray(), _movingTime, PathType.CatmullRom)
				.SetEase(Ease.Linear)
				.OnComplete(() => { CardAnimationComplete(); }));
		}

		public void ResetAnimation()
		{
			if (_sequence != null) _sequence.Complete();
			for (var i = 0; i < _tweeners.Count; i++)
				_tweeners[i].Complete();
			_tweeners.Clear();
		}
	}
}
