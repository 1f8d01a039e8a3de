/*
 * Plays named videos on a panel, keying out a colour chosen for each video unless keying is
 * skipped. PlayVideoByName sets up the material and asks the media player to load the file. The
 * player's ready callback then starts playback and raises VideoStarted. Its end callback, or its
 * error callback while a video is playing, hides the panel, unloads the file and raises
 * VideoFinished. The shared _isPlaying flag lets only one video run at a time.
 */
using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DRARITEC.Patrol.Video
{
	public class VideoCamera : MonoBehaviour
	{
		public const string LogoVideoName = "i-ralnetor_logo_ru.mp4";
		public const string TeleportVideoName = "Teleport.mp4";

		[SerializeField] private MediaPlayerCtrl _mediaPlayer;
		[SerializeField] private GameObject _videoPanel;
		[SerializeField] private MeshRenderer _meshRenderer;
		[SerializeField] private VideoCutColor[] _videoCutColor;

		private bool _isPlaying;
		/// <summary>
		/// Both events start with empty handlers, so they can be raised without a null check.
		/// </summary>
		public event Action VideoStarted = () => {};
		public event Action VideoFinished = () => {};

		public void Awake()
		{
			// Playback begins from OnReady, not from the Load call itself.
			_mediaPlayer.OnReady = PlayCurrentVideo;
			_mediaPlayer.OnEnd = StopCurrentVideo;
			_mediaPlayer.OnVideoError = VideoError;
		}

		public void PlayVideoByName(string name, bool withoutChromakey = false)
		{
			Debug.Log($"[Video] Play video by name: {name}");

			_videoPanel.gameObject.SetActive(true);

			if (!withoutChromakey)
			{
				// Matches the exact file name, such as TeleportVideoName, against the configured
				// cut colours; the first match wins.
				var cut = _videoCutColor.FirstOrDefault(x => x.VideoName == name);

				if (cut == null)
				{
					Debug.LogWarning($"[Video] Can't find Cut Color on object with name {name}");
					// If no cut entry exists and nothing is playing, the panel is hidden again and
					// VideoFinished is still raised for listeners.
					if (!_isPlaying)
					{
						_videoPanel.gameObject.SetActive(false);
						VideoFinished();
					}
					return;
				}

				_meshRenderer.material.SetColor("_keyingColor", cut.CutColor);
				_meshRenderer.material.mainTexture = cut.CutStartTexture;
			}
			else
			{
				// Without keying, the main texture is a single white pixel.
				var white = new Texture2D(1, 1);
				white.SetPixel(0, 0, Color.white);
				white.Apply();
				_meshRenderer.material.mainTexture = white;
			}

			// A request made while a video is playing is logged and dropped; no queue is kept.
			if (_isPlaying)
			{
				Debug.LogError($"[Video] Playing in progress already");
				return;
			}

			_isPlaying = true;

			// The shader flag is 1 to turn keying off and 0 to keep it on.
			_meshRenderer.material.SetFloat("_withoutChromakey", withoutChromakey ? 1 : 0);

			Debug.Log($"[Video] Loading video {name}");

			_mediaPlayer.Load(name);
		}

		public void SetAudioVolume(float v)
		{
			_mediaPlayer.SetVolume(v);
		}

		private void PlayCurrentVideo()
		{
			Debug.Log("[Video] Video loaded. Playing...");

			_mediaPlayer.Play();

			VideoStarted();
		}

		private void StopCurrentVideo()
		{
			Debug.Log("[Video] Stopping video...");

			if (!_isPlaying)
			{
				Debug.LogError($"[Video] Video not started");
				return;
			}

			// The flag is cleared before VideoFinished is raised, so a handler that calls
			// PlayVideoByName is accepted.
			_isPlaying = false;

			_videoPanel.gameObject.SetActive(false);

			_mediaPlayer.UnLoad();

			VideoFinished();
		}

		private void VideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorcode, MediaPlayerCtrl.MEDIAPLAYER_ERROR extra)
		{
			Debug.LogError($"[Video] Video error. Error code: {errorcode}, extra: {extra}");

			// An error when nothing is playing is only logged.
			if (_isPlaying)
			{
				StopCurrentVideo();
			}
		}
	}
}
