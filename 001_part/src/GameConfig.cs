using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The configuration and the language files. The shipped ones sit in the streaming assets
/// ("config.txt" and one "lang_CODE.txt" a language) and can be read at any time, even before any
/// GameConfig object has woken. When the object starts it downloads "config.txt" from serverUrl;
/// on success that file becomes the configuration in force, on failure the shipped one stays.
/// Both files hold "key=value" lines. Keys the code reads:
///   ApplicationVersion (shipped file only), NewestVersion, UpdatesLink_Google,
///   UpdatesLink_AmazonAppstore, UpdatesLink_AmazonUnderground, MultiplayerNotCheckCheatingValues,
///   Language_CODE_Name, Language_CODE_Version, Language_CODE_Question (one group a language),
///   OfferWall_* (read by OfferWall in file order).
/// </summary>
[Serializable]
public class GameConfig : MonoBehaviour {

	[NonSerialized]
	public static GameConfig instance;

	/// <summary>
	/// The folder that holds the server's files: a file:// address, a plain path or an http address.
	/// Empty means no server: the download attempt fails at once.
	/// </summary>
	public string serverUrl = string.Empty;

	// PlayerPrefs keys: the chosen language code, and the prefix of the downloaded language files
	// (prefix + code = the text, + "_version" = its version, + "_syschecked" = the version the
	// player was last asked about).
	[NonSerialized]
	public static string languagePlayerProfileKey = "Language";
	[NonSerialized]
	public static string languageFilePrefix = "LanguageFile_";

	const string configFileName = "config.txt";
	const string languageKeyPrefix = "Language_";

	[NonSerialized]
	static Config shipped;
	[NonSerialized]
	static string shippedFolder;
	[NonSerialized]
	static Config downloaded;
	[NonSerialized]
	static bool downloadAttemptFinished;
	[NonSerialized]
	static bool downloadSucceeded;
	[NonSerialized]
	static LocalizationInfo offeredLanguage;



	/// <summary>
	/// The keys and values of one config file, in file order; a key given twice keeps both lines,
	/// and a lookup gives the later value.
	/// </summary>
	class Config
	{
		public List<string> keys = new List<string>();
		public List<string> values = new List<string>();
		Dictionary<string, string> map = new Dictionary<string, string>();

		public static Config Parse(string text)
		{
			Config config = new Config();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.TrimEnd('\r').TrimStart('\uFEFF');
				int eq = line.IndexOf('=');
				if (eq <= 0)
					continue;
				string key = line.Substring(0, eq).Trim();
				string value = line.Substring(eq + 1).Trim();
				config.keys.Add(key);
				config.values.Add(value);
				config.map[key] = value;
			}
			return config;
		}

		public string Get(string key)
		{
			string value;
			return map.TryGetValue(key, out value) ? value : string.Empty;
		}
	}



	public virtual void Awake()
	{
		if (instance && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		// A new attempt starts: until it ends the shipped configuration is in force.
		downloaded = null;
		downloadAttemptFinished = false;
		downloadSucceeded = false;
		offeredLanguage = null;
	}



	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}



	public virtual IEnumerator Start()
	{
		if (serverUrl.Length == 0)
		{
			Debug.Log("GameConfig: no server set, the shipped configuration stays");
			downloadAttemptFinished = true;
			yield break;
		}

		WWW www = new WWW(serverUrl + "/" + configFileName);
		yield return www;

		if (string.IsNullOrEmpty(www.error) && www.text.Trim().Length > 0)
		{
			downloaded = Config.Parse(www.text);
			downloadSucceeded = true;
		}
		else
			Debug.Log("GameConfig: download of " + serverUrl + "/" + configFileName + " failed: " + www.error);
		downloadAttemptFinished = true;

		// A newer version of the language in use is fetched at once.
		if (downloadSucceeded)
			CheckUpdateChangedLanguage(Trl.GetLanguage());
	}



	// ---------------------------------------------------------------- configuration

	static Config Shipped()
	{
		string folder = Application.streamingAssetsPath;
		if (shipped == null || shippedFolder != folder)
		{
			shippedFolder = folder;
			string path = Path.Combine(folder, configFileName);
			if (File.Exists(path))
				shipped = Config.Parse(File.ReadAllText(path));
			else
			{
				Debug.LogWarning("GameConfig: no shipped configuration at " + path);
				shipped = new Config();
			}
		}
		return shipped;
	}



	static Config Current()
	{
		return downloadSucceeded && downloaded != null ? downloaded : Shipped();
	}



	/// <summary>
	/// The version of this build, from the shipped configuration.
	/// </summary>
	public static string GetApplicationVersion()
	{
		return Shipped().Get("ApplicationVersion");
	}



	public static string GetConfigValue(string key)
	{
		return Current().Get(key);
	}



	/// <summary>
	/// "true", "yes" and "1" are true, in any case; anything else, or a missing key, is false.
	/// </summary>
	public static bool GetConfigValueAsBool(string key)
	{
		string value = GetConfigValue(key).ToLowerInvariant();
		return value == "true" || value == "yes" || value == "1";
	}



	public static TwoStringArrays GetConfigKeysAndValuesStartingWith(string prefix)
	{
		Config config = Current();
		List<string> keys = new List<string>();
		List<string> values = new List<string>();
		for (int n = 0; n < config.keys.Count; n++)
		{
			if (config.keys[n].StartsWith(prefix, StringComparison.Ordinal))
			{
				keys.Add(config.keys[n]);
				values.Add(config.values[n]);
			}
		}
		return new TwoStringArrays(keys.ToArray(), values.ToArray());
	}



	public static bool IsConfigDownloadAttemptFinished()
	{
		return downloadAttemptFinished;
	}



	public static bool IsCurrentConfigDownloadConnectionSucceeded()
	{
		return downloadSucceeded;
	}



	/// <summary>
	/// The configuration's NewestVersion when it is newer than this build, else "".
	/// </summary>
	public static string GetNewerApplicationVersionAvailable()
	{
		string newest = GetConfigValue("NewestVersion");
		if (newest.Length > 0 && CompareVersions(newest, GetApplicationVersion()) > 0)
			return newest;
		return string.Empty;
	}



	/// <summary>
	/// Compares dotted numbers part by part ("1.10" is above "1.9"); "" is below any version.
	/// </summary>
	static int CompareVersions(string a, string b)
	{
		if (a.Length == 0 || b.Length == 0)
			return a.Length.CompareTo(b.Length);
		string[] pa = a.Split('.');
		string[] pb = b.Split('.');
		for (int n = 0; n < Math.Max(pa.Length, pb.Length); n++)
		{
			string sa = n < pa.Length ? pa[n] : "0";
			string sb = n < pb.Length ? pb[n] : "0";
			int ia, ib;
			int result = int.TryParse(sa, out ia) && int.TryParse(sb, out ib) ? ia.CompareTo(ib) : string.CompareOrdinal(sa, sb);
			if (result != 0)
				return result;
		}
		return 0;
	}



	// ---------------------------------------------------------------- languages

	/// <summary>
	/// The languages of a configuration, in the order of their first Language_CODE_ key.
	/// </summary>
	static LocalizationInfo[] ReadLocalizations(Config config)
	{
		List<LocalizationInfo> list = new List<LocalizationInfo>();
		for (int n = 0; n < config.keys.Count; n++)
		{
			string key = config.keys[n];
			if (!key.StartsWith(languageKeyPrefix, StringComparison.Ordinal))
				continue;
			string rest = key.Substring(languageKeyPrefix.Length);
			int sep = rest.IndexOf('_');
			if (sep <= 0)
				continue;
			string code = rest.Substring(0, sep);
			string field = rest.Substring(sep + 1);

			LocalizationInfo info = list.Find(i => i.languageCode == code);
			if (info == null)
			{
				info = new LocalizationInfo();
				info.languageCode = code;
				info.fileName = "lang_" + code + ".txt";
				list.Add(info);
			}
			if (field == "Name")
				info.name = config.values[n];
			else if (field == "Version")
				info.version = config.values[n];
			else if (field == "Question")
				info.changeLanguageQuestion = config.values[n];
		}
		return list.ToArray();
	}



	static LocalizationInfo FindLocalization(Config config, string code)
	{
		foreach (LocalizationInfo info in ReadLocalizations(config))
			if (info.languageCode == code)
				return info;
		return null;
	}



	public static LocalizationInfo[] GetLocalizationsInfo()
	{
		return ReadLocalizations(Current());
	}



	static string ShippedLanguagePath(string code)
	{
		return Path.Combine(Application.streamingAssetsPath, "lang_" + code + ".txt");
	}



	static bool HaveDownloadedLanguage(string code)
	{
		return PlayerPrefs.HasKey(languageFilePrefix + code);
	}



	/// <summary>
	/// The version of the shipped file of a language ("" when it has none).
	/// </summary>
	static string ShippedLanguageVersion(string code)
	{
		if (!File.Exists(ShippedLanguagePath(code)))
			return string.Empty;
		LocalizationInfo info = FindLocalization(Shipped(), code);
		return info != null && info.version.Length > 0 ? info.version : "0";
	}



	/// <summary>
	/// The version of the language data held here: the shipped file or a downloaded one, whichever
	/// is newer ("" when there is none).
	/// </summary>
	static string HeldLanguageVersion(string code)
	{
		string version = ShippedLanguageVersion(code);
		if (HaveDownloadedLanguage(code))
		{
			string saved = PlayerPrefs.GetString(languageFilePrefix + code + "_version", "0");
			if (CompareVersions(saved, version) > 0)
				version = saved;
		}
		return version;
	}



	public static bool HaveLanguageData(string code)
	{
		return HaveDownloadedLanguage(code) || File.Exists(ShippedLanguagePath(code));
	}



	/// <summary>
	/// The text of a language file: a downloaded one when it is newer than the shipped one, else the
	/// shipped one; "" when there is none.
	/// </summary>
	public static string GetLanguageData(string code)
	{
		string shippedVersion = ShippedLanguageVersion(code);
		if (HaveDownloadedLanguage(code)
			&& (shippedVersion.Length == 0 || CompareVersions(PlayerPrefs.GetString(languageFilePrefix + code + "_version", "0"), shippedVersion) > 0))
			return PlayerPrefs.GetString(languageFilePrefix + code);
		if (shippedVersion.Length > 0)
			return File.ReadAllText(ShippedLanguagePath(code));
		return string.Empty;
	}



	/// <summary>
	/// The language that the downloaded configuration announces for the system language when it is
	/// newer than the data held here and the player has not been asked about that version yet.
	/// </summary>
	static LocalizationInfo FindNewLanguage()
	{
		if (!downloadSucceeded || downloaded == null)
			return null;
		string code = Trl.GetSystemLanguageID();
		LocalizationInfo info = FindLocalization(downloaded, code);
		if (info == null || info.version.Length == 0)
			return null;
		if (CompareVersions(info.version, HeldLanguageVersion(code)) <= 0)
			return null;
		if (PlayerPrefs.GetString(languageFilePrefix + code + "_syschecked", string.Empty) == info.version)
			return null;
		return info;
	}



	public static bool HaveNewLanguageInfo()
	{
		return FindNewLanguage() != null;
	}



	/// <summary>
	/// The question to show about the new language. Asking is recorded, so the player is asked once
	/// about each version; OnApplyNewLanguageChange then takes the language asked about.
	/// </summary>
	public static string GetNewLanguageInfoMessage()
	{
		LocalizationInfo info = FindNewLanguage();
		if (info == null)
			return string.Empty;
		offeredLanguage = info;
		PlayerPrefs.SetString(languageFilePrefix + info.languageCode + "_syschecked", info.version);
		PlayerPrefs.Save();
		return info.changeLanguageQuestion;
	}



	/// <summary>
	/// The player accepted the new language: it is downloaded, kept and put in use.
	/// </summary>
	public virtual void OnApplyNewLanguageChange()
	{
		LocalizationInfo info = offeredLanguage ?? FindNewLanguage();
		offeredLanguage = null;
		if (info == null)
			return;
		PlayerPrefs.SetString(languageFilePrefix + info.languageCode + "_syschecked", info.version);
		StartCoroutine(DownloadLanguage(info, true));
	}



	/// <summary>
	/// The player changed to a language: when the downloaded configuration has a newer version of
	/// it than the data held here, that version is downloaded and put in use.
	/// </summary>
	public virtual void CheckUpdateChangedLanguage(string lan)
	{
		if (!downloadSucceeded || downloaded == null)
			return;
		LocalizationInfo info = FindLocalization(downloaded, lan);
		if (info == null || CompareVersions(info.version, HeldLanguageVersion(lan)) <= 0)
			return;
		// Choosing the system language answers its notice too.
		if (lan == Trl.GetSystemLanguageID())
			PlayerPrefs.SetString(languageFilePrefix + lan + "_syschecked", info.version);
		StartCoroutine(DownloadLanguage(info, false));
	}



	/// <summary>
	/// Keeps the downloaded file in PlayerPrefs, so that it serves on the next start too. It is put
	/// in use when asked, or when it is still the player's chosen language.
	/// </summary>
	IEnumerator DownloadLanguage(LocalizationInfo info, bool always)
	{
		WWW www = new WWW(serverUrl + "/" + info.fileName);
		yield return www;

		if (!string.IsNullOrEmpty(www.error) || www.text.Trim().Length == 0)
		{
			Debug.Log("GameConfig: download of " + serverUrl + "/" + info.fileName + " failed: " + www.error);
			yield break;
		}

		PlayerPrefs.SetString(languageFilePrefix + info.languageCode, www.text);
		PlayerPrefs.SetString(languageFilePrefix + info.languageCode + "_version", info.version);
		PlayerPrefs.Save();

		if (always || PlayerPrefs.GetString(languagePlayerProfileKey, string.Empty) == info.languageCode)
			Trl.SetDownloadedLanguage(info.languageCode, true);
	}
}
