// Stand-in for the Unity engine's SystemInfo, written for this project from the game's calls: only the device
// model (as Unity gives it on Android, "MANUFACTURER MODEL"), set by the host or a test; empty when unset.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "";
	}
}
