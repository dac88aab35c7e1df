/*
 * Drives the main menu's offer wall end to end. Each test writes a server config and builds the
 * wall's objects through MainMenu, then advances engine frames. The wall creates one
 * CheckAppInstalled per offer. Checker finds that check, AnswerInstalled feeds it an installed
 * answer, and Rows reads the list rows that result. Rewards are kept in ObscuredPrefs under
 * OfferRewarded_ plus the offer id, which is how a restart is shown to skip offers already paid.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The offer wall of the main menu (job 19).</summary>
public class OfferWallTests : EngineTest
{
	OfferWall_List list;
	GameObject openButton;

	public OfferWallTests()
	{
		Trl.Test("EN");
	}

	/// <summary>
	/// The server's config, a player who first started on an earlier day (unless new), and the
	/// main menu's offer wall objects as Host builds them; the list screen is closed.
	/// </summary>
	void MainMenu(string config, bool newPlayer = false)
	{
		// Both singletons are cleared so that every call, including the one after Engine.Reset,
		// builds a fresh wall that reads the config just written.
		OfferWall.instance = null;
		GameConfig.instance = null;
		string server = Path.Combine(dataFolder, "server");
		Directory.CreateDirectory(server);
		File.WriteAllText(Path.Combine(server, "config.txt"), config);
		// A first-start date far in the past marks the player as not new; without it the wall
		// stays hidden, as OnTheFirstDayTheWallStaysHidden checks.
		if (!newPlayer)
			ObscuredPrefs.SetString("OfferWall_FirstTime", "2000-01-01T00:00:00");
		new GameObject("GameConfig").AddComponent<GameConfig>().serverUrl = server;

		GameObject wall = new GameObject("OfferWall");
		wall.AddComponent<OfferWall>();
		wall.AddComponent<OfferWall_OpenButton>().button = openButton = new GameObject("OfferWallButton");
		GameObject screen = new GameObject("OfferWallScreen");
		// The list screen starts inactive, so the list is closed until a test activates it.
		screen.SetActive(false);
		list = screen.AddComponent<OfferWall_List>();
		list.anchorItems = Child("Items", screen);
		list.anchorItems.AddComponent<MUI_Scroll>();
		var row = list.itemPrefab = new OfferWallItemObject();
		row.group = Child("Offer", screen);
		row.button = Child("Button", row.group);
		Child("Text", row.button).AddComponent<TextMesh>();
		row.icon = Child("Icon", row.group);
		row.icon.AddComponent<MeshRenderer>();
		row.name = Child("Name", row.group).AddComponent<TextMesh>();
		row.installInfo = Child("InstallInfo", row.group).AddComponent<TextMesh>();
		row.descriptionButton = Child("DescriptionButton", row.group);
		row.nextPos = Child("NextPos", screen);
		row.nextPos.transform.localPosition = new Vector3(0f, 1f, 0f);
		list.buttonBack = Child("Back", screen);
		list.buttonBack.AddComponent<BackButton>();
	}

	static GameObject Child(string name, GameObject parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>The menu kit's back button: its Click closes the screen it is on.</summary>
	class BackButton : MonoBehaviour
	{
		public void Click() { transform.parent.gameObject.SetActive(false); }
	}

	/// <summary>The wall's install check of that offer, caught before it has run.</summary>
	static CheckAppInstalled Checker(string id)
	{
		// Polls up to ten frames for the check whose customParam is the offer id, and returns null
		// if none has appeared by then.
		for (int i = 0; i < 10; i++)
		{
			var found = ((CheckAppInstalled[])UnityEngine.Object.FindObjectsOfType(typeof(CheckAppInstalled))).FirstOrDefault(c => c.customParam == id);
			if (found) return found;
			Engine.Frames(1);
		}
		return null;
	}

	/// <summary>The Android answer "installed", which off Android only a test can give.</summary>
	static void AnswerInstalled(CheckAppInstalled check)
	{
		// The component is disabled first so its own Unity update callbacks stop. Then the result
		// is set and the wall's callback is invoked with the check as its only argument.
		check.enabled = false;
		check.isInstalled = true;
		check.resultCallback.Call(new object[] { check });
	}

	/// <summary>Each listed row: name, install info, button text.</summary>
	string[] Rows()
	{
		// One frame lets the list build its rows after the screen opens or an offer changes. A row
		// reads, say, "Star Miner / Installed: get your 100 gold! / Get reward".
		Engine.Frames(1);
		return list.anchorItems.transform.Cast<Transform>().Select(t => t.Find("Name").GetComponent<TextMesh>().text + " / "
			+ t.Find("InstallInfo").GetComponent<TextMesh>().text + " / " + t.Find("Button/Text").GetComponent<TextMesh>().text).ToArray();
	}

	static string Shipped() { return File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "config.txt")); }

	[Fact]
	public void TheWallListsTheConfiguredOffersAndRewardsAnInstalledOneOnce()
	{
		var log = new StringWriter();
		TextWriter stderr = Console.Error;
		// OpenURL is expected in the engine's standard-error output, so stderr is captured here
		// and restored in finally for later tests.
		Console.SetError(log);
		try
		{
			MainMenu(Shipped());
			AnswerInstalled(Checker("starminer"));
			Engine.Frames(3);
			Assert.True(openButton.activeSelf);

			list.gameObject.SetActive(true);
			Assert.Equal(new[] { "Star Miner / Installed: get your 100 gold! / Get reward", "Asteroid Racer / Install and get 50 gold / Install" }, Rows());
			// Index 7 is past the two rows and changes nothing. Index 0, the installed Star Miner,
			// pays 100 gold, stores it and drops its row.
			list.OnClickInstall(7);
			list.OnClickInstall(0);
			Assert.Equal(new[] { "Asteroid Racer / Install and get 50 gold / Install" }, Rows());
			Assert.Equal(100, ObscuredPrefs.GetInt("OfferRewarded_starminer"));
			Assert.True(openButton.activeSelf);

			// Asteroid Racer is not installed, so its click opens the store page instead. It pays
			// nothing and leaves its row as it was.
			list.OnClickInstall(0);
			Engine.Run(1f);
			Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.asteroidracer", log.ToString());
			Assert.False(ObscuredPrefs.HasKey("OfferRewarded_asteroidracer"));
			Assert.Equal(new[] { "Asteroid Racer / Install and get 50 gold / Install" }, Rows());
		}
		finally { Console.SetError(stderr); }

		// The next start: the reward is kept, so that offer is neither checked nor listed again.
		PlayerPrefs.Save();
		// The preferences are saved first, so the reward survives the reset.
		Engine.Reset(dataFolder);
		MainMenu(Shipped());
		Assert.NotNull(Checker("asteroidracer"));
		// Checker has already waited frames for the other offer, so this single search shows that
		// no check was made for the paid offer.
		Assert.Null(((CheckAppInstalled[])UnityEngine.Object.FindObjectsOfType(typeof(CheckAppInstalled))).FirstOrDefault(c => c.customParam == "starminer"));
		Engine.Frames(3);
		list.gameObject.SetActive(true);
		Assert.Equal(new[] { "Asteroid Racer / Install and get 50 gold / Install" }, Rows());
	}

	[Fact]
	public void OffersFollowTheStoreAndLanguageAndOffAndroidNoneIsInstalled()
	{
		Trl.SetLanguage("PL");
		// The first offer ends with goldReward 0, though the config gives 10 before its ID line
		// and "many" after it, and the missing-ID error is expected in Engine.errors. The second
		// offer has only an AmazonAppstoreBundleID and is not listed. The first is listed with its
		// GoogleBundleID and its PL name.
		MainMenu("OfferWall_Reward=10\nOfferWall_ID=one\nOfferWall_Name_PL=Jeden\nOfferWall_Name_EN=One\n"
			+ "OfferWall_GoogleBundleID=com.example.one\nOfferWall_AmazonAppstoreBundleID=com.example.one.amazon\nOfferWall_Reward=many\n"
			+ "OfferWall_ID=amazon\nOfferWall_Name_EN=Amazon only\nOfferWall_AmazonAppstoreBundleID=com.example.amazon\n");
		Engine.Frames(5);

		OfferWallItem offer = Assert.Single(OfferWall.instance.GetOfferItems());
		Assert.Equal(("one", "Jeden", "com.example.one", 0), (offer.id, offer.name, offer.bundleID, offer.goldReward));
		// This test gives no answer, and off Android the wall still records a not-installed result
		// and finishes initializing.
		Assert.True(offer.installedCheckReceived);
		Assert.False(offer.installed);
		Assert.True(OfferWall.instance.IsInitializationFinished());
		Assert.True(openButton.activeSelf);
		Assert.Contains("Missing OfferWall_ID in GameConfig", Engine.errors);
	}

	[Fact]
	public void OnTheFirstDayTheWallStaysHidden()
	{
		MainMenu(Shipped(), newPlayer: true);
		Engine.Frames(5);

		Assert.False(openButton.activeSelf);
		Assert.Empty(OfferWall.instance.GetOfferItems());
		// The first-start time is written on this first run, and it begins with today's date.
		Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), ObscuredPrefs.GetString("OfferWall_FirstTime"));
	}

	[Fact]
	public void TheLastRewardClosesTheWall()
	{
		MainMenu("OfferWall_ID=one\nOfferWall_Name_EN=One\nOfferWall_GoogleBundleID=com.example.one\nOfferWall_Reward=5\n");
		AnswerInstalled(Checker("one"));
		Engine.Frames(3);
		list.gameObject.SetActive(true);

		// Paying the only offer leaves none to show, so within a frame both the list screen and
		// the open button are hidden.
		list.OnClickInstall(0);
		Engine.Frames(1);

		Assert.False(list.gameObject.activeSelf);
		Assert.False(openButton.activeSelf);
		Assert.Equal(5, ObscuredPrefs.GetInt("OfferRewarded_one"));
	}
}
