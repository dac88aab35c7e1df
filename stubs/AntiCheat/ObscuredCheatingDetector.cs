// Stand-in for the bought CodeStage Anti-Cheat asset (absent here): the detector of tampered obscured values.
namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>No obscured values are watched here; the detector only records being stopped and disposed.</summary>
	public static class ObscuredCheatingDetector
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
