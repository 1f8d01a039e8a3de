// Stand-in for NGUI's UIButtonColor: the state a pressable UI element is in.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Pressed,
		Disabled,
	}

	protected State mState = State.Normal;

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	public virtual void SetState(State state, bool instant)
	{
		mState = state;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (mState == State.Disabled)
		{
			return;
		}
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}
