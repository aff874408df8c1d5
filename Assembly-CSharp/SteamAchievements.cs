/*
 * Wraps the Steamworks user-stats calls that set, read and clear achievements, keyed by an
 * Achievements enum that GetAchievementID maps to Steam ID strings. Awake keeps one persistent
 * instance, and only when SteamManager reports that Steam is initialized. While no instance
 * exists, the static methods log and return, or report the achievement as locked. Each set or
 * clear is followed by StoreStats. Unlocking any of the five Wilson achievements re-checks all
 * five and unlocks WilsonAll once every one is set.
 */
using UnityEngine;
using Steamworks;

public class SteamAchievements : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake that runs with Steam initialized; a non-null value is what lets the
    /// static methods reach Steam.
    /// </summary>
    static SteamAchievements instance;
    private CGameID m_gameID;

    private void Awake()
    {
        if (!SteamManager.Initialized)
        {
            // Without Steam the object is deactivated and instance stays null, so later calls log
            // and return instead of touching Steam.
            gameObject.SetActive(false);
            return;
        }
        if (instance != null)
        {
            // A later copy destroys itself, so only the first instance survives scene loads.
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void UnlockAchievement(Achievements achieve)
    {
        if (instance == null)
        { Debug.Log("No instance set up"); return; }

        string achieveID = GetAchievementID(achieve);
        // The Steam write is skipped when the achievement is already unlocked, but the Wilson
        // check below still runs either way.
        if (!CheckIfUnlocked(achieveID))
        {
            SteamUserStats.SetAchievement(achieveID);
            SteamUserStats.StoreStats();
        }

        // Any WilsonN unlock then checks all five; WilsonAll follows once all five are unlocked.
        switch (achieve)
        {
            case Achievements.Wilson1:
            case Achievements.Wilson2:
            case Achievements.Wilson3:
            case Achievements.Wilson4:
            case Achievements.Wilson5:
                Achievements[] achieves = { Achievements.Wilson1, Achievements.Wilson2, Achievements.Wilson3, Achievements.Wilson4, Achievements.Wilson5 };
                if (AllCompleted(achieves))
                {
                    // This recursive call passes WilsonAll, which has no case in the switch, so
                    // recursion stops after one level.
                    UnlockAchievement(Achievements.WilsonAll);
                }
                break;
        }
    }

    public static bool CheckIfUnlocked(string achievementID)
    {
        if (instance == null)
        { Debug.Log("No instance set up"); return false; }

        bool unlocked = false;

        SteamUserStats.GetAchievement(achievementID, out unlocked);

        return unlocked;
    }

    public static void LockAchievement(Achievements achieve)
    {
        string achieveID = GetAchievementID(achieve);
        if (CheckIfUnlocked(achieveID))
        {
            SteamUserStats.ClearAchievement(achieveID);
            SteamUserStats.StoreStats();
            Debug.Log("Locked Achievement " + achieveID);
        }
    }

    public static void LockAllAchievements()
    {
        // Walks indices 0 to count-1, casts each one to Achievements, and clears whichever ones
        // are currently unlocked.
        for (int i = 0; i < System.Enum.GetValues(typeof(Achievements)).Length; i++)
        {
            LockAchievement((Achievements)i);
        }
    }

    /// <summary>
    /// Any value without a case maps to an empty string.
    /// </summary>
    static string GetAchievementID(Achievements achieve)
    {
        switch (achieve)
        {
            case Achievements.Level1:
                return "LEVEL_1_COMPLETE";
            case Achievements.Level2:
                {
                    return "LEVEL_2_COMPLETE";
                }
            case Achievements.Level3:
                {
                    return "LEVEL_3_COMPLETE";
                }
            case Achievements.Level4:
                {
                    return "LEVEL_4_COMPLETE";
                }
            case Achievements.Level5:
                {
                    return "LEVEL_5_COMPLETE";
                }
            case Achievements.Wilson1:
                {
                    return "WILSON1";
                }
            case Achievements.Wilson2:
                {
                    return "WILSON2";
                }
            case Achievements.Wilson3:
                {
                    return "WILSON3";
                }
            case Achievements.Wilson4:
                {
                    return "WILSON4";
                }
            case Achievements.Wilson5:
                {
                    return "WILSON5";
                }
            case Achievements.WilsonAll:
                {
                    return "WILSON_ALL";
                }
            default:
                {
                    return string.Empty;
                }
        }
    }

    /// <summary>
    /// Returns false at the first achievement Steam reports as locked; an empty array returns true.
    /// </summary>
    static bool AllCompleted(Achievements[] achieves)
    {
        string achieveID = string.Empty;
        for (int i = 0; i < achieves.Length; i++)
        {
            achieveID = GetAchievementID(achieves[i]);
            if (!CheckIfUnlocked(achieveID))
            {
                return false;
            }
        }

        return true;
    }
}
