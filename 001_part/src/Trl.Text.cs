using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class Trl {
    /// <summary>
    /// The language whose keys lie over the English ones in data ("" when data holds English
    /// alone).
    /// </summary>
    [NonSerializedAttribute]
    static string onTop = string.Empty;

    // --------------------------------------------------------------------------
    /// <summary>
    /// The text of the key with its markers {0}, {1}, ... replaced by the arguments in turn.
    /// </summary>
    public static string GetFormat(string key, params string[] args) {
        string text = Get(key);
        for(int i = 0; i < args.Length; i++)
            text = text.Replace("{"+i+"}", args[i]);
        return text;
    }

    // --------------------------------------------------------------------------
    /// <summary>
    /// Fills data from a language file: "key=value" a line, and a line starting with a space goes
    /// on the value before it, after a line break (the form that Test prints). English, loaded
    /// first, starts a new table; another language goes over English, so its missing keys keep
    /// the English text. When data holds no English yet, or another language over it, English is
    /// laid first again, so nothing of an earlier language stays.
    /// </summary>
    static void SetLanguageFromText(string text, bool reportDuplicates) {
        // English stands alone, and so does the checking load of Test (a language loaded with
        // duplicates reported into an empty table), which is compared with English key by key.
        if(current == "EN" || (data == null && reportDuplicates)) {
            data = new Hashtable();
        }
        else if(data == null || onTop.Length > 0) {
            data = new Hashtable();
            Fill(GameConfig.GetLanguageData("EN"), false);
        }
        Fill(text, reportDuplicates);
        onTop = current == "EN" ? string.Empty : current;
    }

    // --------------------------------------------------------------------------
    static void Fill(string text, bool reportDuplicates) {
        HashSet<string> seen = new HashSet<string>();
        string lastKey = null;
        foreach(string raw in text.Split('\n')) {
            string line = raw.TrimEnd('\r').TrimStart('\uFEFF');
            if(line.Length == 0)
                continue;

            if(line[0] == ' ') {
                // continuation of the value before
                if(lastKey != null)
                    data[lastKey] = (data[lastKey] as string) + "\n" + line.Substring(1);
                continue;
            }

            int eq = line.IndexOf('=');
            if(eq <= 0) {
                lastKey = null;
                continue;
            }
            string key = line.Substring(0, eq);
            if(!seen.Add(key) && reportDuplicates)
                Debug.Log("Trl: duplicated key "+key);
            data[key] = line.Substring(eq + 1);
            lastKey = key;
        }
    }
}
