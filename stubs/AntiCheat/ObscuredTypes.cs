// Stand-in for the bought CodeStage Anti-Cheat asset (absent here): the crypto keys of the obscured value types.
// The game only sets these keys; no obscured values are used, so each type just stores its key.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredBool { internal static byte cryptoKey; public static void SetNewCryptoKey(byte key) => cryptoKey = key; }
	public static class ObscuredByte { internal static byte cryptoKey; public static void SetNewCryptoKey(byte key) => cryptoKey = key; }
	public static class ObscuredChar { internal static char cryptoKey; public static void SetNewCryptoKey(char key) => cryptoKey = key; }
	public static class ObscuredDecimal { internal static long cryptoKey; public static void SetNewCryptoKey(long key) => cryptoKey = key; }
	public static class ObscuredDouble { internal static long cryptoKey; public static void SetNewCryptoKey(long key) => cryptoKey = key; }
	public static class ObscuredFloat { internal static int cryptoKey; public static void SetNewCryptoKey(int key) => cryptoKey = key; }
	public static class ObscuredInt { internal static int cryptoKey; public static void SetNewCryptoKey(int key) => cryptoKey = key; }
	public static class ObscuredLong { internal static long cryptoKey; public static void SetNewCryptoKey(long key) => cryptoKey = key; }
	public static class ObscuredQuaternion { internal static int cryptoKey; public static void SetNewCryptoKey(int key) => cryptoKey = key; }
	public static class ObscuredSByte { internal static sbyte cryptoKey; public static void SetNewCryptoKey(sbyte key) => cryptoKey = key; }
	public static class ObscuredShort { internal static short cryptoKey; public static void SetNewCryptoKey(short key) => cryptoKey = key; }
	public static class ObscuredString { internal static string cryptoKey; public static void SetNewCryptoKey(string key) => cryptoKey = key; }
	public static class ObscuredUInt { internal static uint cryptoKey; public static void SetNewCryptoKey(uint key) => cryptoKey = key; }
	public static class ObscuredULong { internal static ulong cryptoKey; public static void SetNewCryptoKey(ulong key) => cryptoKey = key; }
	public static class ObscuredUShort { internal static ushort cryptoKey; public static void SetNewCryptoKey(ushort key) => cryptoKey = key; }
	public static class ObscuredVector2 { internal static int cryptoKey; public static void SetNewCryptoKey(int key) => cryptoKey = key; }
	public static class ObscuredVector3 { internal static int cryptoKey; public static void SetNewCryptoKey(int key) => cryptoKey = key; }
}
