/*
 * Keeps the localization table as static state: a Hashtable of key-to-text pairs for one language
 * code, loaded from GameConfig's language data. Get and Has call Init on first use. Init clears
 * the saved choice when the system language has changed since the last run, and resolves the code
 * from the saved choice, else the system language, else EN when no data exists. It loads EN, then
 * the chosen language, and saves the choice. SetLanguage and SetDownloadedLanguage reload the
 * table later, and the downloaded path also retranslates every Subtitle.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public partial class Trl : MonoBehaviour {
    [NonSerializedAttribute]
    public static bool changed = false;
    [NonSerializedAttribute]
    static Hashtable data;
    [NonSerializedAttribute]
    static bool initialized = false;
    [NonSerializedAttribute]
    static string current = string.Empty;
    [NonSerializedAttribute]
    public static bool updatedCHangedSystemLanguageID = false;

    // --------------------------------------------------------------------------
    public static string GetSystemLanguageID() {
        // Maps the OS language to the two-letter code used to find language data; Unknown and any
        // language not listed give EN.
        SystemLanguage systemLanguage = Application.systemLanguage;
        string sysLan = "EN";
        switch (systemLanguage) {
            case SystemLanguage.Afrikaans: sysLan = "AF"; break;
            case SystemLanguage.Arabic: sysLan = "AR"; break;
            case SystemLanguage.Basque: sysLan = "BS"; break;
            case SystemLanguage.Belarusian: sysLan = "BL"; break;
            case SystemLanguage.Bulgarian: sysLan = "BG"; break;
            case SystemLanguage.Catalan: sysLan = "CL"; break;
            case SystemLanguage.Chinese: sysLan = "CH"; break;
            case SystemLanguage.Czech: sysLan = "CZ"; break;
            case SystemLanguage.Danish: sysLan = "DN"; break;
            case SystemLanguage.Dutch: sysLan = "NL"; break;
            case SystemLanguage.English: sysLan = "EN"; break;
            case SystemLanguage.Estonian: sysLan = "ES"; break;
            case SystemLanguage.Faroese: sysLan = "FA"; break;
            case SystemLanguage.Finnish: sysLan = "FI"; break;
            case SystemLanguage.French: sysLan = "FR"; break;
            case SystemLanguage.German: sysLan = "GE"; break;
            case SystemLanguage.Greek: sysLan = "GR"; break;
            case SystemLanguage.Hebrew: sysLan = "IL"; break;
            case SystemLanguage.Icelandic: sysLan = "IC"; break;
            case SystemLanguage.Indonesian: sysLan = "IN"; break;
            case SystemLanguage.Italian: sysLan = "IT"; break;
            case SystemLanguage.Japanese: sysLan = "JP"; break;
            case SystemLanguage.Korean: sysLan = "KO"; break;
            case SystemLanguage.Latvian: sysLan = "LV"; break;
            case SystemLanguage.Lithuanian: sysLan = "LT"; break;
            case SystemLanguage.Norwegian: sysLan = "NO"; break;
            case SystemLanguage.Polish: sysLan = "PL"; break;
            case SystemLanguage.Portuguese: sysLan = "PT"; break;
            case SystemLanguage.Romanian: sysLan = "RO"; break;
            case SystemLanguage.Russian: sysLan = "RU"; break;
            case SystemLanguage.SerboCroatian: sysLan = "SC"; break;
            case SystemLanguage.Slovak: sysLan = "SK"; break;
            case SystemLanguage.Slovenian: sysLan = "SL"; break;
            case SystemLanguage.Spanish: sysLan = "ES"; break;
            case SystemLanguage.Swedish: sysLan = "SE"; break;
            case SystemLanguage.Thai: sysLan = "MA"; break; 
            case SystemLanguage.Turkish: sysLan = "TR"; break;
            case SystemLanguage.Ukrainian: sysLan = "UA"; break;
            case SystemLanguage.Vietnamese: sysLan = "VT"; break;
            case SystemLanguage.Hungarian: sysLan = "HU"; break;
            case SystemLanguage.Unknown: sysLan = "EN"; break;
        }
        return sysLan;
    }

    // --------------------------------------------------------------------------
    public static void UpdateChangedSystemLanguageID() {
        // Runs at most once per session, guarded by the static flag.
        if(updatedCHangedSystemLanguageID)
            return;
        updatedCHangedSystemLanguageID = true;

        string systemLanguageID = GetSystemLanguageID();
        
        // On a first run nothing is deleted and only the current ID is stored below.
        if(PlayerPrefs.HasKey("LastSystemLanguageID")) {
            string lastID = PlayerPrefs.GetString("LastSystemLanguageID");
            if(lastID != systemLanguageID) {
                
                // delete language selection and checked forever data to it is able to check and use newly installed/updated language data again
                PlayerPrefs.DeleteKey(GameConfig.languagePlayerProfileKey);
                // Both the old and the new ID's checked keys are removed; a switch from FR to GE
                // removes the prefix+"FR_syschecked" and prefix+"GE_syschecked" keys.
                PlayerPrefs.DeleteKey(GameConfig.languageFilePrefix + lastID + "_syschecked");
                PlayerPrefs.DeleteKey(GameConfig.languageFilePrefix + systemLanguageID + "_syschecked");

            }
        }

        // Stored on every run so that the next run has a value to compare against.
        PlayerPrefs.SetString("LastSystemLanguageID", systemLanguageID);
    }

    // --------------------------------------------------------------------------
    public static void Test(string lan) {
        // Loads EN and keeps its table, then resets data, initialized and current so that the
        // second SetLanguage call does not return early and loads lan separately.
        Trl.SetLanguage("EN",true,false);
        Hashtable english = data;
        data = null;
        initialized = false;
        current = string.Empty;

        Trl.SetLanguage(lan,true,false);

        int problems = 0;
        string missing = string.Empty;
        // First pass: keys present in lan but absent from EN are logged as extra.
        foreach(DictionaryEntry de in data) {
            if(!(english.ContainsKey(de.Key))) {
                missing += de.Key+"\n";
                problems++;
            }
        }
        if(problems > 0)
            Debug.Log("----------- loc "+lan+" - "+problems+" extra keys:\n"+missing);

        missing = string.Empty;
        string complete = string.Empty;
        problems = 0;
        // Second pass: keys in EN that lan lacks, logged with their English text, each newline in
        // the value followed by a space.
        foreach(DictionaryEntry de in english) {
            if(!(data.ContainsKey(de.Key))) {
                missing += de.Key+"\n";
                complete += de.Key+"="+(de.Value as string).Replace("\n","\n ")+"\n";
                problems++;
            }
        }
        if(problems > 0)
            Debug.Log("----------- loc "+lan+" - "+problems+" missing keys:\n"+missing+"\n\n----------- Full\n"+complete);

        // Leaves the table unloaded, so the next Get or Has goes through Init again.
        data = null;
        initialized = false;
        current = string.Empty;
    }

    // --------------------------------------------------------------------------
    public static bool LoadTestedLocalization() {
        return false;
    }

    // --------------------------------------------------------------------------
    public static void Init() {
        // LoadTestedLocalization returns false, so the else branch runs.
        if(LoadTestedLocalization())
            initialized = true;
		else {
            UpdateChangedSystemLanguageID();
            // Read before EN is loaded, because SetLanguage below sets current to EN and this call
            // would then return EN.
            string lan = GetCurrentLanguageCode();

            // set EN first
            Trl.SetLanguage("EN",true,false);

            // set current language to the one we want
            if(lan != "EN")
                Trl.SetLanguage(lan,false,false);

            // Saves the resolved code, which is EN when the saved or system code had no data.
            PlayerPrefs.SetString(GameConfig.languagePlayerProfileKey,lan);
            PlayerPrefs.Save();
        }
    }

    // --------------------------------------------------------------------------
    public static string GetCurrentLanguageCode() {
        // Once a language is loaded, current takes precedence over the saved preference.
        if(current.Length > 0)
            return current;

        string lan = null;
        if(PlayerPrefs.HasKey(GameConfig.languagePlayerProfileKey))
            lan = PlayerPrefs.GetString(GameConfig.languagePlayerProfileKey);
        else
            lan = Trl.GetSystemLanguageID();

        // Falls back to EN when no data exists for the code, for example a system code of KO with
        // no KO data.
        if(!(GameConfig.HaveLanguageData(lan)))
            lan = "EN";

        return lan;
    }

    // --------------------------------------------------------------------------
    public static void Reload() {
        Debug.Log("Trl.Reload()");
        // Clearing initialized makes GetLanguage run Init, which reloads EN and the current code.
        // The final SetLanguage then returns early, because the code equals current.
        initialized = false;
        data = null;
        Trl.SetLanguage(GetLanguage());
    }

    // --------------------------------------------------------------------------
    public static string GetLanguage() {
        if(!initialized)
            Init();
        return current;
    }

    // --------------------------------------------------------------------------
    public static void SetLanguage(string lan) {
        // The choice is saved before loading, so it persists even when the load finds no data and
        // the old language stays.
        PlayerPrefs.SetString(GameConfig.languagePlayerProfileKey,lan);
        PlayerPrefs.Save();
        Trl.SetLanguage(lan,false,false);
    }

    // --------------------------------------------------------------------------
    public static void SetDownloadedLanguage(string lan, bool setInPrefs) {

        // Ensures an EN table is loaded before the downloaded language.
        if(!initialized)
            Trl.SetLanguage("EN",true,false);

        if(setInPrefs) {
            PlayerPrefs.SetString(GameConfig.languagePlayerProfileKey,lan);
            PlayerPrefs.Save();
        }

        // setIfIsCurrent forces a reload even when lan is already current, so newly downloaded
        // data replaces the loaded text.
        Trl.SetLanguage(lan,false,true);

        //all scene UI localization elements
        Subtitle[] subtitles = (Subtitle[])Resources.FindObjectsOfTypeAll(typeof(Subtitle));
        // FindObjectsOfTypeAll also returns inactive objects, so hidden subtitles are retranslated
        // too.
        foreach(Subtitle subtitle in subtitles)
            subtitle.Translate();
    }

    // --------------------------------------------------------------------------
    static void SetLanguage(string lan, bool reportDuplicates, bool setIfIsCurrent) {
        // Skips the work when this code is already loaded, unless setIfIsCurrent forces it.
        if(initialized && lan == current && !setIfIsCurrent)
            return;
        
        // Both flags are set even when no data is found below, so Get and Has will not call Init
        // again.
        changed = true;
        initialized = true;

        string langText = GameConfig.GetLanguageData(lan);

        // With empty data, the previous language and table stay in place.
        if(langText.Length == 0) {
            Debug.Log("Trl.SetLanguage "+lan+" no langauge data -> not changing");
        }
        else {
            current = lan;
            
            //--------------------- line break
            if(current == "CH")
                MUI_data.lineBreak = false;
            else
                MUI_data.lineBreak = true;

            // translate text
            Trl.SetLanguageFromText(langText, reportDuplicates);
        }
    }

    // --------------------------------------------------------------------------
    public static bool Has(string key) {
        if(!initialized)
            Init();
        return data.ContainsKey(key);
    }

    // --------------------------------------------------------------------------
    public static string Get(string key) {
        if(!initialized)
            Init();
        if(data.ContainsKey(key)) {
            string ret = data[key] as string;
            return(ret);
        }
        // A missing key returns the key itself; Get("menu_start") gives "menu_start" when no
        // translation exists.
        return(key);
    }
}
