/*
 * Sets up Anti-Cheat Toolkit protection once per run. It configures encrypted prefs, gives each
 * obscured value type a crypto key and reads whether config turns off multiplayer cheat checks.
 * OnEndMultiplayer shuts down the speed-hack and obscured-value detectors.
 * IsCheckMultiplayerCheating combines the config flag with a platform test.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;



[System.Serializable]
public class AntiCheat : MonoBehaviour
{
	/// <summary>
	/// Static guard that makes the key setup run at most once per run; nothing resets it.
	/// </summary>
	protected static bool initialized;
	protected static bool multiplayerNotCheckCheatingValues;


	public static void Initialize ()
	{
		if (initialized) return;
		initialized = true;


		ObscuredPrefs.preservePlayerPrefs = false;
		ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.None;
		ObscuredPrefs.ForceLockToDeviceInit();

		ObscuredPrefs.CryptoKey = "PREFS_CRYPTO_KEY_PLACEHOLDER";

		// One integer feeds every numeric key, and each cast keeps only the bits its target type
		// can hold, so narrow types get the low-order bits.
		var key = 345621;
		ObscuredBool.SetNewCryptoKey((byte)key); // for boolean
		ObscuredByte.SetNewCryptoKey((byte)key); // for byte
		ObscuredChar.SetNewCryptoKey((char)key); // for char
		ObscuredDecimal.SetNewCryptoKey((long)key); // for decimal
		ObscuredDouble.SetNewCryptoKey((long)key); // for double
		ObscuredFloat.SetNewCryptoKey((int)key); // for float
		ObscuredInt.SetNewCryptoKey((int)key); // for int
		ObscuredLong.SetNewCryptoKey((long)key); // for long
		ObscuredQuaternion.SetNewCryptoKey((int)key); // for Quaternion
		ObscuredSByte.SetNewCryptoKey((sbyte)key); // for sbyte
		ObscuredShort.SetNewCryptoKey((short)key); // for short
		ObscuredString.SetNewCryptoKey("STRING_CRYPTO_KEY_PLACEHOLDER"); // for string
		ObscuredUInt.SetNewCryptoKey((uint)key); // for uint
		ObscuredULong.SetNewCryptoKey((ulong)(uint)key); // for ulong
		ObscuredUShort.SetNewCryptoKey((ushort)key); // for ushort
		ObscuredVector2.SetNewCryptoKey((int)key); // for Vector2
		ObscuredVector3.SetNewCryptoKey((int)key); // for Vector3


		multiplayerNotCheckCheatingValues = GameConfig.GetConfigValueAsBool ("MultiplayerNotCheckCheatingValues");
	}

	public static void OnStartMultiplayer ()
	{
		
	}

	public static void OnEndMultiplayer ()
	{
        // Each detector is stopped before it is disposed.
        SpeedHackDetector.StopDetection ();
        SpeedHackDetector.Dispose ();
        ObscuredCheatingDetector.StopDetection ();
        ObscuredCheatingDetector.Dispose ();
    }

	public static bool IsCheckMultiplayerCheating ()
	{
        // False when config disables the checks or on iOS and macOS standalone builds; true
        // otherwise.
        return !multiplayerNotCheckCheatingValues && !(Platform.iOS || Platform.macOsStandalone);
    }
}
