// Stand-in for the Unity engine: Time, advanced by EngineHost.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		static float deltaTimeValue;
		static float unscaledDeltaTimeValue;
		static float timeValue;
		static float unscaledTimeValue;
		static float fixedTimeValue;
		static float levelLoadTime;
		static bool inFixedStep;

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : deltaTimeValue; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledDeltaTimeValue; }
		}

		public static float smoothDeltaTime
		{
			get { return deltaTimeValue; }
		}

		public static float time
		{
			get { return inFixedStep ? fixedTimeValue : timeValue; }
		}

		public static float unscaledTime
		{
			get { return unscaledTimeValue; }
		}

		// Game-clock seconds since start, not scaled (the engine here runs on the host's frame clock).
		public static float realtimeSinceStartup
		{
			get { return unscaledTimeValue; }
		}

		public static float timeSinceLevelLoad
		{
			get { return timeValue - levelLoadTime; }
		}

		public static float fixedTime
		{
			get { return fixedTimeValue; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float maximumDeltaTime { get; set; } = 0.3333333f;

		public static float timeScale { get; set; } = 1f;

		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			if (dt < 0f)
			{
				dt = 0f;
			}
			frameCount++;
			unscaledDeltaTimeValue = dt;
			unscaledTimeValue += dt;
			deltaTimeValue = (dt > maximumDeltaTime ? maximumDeltaTime : dt) * timeScale;
			timeValue += deltaTimeValue;
		}

		internal static void BeginFixedStep()
		{
			fixedTimeValue += fixedDeltaTime;
			inFixedStep = true;
		}

		internal static void EndFixedStep()
		{
			inFixedStep = false;
		}

		internal static void SkipFixedTime()
		{
			fixedTimeValue = timeValue;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = timeValue;
		}

		internal static void Clear()
		{
			deltaTimeValue = 0f;
			unscaledDeltaTimeValue = 0f;
			timeValue = 0f;
			unscaledTimeValue = 0f;
			fixedTimeValue = 0f;
			levelLoadTime = 0f;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
