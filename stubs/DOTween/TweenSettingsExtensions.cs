// Stand-in for DOTween (DG.Tweening): the chained settings of a tween.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.Ease = ease;
			return t;
		}

		/// <summary>
		/// loops -1 repeats for ever. A sequence plays once whatever is set here.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.Loops = loops == 0 ? 1 : loops;
			t.LoopType = loopType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.OnCompleteCallback = action;
			return t;
		}
	}
}
