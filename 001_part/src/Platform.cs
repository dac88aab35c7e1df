/// <summary>
/// The build flags: which store and device this build is for. This build is the Google Play one;
/// the flags are fields so that a test can try another build's branch.
/// </summary>
public static class Platform
{
	public static bool google = true;
	public static bool amazonAppstore = false;
	public static bool amazonUnderground = false;
	public static bool winPhone = false;
	public static bool winStore = false;
	public static bool winStandalone = false;
	public static bool steam = false;
	public static bool iOS = false;
	public static bool macOsStandalone = false;
	public static bool linuxStandalone = false;
	public static bool oculus = false;
	public static bool testVersionWithoutSaves = false;
}
