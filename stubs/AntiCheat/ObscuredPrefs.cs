// Stand-in for the bought CodeStage Anti-Cheat asset (absent here): prefs kept encoded in UnityEngine.PlayerPrefs.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// PlayerPrefs whose keys and values are hidden from plain view. This stand-in's own format:
	/// a text is stored as Base64 of its UTF-8 bytes, each byte XORed with (key byte + position),
	/// the key bytes being those of <see cref="CryptoKey"/> repeated. The stored key is the encoded
	/// name; the stored value is the encoded "TAG DEVICE ':' VALUE", TAG 'i' for an int and 's' for a
	/// string, DEVICE the device id when locked to the device, else empty. Entries written under
	/// another CryptoKey are not found.
	/// </summary>
	public static class ObscuredPrefs
	{
		public enum DeviceLockLevel
		{
			None,	// values read on any device
			Soft,	// values carry this device's id, but are read on any device
			Strict	// values carry this device's id; those of other devices (or unlocked ones) read as missing
		}

		public static string CryptoKey = "stand-in prefs key";

		/// <summary>
		/// When a key exists only as a plain PlayerPrefs string (as written before prefs were
		/// obscured), reading it stores it encoded, and then deletes the plain one unless this is true.
		/// An int is taken over only if its plain value reads as text through PlayerPrefs.GetString.
		/// </summary>
		public static bool preservePlayerPrefs = true;

		public static DeviceLockLevel lockToDevice = DeviceLockLevel.None;

		static string deviceId;

		/// <summary>Works out the device id now rather than at the first locked write or read.</summary>
		public static void ForceLockToDeviceInit()
		{
			if (lockToDevice != DeviceLockLevel.None)
				DeviceId();
		}

		public static bool HasKey(string key) => PlayerPrefs.HasKey(Encode(key)) || PlayerPrefs.HasKey(key);

		public static void SetInt(string key, int value) => Write(key, 'i', value.ToString(CultureInfo.InvariantCulture));

		/// <summary>The stored int, or the default when the key is missing, holds no int or is locked away.</summary>
		public static int GetInt(string key, int defaultValue = 0)
		{
			string text = Read(key, 'i');
			return text != null && int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) => Write(key, 's', value ?? "");

		/// <summary>The stored string, or the default when the key is missing, holds no string or is locked away.</summary>
		public static string GetString(string key, string defaultValue = "") => Read(key, 's') ?? defaultValue;

		/// <summary>Deletes the encoded entry and any plain one of the same name.</summary>
		public static void DeleteKey(string key)
		{
			PlayerPrefs.DeleteKey(Encode(key));
			PlayerPrefs.DeleteKey(key);
		}

		public static void Save() => PlayerPrefs.Save();

		static void Write(string key, char tag, string text)
		{
			string device = lockToDevice == DeviceLockLevel.None ? "" : DeviceId();
			PlayerPrefs.SetString(Encode(key), Encode(tag + device + ":" + text));
		}

		// The value text of the key if it holds a value of the tag's kind; null otherwise.
		static string Read(string key, char tag)
		{
			string storedKey = Encode(key);
			if (!PlayerPrefs.HasKey(storedKey))
				return TakeOverPlain(key, tag);
			string stored = Decode(PlayerPrefs.GetString(storedKey, ""));
			int colon = stored == null ? -1 : stored.IndexOf(':');
			if (colon < 1 || stored[0] != tag)
				return null;
			string device = stored.Substring(1, colon - 1);
			if (lockToDevice == DeviceLockLevel.Strict && device != DeviceId())
				return null;
			return stored.Substring(colon + 1);
		}

		static string TakeOverPlain(string key, char tag)
		{
			if (!PlayerPrefs.HasKey(key))
				return null;
			string text = PlayerPrefs.GetString(key, "");
			if (tag == 'i' && !int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out _))
				return null;
			Write(key, tag, text);
			if (!preservePlayerPrefs)
				PlayerPrefs.DeleteKey(key);
			return text;
		}

		static string Encode(string text)
		{
			byte[] data = Encoding.UTF8.GetBytes(text);
			Mask(data);
			return Convert.ToBase64String(data);
		}

		static string Decode(string stored)
		{
			byte[] data;
			try { data = Convert.FromBase64String(stored); }
			catch (FormatException) { return null; }
			Mask(data);
			return Encoding.UTF8.GetString(data);
		}

		// XOR is its own inverse, so this both encodes and decodes.
		static void Mask(byte[] data)
		{
			byte[] key = Encoding.UTF8.GetBytes(CryptoKey ?? "");
			for (int at = 0; at < data.Length; at++)
				data[at] ^= (byte)((key.Length == 0 ? 0 : key[at % key.Length]) + at);
		}

		// A hex hash of the machine and user names, the same on every run on this device.
		static string DeviceId()
		{
			if (deviceId == null)
			{
				uint hash = 2166136261;
				foreach (char c in Environment.MachineName + "/" + Environment.UserName)
					hash = (hash ^ c) * 16777619;
				deviceId = hash.ToString("x8");
			}
			return deviceId;
		}
	}
}
