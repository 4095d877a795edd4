// Stand-in for the Unity engine: game time (each frame is one fixed step).
namespace UnityEngine {
	public static class Time {
		internal static double s_Time;

		public static float time { get { return (float)s_Time; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime { get { return fixedDeltaTime; } }
	}
}
