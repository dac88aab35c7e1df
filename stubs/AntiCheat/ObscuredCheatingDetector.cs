// Stand-in for the bought CodeStage Anti-Cheat asset (absent here): the detector of tampered obscured values.
namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>No obscured values are watched here: stopping and disposing have nothing to end.</summary>
	public static class ObscuredCheatingDetector
	{
		public static void StopDetection() { }
		public static void Dispose() { }
	}
}
