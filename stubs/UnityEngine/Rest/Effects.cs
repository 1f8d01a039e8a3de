// Stand-in for the Unity engine: particle systems and audio. Nothing is emitted or heard: the objects keep
// their state, a particle system plays for its duration (looping ones until stopped), a sound for its clip.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// A view of the system's emission settings, as the engine hands it out (a struct that writes through).
		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled
			{
				get { return system != null && system.emissionEnabled; }
				set
				{
					if (system != null)
					{
						system.emissionEnabled = value;
					}
				}
			}
		}

		bool playing;
		bool paused;
		float playStart;
		internal bool emissionEnabled = true;

		public float duration { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get { return playing ? Time.time - playStart : 0f; } set { playStart = Time.time - value; } }
		public int particleCount { get { return 0; } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public bool isPlaying
		{
			get
			{
				if (playing && !paused && !loop && Time.time - playStart >= duration)
				{
					playing = false;
				}
				return playing && !paused;
			}
		}

		public bool isPaused { get { return playing && paused; } }
		public bool isStopped { get { return !isPlaying && !paused; } }
		public bool isEmitting { get { return isPlaying && emissionEnabled; } }

		ParticleSystem[] Targets(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Targets(withChildren))
			{
				if (!ps.playing || !ps.paused)
				{
					ps.playStart = Time.time;
				}
				ps.playing = true;
				ps.paused = false;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Targets(withChildren))
			{
				ps.playing = false;
				ps.paused = false;
			}
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Targets(withChildren))
			{
				ps.paused = ps.playing;
			}
		}

		public void Clear(bool withChildren = true)
		{
		}

		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
		}

		public void Emit(int count)
		{
		}

		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Targets(withChildren))
			{
				if (ps.isPlaying)
				{
					return true;
				}
			}
			return false;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.samples = lengthSamples;
			c.channels = channels;
			c.frequency = frequency;
			c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return c;
		}
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		bool paused;
		float playStart;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public int priority { get; set; } = 128;
		public bool ignoreListenerPause { get; set; }

		public float time
		{
			get { return playing ? (Time.time - playStart) * Math.Abs(pitch) : 0f; }
			set { playStart = Time.time - value / Math.Max(1e-6f, Math.Abs(pitch)); }
		}

		// A clip plays for its length, a looping one until stopped; with no clip nothing plays.
		public bool isPlaying
		{
			get
			{
				if (playing && !paused && !loop && (clip == null || time >= clip.length))
				{
					playing = false;
				}
				return playing && !paused;
			}
		}

		public void Play()
		{
			playing = clip != null;
			paused = false;
			playStart = Time.time;
		}

		public void Play(ulong delay)
		{
			Play();
		}

		public void PlayDelayed(float delay)
		{
			Play();
			playStart = Time.time + delay;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Pause()
		{
			paused = playing;
		}

		public void UnPause()
		{
			paused = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
