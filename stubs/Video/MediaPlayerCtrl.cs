// Stand-in for the Easy Movie Texture video player (MediaPlayerCtrl): a loaded video plays a second of game time, then ends.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_ERROR
	{
		// Empty: the stand-in never reports an error.
	}

	public enum MEDIAPLAYER_STATE
	{
		NOT_READY,
		READY,
		PLAYING,
		END
	}

	public delegate void VideoReady();

	public delegate void VideoEnd();

	public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

	/// <summary>
	/// How long a video "plays", in seconds of game time.
	/// </summary>
	public const float PlayLength = 1f;

	public VideoReady OnReady;
	public VideoEnd OnEnd;
	public VideoError OnVideoError;

	private MEDIAPLAYER_STATE _state = MEDIAPLAYER_STATE.NOT_READY;
	private bool _readyPending;
	private float _playedTime;

	public string FileName { get; private set; }

	public float Volume { get; private set; } = 1f;

	/// <summary>
	/// The video reports ready on the next frame.
	/// </summary>
	public void Load(string fileName)
	{
		FileName = fileName;
		_state = MEDIAPLAYER_STATE.NOT_READY;
		_readyPending = true;
		_playedTime = 0f;
	}

	public void Play()
	{
		if (_state == MEDIAPLAYER_STATE.READY)
		{
			_state = MEDIAPLAYER_STATE.PLAYING;
			_playedTime = 0f;
		}
	}

	public void UnLoad()
	{
		FileName = null;
		_state = MEDIAPLAYER_STATE.NOT_READY;
		_readyPending = false;
	}

	public void SetVolume(float volume)
	{
		Volume = volume;
	}

	public void Update()
	{
		if (_readyPending)
		{
			_readyPending = false;
			_state = MEDIAPLAYER_STATE.READY;
			if (OnReady != null)
			{
				OnReady();
			}
			return;
		}

		if (_state == MEDIAPLAYER_STATE.PLAYING)
		{
			_playedTime += Time.deltaTime;
			if (_playedTime >= PlayLength)
			{
				_state = MEDIAPLAYER_STATE.END;
				if (OnEnd != null)
				{
					OnEnd();
				}
			}
		}
	}
}
