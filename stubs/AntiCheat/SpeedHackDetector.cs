// Stand-in for the bought CodeStage Anti-Cheat asset (absent here): the speed-hack detector.
namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>Nothing watches the game speed here; the detector only records being stopped and disposed.</summary>
	public static class SpeedHackDetector
	{
		internal static bool stopped;
		internal static bool disposed;

		public static void StopDetection() => stopped = true;

		public static void Dispose()
		{
			stopped = true;
			disposed = true;
		}
	}
}
