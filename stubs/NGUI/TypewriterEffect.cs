// Stand-in for NGUI's TypewriterEffect: reveals a label's text a few characters at a time.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
	/// <summary>
	/// The effect whose onFinished list is running; null otherwise.
	/// </summary>
	public static TypewriterEffect current;

	public int charsPerSecond = 20;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	int mOffset = 0;
	float mWait = 0f;
	bool mReset = true;
	bool mActive = false;

	/// <summary>
	/// Starts over at the next frame with the text the label holds then.
	/// </summary>
	public void ResetToBeginning()
	{
		mReset = true;
		mActive = true;
	}

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	void Restart()
	{
		mReset = false;
		if (mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
		}
		mFullText = mLabel != null ? mLabel.text : "";
		mOffset = 0;
		mWait = 0f;
		mActive = true;
		if (mLabel != null)
		{
			mLabel.text = "";
		}
	}

	void Update()
	{
		if (!mActive)
		{
			return;
		}
		if (mReset)
		{
			Restart();
			if (mLabel == null)
			{
				mActive = false;
				return;
			}
		}

		mWait -= Time.deltaTime;
		var rate = Mathf.Max(charsPerSecond, 1);
		var shown = mOffset;
		while (mWait <= 0f && mOffset < mFullText.Length)
		{
			++mOffset;
			mWait += 1f / rate;
		}

		if (mOffset != shown)
		{
			mLabel.text = mFullText.Substring(0, mOffset);
		}
		if (mOffset >= mFullText.Length)
		{
			Done();
		}
	}

	void Done()
	{
		mActive = false;
		var previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
		}
		finally
		{
			current = previous;
		}
	}
}
