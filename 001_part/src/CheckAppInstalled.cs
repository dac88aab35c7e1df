/*
 * On Start, asks the Android package manager for a launch intent for bundleID and sets isInstalled
 * when one comes back. It then passes itself to resultCallback, if one is set, and destroys its
 * own GameObject. Any exception thrown by the Java calls leaves isInstalled false.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class CheckAppInstalled : MonoBehaviour
{
	public string bundleID;
	public string customParam;

	[NonSerialized]
	[HideInInspector]
	public bool isInstalled;
	[NonSerialized]
	[HideInInspector]
	public ICallable resultCallback;

	public CheckAppInstalled()
	{
		bundleID = string.Empty;
		customParam = string.Empty;
	}

	public virtual void Start()
	{
		isInstalled = false;
		AndroidJavaObject launchIntent = null;
		try
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager", new object[0]);
			launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", new object[] { bundleID });
		}
		catch (Exception)
		{
		}
		if (launchIntent != null)
		{
			isInstalled = true;
		}
		if (resultCallback != null)
		{
			// The callback receives this component, so it can read isInstalled and customParam.
			resultCallback.Call(new object[] { this });
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
