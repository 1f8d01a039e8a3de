// Stand-in for NGUI's TweenPosition: moves an object between two positions.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	/// <summary>
	/// Positions are world positions rather than positions under the parent.
	/// </summary>
	public bool worldSpace = false;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set
		{
			if (worldSpace)
			{
				transform.position = value;
			}
			else
			{
				transform.localPosition = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}
}
