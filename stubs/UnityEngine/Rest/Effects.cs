// Stand-in for the Unity engine: particle systems. Nothing is emitted: a particle system keeps its state and
// plays for its duration (looping ones until stopped).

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

		public void Clear(bool withChildren = true)
		{
		}
	}
}
