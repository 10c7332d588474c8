// Stand-in of the Unity engine API (Time) for running the game without Unity: the clock is advanced by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		static float timeValue, deltaValue, fixedTimeValue, levelStart;
		internal static bool inFixedUpdate;

		/// <summary>Scaled time of this frame (the fixed step's time inside FixedUpdate).</summary>
		public static float time { get { return inFixedUpdate ? fixedTimeValue : timeValue; } }
		public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : deltaValue; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return timeValue - levelStart; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaValue = dt * timeScale;
			timeValue += deltaValue;
			realtimeSinceStartup += dt;
			frameCount++;
		}

		/// <summary>Runs one fixed step if one is due (called in a loop by Engine.Step).</summary>
		internal static bool NextFixedStep()
		{
			if (fixedDeltaTime <= 0f || fixedTimeValue + fixedDeltaTime > timeValue + 1e-5f) return false;
			fixedTimeValue += fixedDeltaTime;
			return true;
		}

		/// <summary>A level was loaded: timeSinceLevelLoad starts again (called by Application).</summary>
		internal static void LevelLoaded() { levelStart = timeValue; }

		internal static void Reset()
		{
			timeValue = deltaValue = fixedTimeValue = levelStart = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			inFixedUpdate = false;
		}
	}
}
