// Stand-in for the bought CodeStage Anti-Cheat asset (absent here): the speed-hack detector.
namespace CodeStage.AntiCheat.Detectors
{
	/// <summary>Nothing watches the game speed here: stopping and disposing have nothing to end.</summary>
	public static class SpeedHackDetector
	{
		public static void StopDetection() { }
		public static void Dispose() { }
	}
}
