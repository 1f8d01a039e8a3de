// Stand-in for the Unity engine: Time, advanced by EngineHost.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		// The engine caps one frame's step, as Unity's maximumDeltaTime does.
		const float MaximumDeltaTime = 0.3333333f;
		static float deltaTimeValue;
		static float timeValue;
		static float unscaledTimeValue;
		static float fixedTimeValue;
		static bool inFixedStep;

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : deltaTimeValue; }
		}

		public static float time
		{
			get { return inFixedStep ? fixedTimeValue : timeValue; }
		}

		public static float unscaledTime
		{
			get { return unscaledTimeValue; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static int frameCount { get; private set; }

		internal static float fixedTime
		{
			get { return fixedTimeValue; }
		}

		internal static void BeginFrame(float dt)
		{
			if (dt < 0f)
			{
				dt = 0f;
			}
			frameCount++;
			unscaledTimeValue += dt;
			deltaTimeValue = dt > MaximumDeltaTime ? MaximumDeltaTime : dt;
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

		internal static void Clear()
		{
			deltaTimeValue = 0f;
			timeValue = 0f;
			unscaledTimeValue = 0f;
			fixedTimeValue = 0f;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
