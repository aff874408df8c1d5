// Stand-in for Steamworks.NET and its SteamManager: no Steam client is reached. Achievements live in an
// in-memory store; StoreStats copies the local state to the stored one, as sending it to Steam would.
// Every call fails until a SteamManager object has started.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public struct CGameID { }

    public static class SteamUserStats
    {
        static readonly Dictionary<string, bool> local = new Dictionary<string, bool>();
        public static readonly Dictionary<string, bool> stored = new Dictionary<string, bool>();

        public static bool SetAchievement(string pchName) => Write(pchName, true);
        public static bool ClearAchievement(string pchName) => Write(pchName, false);

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = SteamManager.Initialized && local.TryGetValue(pchName, out bool achieved) && achieved;
            return SteamManager.Initialized;
        }

        public static bool StoreStats()
        {
            if (!SteamManager.Initialized) return false;
            foreach (KeyValuePair<string, bool> pair in local) stored[pair.Key] = pair.Value;
            return true;
        }

        static bool Write(string name, bool achieved)
        {
            if (!SteamManager.Initialized) return false;
            local[name] = achieved;
            return true;
        }
    }
}

public class SteamManager : MonoBehaviour
{
    static SteamManager instance;

    public static bool Initialized => instance;

    void Awake()
    {
        if (instance) { Destroy(gameObject); return; }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
