// Stand-in for DarkTonic Master Audio: the audio device; it keeps volumes, the playlist and the sounds playing, and plays nothing.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
		static readonly MasterAudio device = new MasterAudio();

		readonly Dictionary<string, MasterAudioGroup> groups = new Dictionary<string, MasterAudioGroup>();

		MasterAudio()
		{
			MasterVolumeLevel = 1f;
			PlaylistMasterVolume = 1f;
		}

		// The device is always there.
		public static MasterAudio Instance
		{
			get { return device; }
		}

		public static MasterAudio SafeInstance
		{
			get { return device; }
		}

		public static float MasterVolumeLevel { get; set; }

		public static float PlaylistMasterVolume { get; set; }

		// The playlist playing, null when none is.
		public static string ActivePlaylistName { get; private set; }

		public static void StartPlaylist(string playlistName)
		{
			ActivePlaylistName = playlistName;
		}

		public static void StopAllPlaylists()
		{
			ActivePlaylistName = null;
		}

		// A group is made the first time it is named; it has one variation, which playing again
		// restarts.
		public static MasterAudioGroup GrabGroup(string soundGroupName)
		{
			MasterAudioGroup group;
			if (!device.groups.TryGetValue(soundGroupName, out group))
			{
				group = new MasterAudioGroup(soundGroupName);
				device.groups.Add(soundGroupName, group);
			}
			return group;
		}

		// With no clip to end it, a sound plays until it is stopped.
		public static void PlaySoundAndForget(string soundGroupName, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
		{
			GrabGroup(soundGroupName).groupVariations[0].Play(null, volumePercentage);
		}

		public static void PlaySound3DFollowTransformAndForget(string soundGroupName, Transform sourceTrans)
		{
			GrabGroup(soundGroupName).groupVariations[0].Play(sourceTrans, 1f);
		}

		public static void StopAllOfSound(string soundGroupName)
		{
			foreach (var variation in GrabGroup(soundGroupName).groupVariations)
			{
				variation.Stop();
			}
		}

		// Stops the group's sound only where it follows that transform.
		public static void StopSoundGroupOfTransform(Transform sourceTrans, string soundGroupName)
		{
			foreach (var variation in GrabGroup(soundGroupName).groupVariations)
			{
				if (variation.IsPlaying && variation.FollowTransform == sourceTrans)
				{
					variation.Stop();
				}
			}
		}
	}

	public class MasterAudioGroup
	{
		public readonly List<SoundGroupVariation> groupVariations = new List<SoundGroupVariation>();

		public MasterAudioGroup(string name)
		{
			Name = name;
			groupVariations.Add(new SoundGroupVariation());
		}

		public string Name { get; private set; }
	}

	public class SoundGroupVariation
	{
		public bool AudioLoops { get; set; }

		public bool IsPlaying { get; private set; }

		// The transform the sound follows, null for a 2D sound.
		public Transform FollowTransform { get; private set; }

		public float VolumePercentage { get; private set; }

		internal void Play(Transform follow, float volumePercentage)
		{
			IsPlaying = true;
			FollowTransform = follow;
			VolumePercentage = volumePercentage;
		}

		internal void Stop()
		{
			IsPlaying = false;
			FollowTransform = null;
		}
	}
}
