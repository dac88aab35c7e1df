/*
 * Tests the text lookups of Trl and the key=value reading of GameConfig against the repository's
 * shipped StreamingAssets folder and a server folder beside it, with no running game. The
 * constructor points Application.streamingAssetsPath at the shipped folder, sets the system
 * language to English and resets both static classes, and Dispose puts the path back, so every
 * test starts from the shipped files. Download tests add a GameConfig with a serverUrl and let
 * frames pass before asserting. Languages kept in PlayerPrefs, GameConfig.instance and the Trl
 * state are static and shared, which is why each reset runs before a test.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>
/// Trl reading the language files, and GameConfig: the shipped configuration and language files,
/// and the download from serverUrl.
/// </summary>
public class LanguageAndConfigTests : EngineTest
{
    /// <summary>
    /// ThisFile returns this source file's path, its directory is tests/Game.Tests, and the two
    /// ".." steps climb to the repository root that holds 001_part and Host.
    /// </summary>
    static readonly string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(ThisFile()), "..", ".."));
    static readonly string shippedFolder = Path.Combine(root, "001_part", "StreamingAssets");
    static readonly string serverFolder = Path.Combine(root, "Host", "server");

    /// <summary>
    /// The compiler fills the CallerFilePath argument at the call site, so the folders rest on
    /// where the file was built, not on the working directory of the test run.
    /// </summary>
    static string ThisFile([CallerFilePath] string path = "") { return path; }

    readonly string streamingAssetsBefore = Application.streamingAssetsPath;

    public LanguageAndConfigTests()
    {
        // The path and language are set before the resets so that anything the reset objects read
        // comes from the shipped folder in English.
        Application.streamingAssetsPath = shippedFolder;
        Application.systemLanguage = SystemLanguage.English;
        ResetGameConfig();
        ResetTrl();
    }

    public override void Dispose()
    {
        Application.streamingAssetsPath = streamingAssetsBefore;
        // The language goes back to English, not to a captured value.
        Application.systemLanguage = SystemLanguage.English;
        GameConfig.instance = null;
        base.Dispose();
    }

    /// <summary>A GameConfig that wakes starts a new download attempt: nothing downloaded yet.</summary>
    static void ResetGameConfig()
    {
        // The instance is cleared before the new component wakes, and the object is then destroyed
        // at once; ShippedValuesAreReadBeforeAnyGameConfigWakes relies on instance being null
        // afterwards.
        GameConfig.instance = null;
        var go = new GameObject("reset");
        go.AddComponent<GameConfig>();
        UnityEngine.Object.DestroyImmediate(go);
    }

    /// <summary>Trl.Test leaves Trl uninitialized, so the next lookup loads the languages again.</summary>
    static void ResetTrl()
    {
        // Cleared before Trl.Test so every test starts with the same value of this flag.
        Trl.updatedCHangedSystemLanguageID = false;
        Trl.Test("EN");
    }

    static GameConfig StartGameConfig(string serverUrl)
    {
        var go = new GameObject("GameConfig");
        var config = go.AddComponent<GameConfig>();
        // serverUrl is set only after AddComponent has returned, and the two frames that follow
        // are what let the download run and finish before the tests assert on it.
        config.serverUrl = serverUrl;
        Engine.Frames(2);
        return config;
    }

    /// <summary>
    /// Writes one file into a new folder under dataFolder and returns that folder, for use as a
    /// streaming assets path or as a server.
    /// </summary>
    string WriteFolder(string name, string fileName, string text)
    {
        string folder = Path.Combine(dataFolder, name);
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, fileName), text);
        return folder;
    }

    // ---------------------------------------------------------------- Trl

    [Fact]
    public void LinesStartingWithASpaceContinueTheValue()
    {
        Assert.Equal("Start", Trl.Get("tStart"));
        Assert.Equal("Shield regeneration: {0}\nMax speed: {1}", Trl.Get("tEnergyParam"));
        // A line that starts with a space continues the previous value: the line break is kept as
        // "\n" and the leading space is dropped.
        Assert.Equal("#Commander\nWelcome aboard, pilot.\nFirst learn to steer your ship.", Trl.Get("tM2_C1"));
    }

    [Fact]
    public void AnotherLanguageKeepsEnglishForItsMissingKeys()
    {
        // PL keeps its own texts and falls back to English for keys its file lacks; a key no
        // language has comes back as the key itself, and Has reports false for it.
        Trl.SetLanguage("PL");

        Assert.Equal("PL", Trl.GetLanguage());
        Assert.Equal("Ustawienia", Trl.Get("tSettings"));
        Assert.Equal("Regeneracja tarczy: {0}\nPrędkość maks.: {1}", Trl.Get("tEnergyParam"));
        Assert.Equal("Ship upgrades", Trl.Get("tUpgrades"));
        Assert.Equal("tNoSuchKey", Trl.Get("tNoSuchKey"));
        Assert.False(Trl.Has("tNoSuchKey"));

        Trl.SetLanguage("EN");
        Assert.Equal("Settings", Trl.Get("tSettings"));
    }

    [Fact]
    public void GetFormatFillsItsArgumentsInOrder()
    {
        Assert.Equal("Shield regeneration: x3\nMax speed: 60", Trl.GetFormat("tEnergyParam", "x3", "60"));
        Assert.Equal("Destroy the satellites: 5 left", Trl.GetFormat("tM2_1", "5"));
        // An unknown key is returned unchanged and its arguments are ignored.
        Assert.Equal("tNoSuchKey", Trl.GetFormat("tNoSuchKey", "5"));
    }

    [Fact]
    public void AKeptLanguageFileServesAndItsDuplicatedKeysAreReported()
    {
        // A language kept in PlayerPrefs under languageFilePrefix plus its code, with a "_version"
        // entry beside it, counts as available. tStart appears twice and the later value wins
        // ("Los!"); " Zwei" continues tCredits, which gives "Eins\nZwei".
        PlayerPrefs.SetString(GameConfig.languageFilePrefix + "XX", "tStart=Los\ntStart=Los!\ntCredits=Eins\n Zwei\n");
        PlayerPrefs.SetString(GameConfig.languageFilePrefix + "XX_version", "1");
        Assert.True(GameConfig.HaveLanguageData("XX"));

        // Console.Error is redirected to catch the duplicate-key report and restored in finally,
        // so a throw cannot leave it redirected.
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { Trl.Test("XX"); }
        finally { Console.SetError(error); }
        Assert.Contains("duplicated key tStart", log.ToString());

        Trl.SetLanguage("XX");
        Assert.Equal("Los!", Trl.Get("tStart"));
        Assert.Equal("Eins\nZwei", Trl.Get("tCredits"));
        Assert.Equal("Settings", Trl.Get("tSettings"));
    }

    // ---------------------------------------------------------------- GameConfig: shipped files

    [Fact]
    public void ShippedValuesAreReadBeforeAnyGameConfigWakes()
    {
        // With no instance, the static getters still read the shipped config.txt; a missing key
        // gives "", and the download counts as not finished.
        Assert.Null(GameConfig.instance);
        Assert.Equal("1.0", GameConfig.GetApplicationVersion());
        Assert.StartsWith("https://", GameConfig.GetConfigValue("UpdatesLink_Google"));
        Assert.False(GameConfig.GetConfigValueAsBool("MultiplayerNotCheckCheatingValues"));
        Assert.Equal("", GameConfig.GetConfigValue("NoSuchKey"));
        Assert.Equal("", GameConfig.GetNewerApplicationVersionAvailable());
        Assert.False(GameConfig.IsConfigDownloadAttemptFinished());
    }

    [Fact]
    public void ConfigRules_BoolsAndKeysStartingWithAPrefixInFileOrder()
    {
        // NewestVersion 1.10 against ApplicationVersion 1.9 is reported as newer, so the parts are
        // compared as numbers (10 > 9) rather than as decimals (1.10 < 1.9). "true" and "1" read
        // as true, while "no" and a missing key read as false. The prefix listing keeps file order
        // and both OfferWall_ID entries.
        Application.streamingAssetsPath = WriteFolder("assets", "config.txt",
            "ApplicationVersion=1.9\nNewestVersion=1.10\nA=true\nB=1\nC=no\nOfferWall_ID=one\nOther=x\nOfferWall_Reward=5\nOfferWall_ID=two\n");

        Assert.True(GameConfig.GetConfigValueAsBool("A"));
        Assert.True(GameConfig.GetConfigValueAsBool("B"));
        Assert.False(GameConfig.GetConfigValueAsBool("C"));
        Assert.False(GameConfig.GetConfigValueAsBool("Missing"));
        Assert.Equal("1.10", GameConfig.GetNewerApplicationVersionAvailable());

        TwoStringArrays offers = GameConfig.GetConfigKeysAndValuesStartingWith("OfferWall_");
        Assert.Equal(new[] { "OfferWall_ID", "OfferWall_Reward", "OfferWall_ID" }, offers.array1);
        Assert.Equal(new[] { "one", "5", "two" }, offers.array2);
    }

    [Fact]
    public void ShippedLanguages()
    {
        Assert.True(GameConfig.HaveLanguageData("EN"));
        Assert.Contains("tStart=Start", GameConfig.GetLanguageData("EN"));
        Assert.True(GameConfig.HaveLanguageData("PL"));
        // GE is not shipped: HaveLanguageData is false and GetLanguageData gives "".
        Assert.False(GameConfig.HaveLanguageData("GE"));
        Assert.Equal("", GameConfig.GetLanguageData("GE"));

        LocalizationInfo[] info = GameConfig.GetLocalizationsInfo();
        Assert.Equal(new[] { "EN", "PL" }, Array.ConvertAll(info, i => i.languageCode));
        Assert.Equal("Polski", info[1].name);
        Assert.Equal("1", info[1].version);
        Assert.Equal("lang_PL.txt", info[1].fileName);
    }

    // ---------------------------------------------------------------- GameConfig: the download

    [Fact]
    public void ADownloadedConfigTakesEffect()
    {
        // The server folder is passed as a file URI. It adds GE after EN and PL, leaves the
        // application version at 1.0 and announces no newer version. No new-language offer
        // appears, because the system language is English.
        StartGameConfig(new Uri(serverFolder).AbsoluteUri);

        Assert.True(GameConfig.IsConfigDownloadAttemptFinished());
        Assert.True(GameConfig.IsCurrentConfigDownloadConnectionSucceeded());
        Assert.Equal(new[] { "EN", "PL", "GE" }, Array.ConvertAll(GameConfig.GetLocalizationsInfo(), i => i.languageCode));
        Assert.Equal("1.0", GameConfig.GetApplicationVersion());
        Assert.Equal("", GameConfig.GetNewerApplicationVersionAvailable());
        Assert.False(GameConfig.HaveNewLanguageInfo());
    }

    [Fact]
    public void ANewerVersionOnTheServerIsAnnounced()
    {
        // Here the server is a plain folder path, not a URI; its values replace the shipped ones.
        string server = WriteFolder("server", "config.txt", "NewestVersion=1.2\nUpdatesLink_Google=https://example.com/game\n");
        StartGameConfig(server);

        Assert.True(GameConfig.IsCurrentConfigDownloadConnectionSucceeded());
        Assert.Equal("1.2", GameConfig.GetNewerApplicationVersionAvailable());
        Assert.Equal("https://example.com/game", GameConfig.GetConfigValue("UpdatesLink_Google"));
    }

    [Fact]
    public void AFailedDownloadLeavesTheShippedConfig()
    {
        // The folder does not exist: the attempt finishes without success and the shipped language
        // list and links stay.
        StartGameConfig(Path.Combine(dataFolder, "no-server"));

        Assert.True(GameConfig.IsConfigDownloadAttemptFinished());
        Assert.False(GameConfig.IsCurrentConfigDownloadConnectionSucceeded());
        Assert.Equal(new[] { "EN", "PL" }, Array.ConvertAll(GameConfig.GetLocalizationsInfo(), i => i.languageCode));
        Assert.StartsWith("https://", GameConfig.GetConfigValue("UpdatesLink_Google"));
        Assert.False(GameConfig.HaveNewLanguageInfo());
    }

    [Fact]
    public void ANewLanguageForTheSystemLanguageIsOfferedOnceAndTaken()
    {
        // With a German system language and no shipped GE file, Trl falls back to EN before the
        // download.
        Application.systemLanguage = SystemLanguage.German;
        ResetTrl();
        Assert.Equal("EN", Trl.GetLanguage());

        GameConfig config = StartGameConfig(new Uri(serverFolder).AbsoluteUri);
        Assert.True(GameConfig.HaveNewLanguageInfo());
        // Reading the message consumes the offer, so HaveNewLanguageInfo turns false right after.
        Assert.Equal("Deutsche Texte sind verfügbar. Jetzt verwenden?", GameConfig.GetNewLanguageInfoMessage());
        Assert.False(GameConfig.HaveNewLanguageInfo());

        // Applying takes two frames; then GE is active, kept as language data, saved under
        // languagePlayerProfileKey, and still falls back to English for tUpgrades.
        config.OnApplyNewLanguageChange();
        Engine.Frames(2);

        Assert.Equal("GE", Trl.GetLanguage());
        Assert.Equal("Einstellungen", Trl.Get("tSettings"));
        Assert.Equal("Ship upgrades", Trl.Get("tUpgrades"));
        Assert.True(GameConfig.HaveLanguageData("GE"));
        Assert.Equal("GE", PlayerPrefs.GetString(GameConfig.languagePlayerProfileKey));
    }
}
