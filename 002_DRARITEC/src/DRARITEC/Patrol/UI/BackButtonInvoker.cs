using UnityEngine;
using DRARITEC.Patrol.Helpers;
using UnityDI.SceneObjectBinding;
using UnityDI;

namespace DRARITEC.Patrol.UI
{
	/// <summary>
	/// Registers itself with ExitButton while enabled; Escape presses the button only when it is at
	/// the head, so stacked windows close one at a time.
	/// </summary>
	[RequireComponent(typeof(UIButton))]
	public class BackButtonInvoker : SceneObject
	{
		[Dependency]
		public ExitButton ExitButton
		{
			get;
			private set;
		}
		
		private void OnEnable()
		{
			ExitButton.AddBackButton(this);
		}

		private void OnDisable()
		{
			ExitButton.RemoveBackButton(this);
		}

		// The frame Escape last pressed a button in: the button it closes leaves the head to the
		// one below, which must wait for the next press.
		private static int _pressedFrame = -1;

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && ExitButton.IsOnHead(this) && _pressedFrame != Time.frameCount)
			{
				_pressedFrame = Time.frameCount;
				InvokeButton();
			}
		}

		private void InvokeButton()
		{
			// Runs the button's own onClick list, so Escape behaves exactly like a click.
			EventDelegate.Execute(this.GetComponent<UIButton>().onClick);
		}

	}
}
