/*
 * Keeps the ship's upgrade levels in one static array indexed by upgradeFlags, with per-flag level
 * caps and per-level effect values in parallel tables. Callers read a level or its effect, raise a
 * level by one, and subtract the total of all levels from Profile.maxMission to get free points.
 * Load and GetSave move the levels to and from a JSON object holding an upgrades array in enum
 * order.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerUpgrade
{
    [Serializable]
    public enum upgradeFlags
    {
        flySpeed,
        shieldCapacity,
        shieldReg,
        frontCannonDamage,
        frontCannonSpeed,
        backCannonDamage,
        backCannonSpeed,
        backCannonDouble,
        rocketsAmmo,
        rocketsFastAim,
        rocketsDistance,
        num
    }

    [NonSerialized]
    private static int[] upgrades = new int[(int)upgradeFlags.num];

    [NonSerialized]
    public static int[] upgradeMaxLevel = new[]
    {
        1,
        3,//upgradeFlags.shieldCapacity
        3,//upgradeFlags.shieldReg
        3,//upgradeFlags.frontCannonDamage
        3,//upgradeFlags.frontCannonSpeed
        3,//upgradeFlags.backCannonDamage
        3,//upgradeFlags.backCannonSpeed
        1,//upgradeFlags.backCannonDouble
        2,//upgradeFlags.rocketsAmmo
        1,//upgradeFlags.rocketsFastAim
        1 //upgradeFlags.rocketsDistance
    };

    [NonSerialized]
    public static float[][] upgradeEffects = new[]
    {
        new[] {10f},//upgradeFlags.flySpeed
        new[] {10f, 20f, 30f},//upgradeFlags.shieldCapacity
        new[] {15f, 25f, 40f},//upgradeFlags.shieldReg
        new[] {2f, 5f, 8f},//upgradeFlags.frontCannonDamage
        new[] {5f, 7f, 10f},//upgradeFlags.frontCannonSpeed
        new[] {2f, 5f, 8f},//upgradeFlags.backCannonDamage
        new[] {5f, 7f, 10f},//upgradeFlags.backCannonSpeed
        new[] {0f},//upgradeFlags.backCannonDouble
        new[] {2f, 5f},//upgradeFlags.rocketsAmmo
        new[] {20f},//upgradeFlags.rocketsFastAim
        new[] {50f} //upgradeFlags.rocketsDistance
    };

    public static int GetUpgrade(int flag)
    {
        return upgrades[flag];
    }

    public static float GetUpgradeValue(int flag)
    {
        // Level n reads entry n-1, so level 2 of shieldCapacity gives 20; the level must be at
        // least 1, since level 0 would index -1.
        return upgradeEffects[flag][upgrades[flag] - 1];
    }

    public static float GetUpgradePreviewValue(int flag, int upgradeCount)
    {
        // Same lookup for a level the caller picks, e.g. level 3 of frontCannonSpeed gives 10.
        return upgradeEffects[flag][upgradeCount - 1];
    }

    public static void UpgradeShip(int what)
    {
        // Raises one level by one; after three calls frontCannonDamage reads 8 from
        // upgradeEffects.
        upgrades[what]++;
    }

    public static int CountUsedUpgrades()
    {
        var sum = 0;
        for (var i = 0; i < (int) upgradeFlags.num; i++)
        {
            sum += upgrades[i];
        }

        return sum;
    }

    public static void Clear()
    {
        for (var i = 0; i < (int) upgradeFlags.num; i++)
        {
            upgrades[i] = 0;
        }
    }

    public static void Load(JSONObject json)
    {
        // Clearing first leaves at zero any flag that the saved array does not cover.
        Clear();

        var saved = json.GetField("upgrades");
        if (saved && saved.type == JSONObject.Type.ARRAY)
        {
            for (var i = 0; i < saved.Count; i++)
            {
                // Each entry is read through the JSON integer field and cast to int.
                upgrades[i] = (int) saved.list[i].i;
            }
        }
    }

    public static JSONObject GetSave()
    {
        var dataObject = new JSONObject(JSONObject.Type.OBJECT);

        var upgradesSave = new JSONObject(JSONObject.Type.ARRAY);

        for (var i = 0; i < (int) upgradeFlags.num; i++)
        {
            upgradesSave.Add(upgrades[i]);
        }

        dataObject.AddField("upgrades", upgradesSave);

        return dataObject;
    }

    /// <summary>
    /// The result is maxMission minus the sum of the given levels. For example, 7 with levels
    /// summing to 4 gives "3". The player's own levels are put back afterwards.
    /// </summary>
    public static string GetSavePreview(int maxMission, int[] upgradeFlags)
    {
        var own = upgrades;
        // The static array is swapped in so CountUsedUpgrades sums the given levels; that array
        // needs at least num entries, and the swap back must happen before anything else reads
        // upgrades.
        upgrades = upgradeFlags;
        var count = maxMission - CountUsedUpgrades();
        upgrades = own;
        return count.ToString();
    }

    public static int GetUpgradePoints()
    {
        // Free points, e.g. maxMission 5 with levels summing to 3 leaves 2.
        return Profile.maxMission - CountUsedUpgrades();
    }
}
