// Stand-in for UniRx: AddTo, which ties a subscription to the life of a game object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class DisposableExtensions
	{
		// Disposed when the component's game object is destroyed (at once if it already is).
		public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
		{
			if (component == null)
			{
				disposable.Dispose();
				return disposable;
			}
			var trigger = component.gameObject.GetComponent<DisposeOnDestroy>();
			if (trigger == null)
			{
				trigger = component.gameObject.AddComponent<DisposeOnDestroy>();
			}
			trigger.Add(disposable);
			return disposable;
		}
	}

	internal sealed class DisposeOnDestroy : MonoBehaviour
	{
		[NonSerialized]
		List<IDisposable> disposables;

		public void Add(IDisposable disposable)
		{
			if (disposables == null)
			{
				disposables = new List<IDisposable>();
			}
			disposables.Add(disposable);
		}

		void OnDestroy()
		{
			if (disposables == null)
			{
				return;
			}
			var all = disposables.ToArray();
			disposables.Clear();
			foreach (var disposable in all)
			{
				disposable.Dispose();
			}
		}
	}
}
