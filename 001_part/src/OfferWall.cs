/*
 * Single-instance component that builds an offer list from game config, checks which offered apps
 * are installed, and records paid rewards in ObscuredPrefs. When Start runs on the day the first
 * check was recorded, Update does nothing for that session. Otherwise Update waits for a
 * successful config download, reads the offers, creates one CheckAppInstalled object per
 * unrewarded offer, and once every reply is in shows the open button and runs the stored refresh
 * callback. InstallApp opens the store link and resets that state, so Update repeats the whole
 * pass. Icon textures download on request and are cached statically by file name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class OfferWall : MonoBehaviour {

	[NonSerialized]
	public static OfferWall instance;

	/// <summary>
	/// Starts empty rather than null. Update and InstallApp replace the whole array.
	/// </summary>
	protected OfferWallItem[] offerItems = new OfferWallItem[0];
	protected bool openButtonIsVisible;
	
	/// <summary>
	/// The two flags work as a state machine: both false means waiting for config, started but not
	/// finished means waiting for install replies, and both true means done.
	/// </summary>
	protected bool appInstalledCheckStarted;
	protected bool appInstalledCheckFinished;
	
	/// <summary>
	/// Set by InstallApp, called at most once when a check pass ends, then cleared.
	/// </summary>
	protected Boo.Lang.ICallable callbackAfterRefresh;

	protected bool firstCheckDateNotShow;

	/// <summary>
	/// Static, so it outlives any one instance. An entry with a null texture records a failed
	/// download, which makes ReadOffersFromConfig mark the offer as failed so UpdateItem does not
	/// retry it.
	/// </summary>
	[NonSerialized]
	protected static List<OfferTextureCache> textureCache = new List<OfferTextureCache>();



	public virtual bool IsOpenButtonVisible()
	{
		return openButtonIsVisible;
	}



	public virtual OfferWallItem[] GetOfferItems()
	{
		return offerItems;
	}



	public virtual bool IsInitializationFinished()
	{
		return appInstalledCheckFinished;
	}



	public virtual void GiveAppReward(OfferWallItem offer)
	{
		// IsAppRewardGiven checks only whether this key exists, so the stored gold amount does not
		// affect that check, even when it is 0.
		ObscuredPrefs.SetInt("OfferRewarded_" + offer.id, offer.goldReward);
		offer.rewarded = true;
		if (!IsAnyNotRewardedOffer())
			openButtonIsVisible = false;
	}



	public static bool IsEditorFakeInstalled(string bundleID)
	{
		// Creates the key with 0 on first query, so this returns false until FakeEditorInstall
		// stores 1.
		if (!ObscuredPrefs.HasKey("TestAppInstalled_" + bundleID))
			ObscuredPrefs.SetInt("TestAppInstalled_" + bundleID, 0);
		return ObscuredPrefs.GetInt("TestAppInstalled_" + bundleID) != 0;
	}



	public static void FakeEditorInstall(string bundleID)
	{
		ObscuredPrefs.SetInt("TestAppInstalled_" + bundleID, 1);
	}



	public virtual IEnumerator InstallApp(OfferWallItem offer, Boo.Lang.ICallable callbackRefresh)
	{
		// On Linux standalone no link is opened, but the state is still reset below.
		if (Platform.linuxStandalone)
		{
		}
		else
			Application.OpenURL(offer.installLink);
	
		// The reset happens half a second after the link is opened.
		yield return new WaitForSeconds(0.5f);

		// Clearing the offers and both flags makes the next Update read the config and run the
		// install checks again. A list filled in the meantime shows no rows.
		offerItems = new OfferWallItem[]{};
		openButtonIsVisible = false;
		appInstalledCheckStarted = false;
		appInstalledCheckFinished = false;
		callbackAfterRefresh = callbackRefresh;
				
	}



	public virtual void Awake()
	{
		// The first instance registers itself and any later one destroys its whole GameObject.
		if (instance == null)
			instance = this;
		else
			Destroy(gameObject);
	}



	public virtual void OnDestroy()
	{
		// Clears the field only for the registered instance, so a destroyed duplicate leaves the
		// real one in place.
		if (instance == this)
			instance = null;
	}



	public virtual void Start()
	{
		DateTime nowDate = DateTime.Now;
		string firstCheckDateStr = GetFirstCheckDate();
		if (firstCheckDateStr.Length == 0)
		{
			// The "s" format writes a sortable date-time string that DateTime.Parse reads back.
			SetFirstCheckDate(nowDate.ToString("s"));
			firstCheckDateNotShow = true;
		}
		else
		{
			DateTime firstCheckDate = DateTime.Parse(firstCheckDateStr);
			TimeSpan span = nowDate-firstCheckDate;
			// If the first check was stored at 10:00 and it is now 22:00 the same day, span.Days
			// is 0 and the days match, so the wall stays hidden. At 09:00 the next day span.Days
			// is still 0, but the day differs, so it shows.
			if (span.Days <= 0 && firstCheckDate.Day == nowDate.Day)
				firstCheckDateNotShow = true;
		}
	}



	public virtual void Update()
	{
		if (firstCheckDateNotShow)
			return;
		
		if (!appInstalledCheckStarted)
		{
			// Checked every frame. Nothing starts while the download attempt is unfinished or
			// failed.
			if (!GameConfig.IsConfigDownloadAttemptFinished() || !GameConfig.IsCurrentConfigDownloadConnectionSucceeded())
				return;

			appInstalledCheckStarted = true;
			offerItems = ReadOffersFromConfig();
			StartCheckOfferInstalledRewarded();

			// With no offers, or all of them rewarded, no replies are awaited. The pass ends at
			// once with the button hidden and the callback run.
			if (!IsAnyNotRewardedOffer())
			{
				openButtonIsVisible = false;
				appInstalledCheckFinished = true;

				if (callbackAfterRefresh != null)
				{
					callbackAfterRefresh.Call(new object[0]);
					callbackAfterRefresh = null;
				}
			}
		}
		
		// Polled every frame until each unrewarded offer has a reply. If the pass already ended
		// above, this block is skipped.
		if (appInstalledCheckStarted && !appInstalledCheckFinished && AreAllInstallCheckReceived())
		{
			appInstalledCheckFinished = true;
			// Shown even if no app is installed yet, because unrewarded offers remain.
			openButtonIsVisible = true;
		
			// callback to recreate offer-items
			if (callbackAfterRefresh != null)
			{
				callbackAfterRefresh.Call(new object[0]);
				callbackAfterRefresh = null;
			}
		}
	}
	
	
	
	private static string GetFirstCheckDate()
	{
		if (ObscuredPrefs.HasKey("OfferWall_FirstTime"))
			return ObscuredPrefs.GetString("OfferWall_FirstTime");
	
		return string.Empty;
	}
	
	
	
	private static void SetFirstCheckDate(string val)
	{
		ObscuredPrefs.SetString("OfferWall_FirstTime", val);
	}

	
	
	protected virtual bool IsAppRewardGiven(OfferWallItem offer)
	{
		return ObscuredPrefs.HasKey("OfferRewarded_" + offer.id) ? true : false;
	}
	
	
	
	/// <summary>
	/// Keys are read in the order the config returns them. An ID key starts a new offer, and the
	/// keys after it fill that offer until the next ID. For the name and description, a match with
	/// the current language always overwrites, while EN fills them only while they are empty. So EN
	/// serves as a fallback whether it comes before or after the language entry.
	/// </summary>
	protected virtual OfferWallItem[] ReadOffersFromConfig()
	{
		string configPrefix = "OfferWall_";
		string configNamePrefix = "Name_";
		string configDescriptionPrefix = "Description_";
		
		TwoStringArrays configEntries = GameConfig.GetConfigKeysAndValuesStartingWith(configPrefix);
		string[] keys = configEntries.array1;
		string[] values = configEntries.array2;
		
		OfferWallItem currentOffer = null;
		List<OfferWallItem> offers = new List<OfferWallItem>();
		string language = Trl.GetLanguage();
		string configKeyLanguage = null;
		
		for (int n = 0; n < keys.Length; n++)
		{
			string key = keys[n].Substring(configPrefix.Length);
			
			// Keys that appear before any ID are logged and skipped.
			if (currentOffer == null && !string.Equals(key, "ID", StringComparison.OrdinalIgnoreCase))
			{
				Debug.LogError("Missing OfferWall_ID in GameConfig");
			}
			else if (string.Equals(key, "ID", StringComparison.OrdinalIgnoreCase))
			{
				currentOffer = new OfferWallItem();
				offers.Add(currentOffer);
				currentOffer.id = values[n];
			}
			else if (key.StartsWith(configNamePrefix, StringComparison.OrdinalIgnoreCase))
			{
				configKeyLanguage = key.Substring(configNamePrefix.Length);
				if (string.Equals(configKeyLanguage, language, StringComparison.OrdinalIgnoreCase) ||
					(string.Equals(configKeyLanguage, "EN", StringComparison.OrdinalIgnoreCase) && currentOffer.name.Length == 0))
				{
					currentOffer.name = values[n];
				}
			}
			else if (key.StartsWith(configDescriptionPrefix, StringComparison.OrdinalIgnoreCase))
			{
				configKeyLanguage = key.Substring(configDescriptionPrefix.Length);
				if (string.Equals(configKeyLanguage, language, StringComparison.OrdinalIgnoreCase) ||
					(string.Equals(configKeyLanguage, "EN", StringComparison.OrdinalIgnoreCase) && currentOffer.description.Length == 0))
				{
					// Turns the two characters backslash and n in the config text into real line
					// breaks.
					currentOffer.description = values[n].Replace("\\n", "\n");
				}
			}
			else if (string.Equals(key, "GoogleBundleID", StringComparison.OrdinalIgnoreCase))
			{
				// Only store keys for the current platform set bundleID or installLink. An offer
				// with no key for its platform keeps an empty bundleID and is dropped below.
				if (Platform.google)
					currentOffer.bundleID = values[n];
			}
			else if (string.Equals(key, "GoogleLink", StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.google)
					currentOffer.installLink = values[n];
			}
			else if (string.Equals(key, "AmazonAppstoreBundleID", StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.amazonAppstore)
					currentOffer.bundleID = values[n];
			}
			else if (string.Equals(key, "AmazonAppstoreLink", StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.amazonAppstore)
					currentOffer.installLink = values[n];
			}
			else if (string.Equals(key, "AmazonUndergroundBundleID", StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.amazonUnderground)
					currentOffer.bundleID = values[n];
			}
			else if (string.Equals(key, "AmazonUndergroundLink", StringComparison.OrdinalIgnoreCase))
			{
				if (Platform.amazonUnderground)
					currentOffer.installLink = values[n];
			}
			else if (string.Equals(key, "Icon", StringComparison.OrdinalIgnoreCase))
			{
				currentOffer.iconFile = values[n];
				// If several cache entries match, the last one wins. A cached null texture marks
				// the download as failed.
				for (int c = 0; c < textureCache.Count; c++)
				{
					if (string.Equals(currentOffer.iconFile, textureCache[c].iconFile, StringComparison.OrdinalIgnoreCase))
					{
						currentOffer.iconTexture = textureCache[c].iconTexture;
						if (!textureCache[c].iconTexture)
							currentOffer.iconTextureDownloadFailed = true;
					}
				}
			}
			else if (string.Equals(key, "Reward", StringComparison.OrdinalIgnoreCase))
			{
				// Text that is not a number leaves the reward at 0.
				int.TryParse(values[n], out currentOffer.goldReward);
			}
		}
		
		// remove offers without bundleID
		for (int n = 0; n < offers.Count; ) 
		{ 
			if (offers[n].bundleID.Length == 0)
			{
				offers.RemoveAt(n);
			}
			else
			{
				n++;
			}
		}
		
		return offers.ToArray();
	}

	
	
	public virtual OfferWallItem GetOfferByID(string id)
	{
		for (int n = 0; n < offerItems.Length; n++)
		{
			if (id == offerItems[n].id)
				return offerItems[n];
		}
		return null;
	}
	
	
	
	/// <summary>
	/// Rewarded offers are not checked. Each other offer gets a new GameObject with a
	/// CheckAppInstalled that carries the offer id, and its reply returns through
	/// OnCheckAppInstalledResult.
	/// </summary>
	protected virtual void StartCheckOfferInstalledRewarded()
	{
		for (int n = 0; n < offerItems.Length; n++)
		{
			offerItems[n].rewarded = IsAppRewardGiven(offerItems[n]);
			if (offerItems[n].rewarded)
				continue;

			offerItems[n].installedCheckReceived = false;
			offerItems[n].installed = false;
			GameObject checkerObj = new GameObject();
			checkerObj.name = "CheckAppInstalled " + offerItems[n].id;
			CheckAppInstalled checkInstallation = (CheckAppInstalled) checkerObj.AddComponent(typeof(CheckAppInstalled));
			checkInstallation.bundleID = offerItems[n].bundleID;
			checkInstallation.customParam = offerItems[n].id;
			checkInstallation.resultCallback = new CallableCheckResult(OnCheckAppInstalledResult);
		}
	}
	
	
	
	/// <summary>
	/// Rewarded offers count as answered. An empty list returns true.
	/// </summary>
	protected virtual bool AreAllInstallCheckReceived()
	{
		for (int n = 0; n < offerItems.Length; n++)
		{
			if (!offerItems[n].rewarded && !offerItems[n].installedCheckReceived)
				return false;
		}
		return true;
	}
	
	
	
	protected virtual bool IsAnyNotRewardedOffer()
	{
		for (int n = 0; n < offerItems.Length; n++)
		{
			if (!offerItems[n].rewarded)
				return true;
		}
		return false;
	}

	
	
	/// <summary>
	/// Finds the offer by the id passed in customParam. A reply whose id is not in the current
	/// offerItems is only logged.
	/// </summary>
	protected virtual void OnCheckAppInstalledResult(CheckAppInstalled check)
	{
		OfferWallItem offer = GetOfferByID(check.customParam);
		if (offer == null)
		{
			Debug.LogError("OnCheckAppInstalledResult - invalid id=" + check.customParam);
		}
		else
		{
			offer.installedCheckReceived = true;
			offer.installed = check.isInstalled;
		}
	}

	
	
	/// <summary>
	/// The URL is serverUrl + "/" + iconFile. OfferWall_List does not get a callback; it polls
	/// offer.iconTexture each frame.
	/// </summary>
	public virtual IEnumerator DownloadIconTexture(OfferWallItem offer)
	{
		if (!GameConfig.instance)
		{
			offer.iconTextureDownloadFailed = true;
			yield break;
		}
				
		Debug.Log("Downloading offer texture from " + GameConfig.instance.serverUrl + "/" + offer.iconFile);
		WWW www = new WWW(GameConfig.instance.serverUrl + "/" + offer.iconFile);
		yield return www;

		if (!string.IsNullOrEmpty(www.error)) 
		{
			Debug.Log("Downloading offer texture " + GameConfig.instance.serverUrl + "/" + offer.iconFile + " failed");
			offer.iconTextureDownloadFailed = true;
			// Caching null stops later lists from trying this file again.
			textureCache.Add(new OfferTextureCache(offer.iconFile, null));
			www.Dispose();
			yield break;
		}
		
		Debug.Log("Texture " + GameConfig.instance.serverUrl + "/" + offer.iconFile + " downloaded");
		offer.iconTexture = www.texture;
		www.Dispose();
		textureCache.Add(new OfferTextureCache(offer.iconFile, offer.iconTexture));
	}

	/// <summary>
	/// Adapts an Action to Boo's ICallable. Call casts args[0] to CheckAppInstalled, so the caller
	/// must pass the check object first.
	/// </summary>
	private class CallableCheckResult : Boo.Lang.ICallable
	{
		private Action<CheckAppInstalled> action;

		public CallableCheckResult(Action<CheckAppInstalled> action)
		{
			this.action = action;
		}

		public object Call(object[] args)
		{
			action((CheckAppInstalled)args[0]);
			return null;
		}
	}

}
