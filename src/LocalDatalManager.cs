/*
 * Keeps the player's saved progress and settings in ObscuredPrefs behind one scene-wide singleton.
 * Each property or helper reads or writes the store directly, with no in-memory copy. Awake
 * registers Instance. Start then checks a flag stored under the version key joined with
 * KDataVersion, and when that flag is absent it writes defaults and saves. The photo album and the
 * promoted-app list are each held as a single comma-joined string that the helpers split and
 * rebuild. Setting BestScore also updates GameManager's OverBest flag and passes the score on to
 * score reporting and achievements.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LocalDatalManager : MonoBehaviour
{
    public static LocalDatalManager Instance;

    /// <summary>
    /// Appended to KeDataVersionKey to form the first-run flag key. Raising this number makes
    /// CheckNewUser return true again, so Start rewrites the defaults over existing values.
    /// </summary>
    private static int KDataVersion = 1;

    /// <summary>
    /// Each string names one stored entry. KRole is instead used as a prefix that is joined with a
    /// role index.
    /// </summary>
    private static string KeDataVersionKey = "bNKAE8JZ";
    private static string KIsNewUser = "hKLB3MMm";
    private static string KBestScore = "0HRABfXI";
    private static string KEnableMusic = "BAYxsOfd";
    private static string KCoin = "2mNn5cvH";
    private static string KRoleIndex = "xLYRhT36";
    private static string KRole = "u3KSoYb7";
    private static string KLastGiftTime = "wfotXg8f";
    private static string KTodayGiftTimes = "4HOncHwQ";
    private static string KHasIAP = "E2mn6BMq";
    private static string KPhotoAblum = "lO0nSRsM";
    private static string KGamesNum = "lO0nSRbM";
    private static string KHasShared = "bUR6xTt7";
    private static string KHasPromotionApps = "nE3mrRAD";

    #region properties

    /// <summary>
    /// Reads true when the key has never been written.
    /// </summary>
    public bool IsNewUser
    {
        get
        {
            return ObscuredPrefs.GetBool(KIsNewUser, true);
        }
        set
        {
            ObscuredPrefs.SetBool(KIsNewUser, false);
        }
    }

    public int BestScore
    {
        get
        {
            return ObscuredPrefs.GetInt(KBestScore);
        }
        set
        {
            // Reads the stored best before writing; the score report and achievement trigger
            // below receive this game's score.
            int lastScore = ObscuredPrefs.GetInt(KBestScore);
            // Only a strictly higher score is stored. A tie keeps the stored best and sets
            // OverBest to false.
            if (value > lastScore)
            {
                ObscuredPrefs.SetInt(KBestScore, value);
                GameManager.Instance.OverBest = true;
            }
            else
            {
                GameManager.Instance.OverBest = false;
            }
            PriteRen.ReportScore(value, ConfigManager.Instance.RankId);

            AchievementsManager.Instance.TriggerByType("typePointsList", value);
        }
    }

    public int Coin
    {
        get
        {
            return ObscuredPrefs.GetInt(KCoin);
        }
        set
        {
            ObscuredPrefs.SetInt(KCoin, value);
        }
    }

    public int RoleIndex
    {
        get
        {
            int idx = ObscuredPrefs.GetInt(KRoleIndex);
            // A stored index above RoleList.Count is reset to 1 and written back, so later reads
            // get the corrected value without clamping again.
            if (idx > RoleManager.Instance.RoleList.Count)
            {
                idx = 1;
                ObscuredPrefs.SetInt(KRoleIndex, idx);
            }
            return idx;
        }
        set
        {
            // Negative values become 0, and values above RoleList.Count become 1 rather than the
            // upper bound. For example, with 8 roles, 9 is stored as 1 and 8 is stored as 8.
            if (value < 0)
            {
                value = 0;
            }
            else if (value > RoleManager.Instance.RoleList.Count)
            {
                value = 1;
            }
            ObscuredPrefs.SetInt(KRoleIndex, value);
        }
    }

    public long LastGiftTime
    {
        get
        {
            return ObscuredPrefs.GetLong(KLastGiftTime);
        }
        set
        {
            ObscuredPrefs.SetLong(KLastGiftTime, value);
        }
    }

    public int TodayGiftTimes
    {
        get
        {
            return ObscuredPrefs.GetInt(KTodayGiftTimes);
        }
        set
        {
            ObscuredPrefs.SetInt(KTodayGiftTimes, value);
        }
    }

    public bool HasIAP
    {
        get
        {
            return ObscuredPrefs.GetBool(KHasIAP, false);
        }
        set
        {
            ObscuredPrefs.SetBool(KHasIAP, value);
        }
    }

    public bool HasShared
    {
        get
        {
            return ObscuredPrefs.GetBool(KHasShared, false);
        }
        set
        {
            ObscuredPrefs.SetBool(KHasShared, value);
        }
    }

    /// <summary>
    /// Splitting the empty string written by BuildNewUserData yields one empty element, so an empty
    /// album returns an array of length 1.
    /// </summary>
    public string[] GetPhotoAblumLis()
    {
        string s = ObscuredPrefs.GetString(KPhotoAblum);
        return s.Split(',');
    }

    public void AddPhotoAblumLis(string v)
    {
        string s = ObscuredPrefs.GetString(KPhotoAblum);
        string[] lis = s.Split(',');
        // Once the stored count reaches CustomPhotoMax, drops the oldest entry (lis[0]) and its PNG
        // before appending, so the album keeps at most CustomPhotoMax photos.
        if (lis.Length >= ConfigManager.Instance.CustomPhotoMax)
        {
            // Builds the file name the same way PhotoManager names custom shots: the CustomCamera
            // type name followed by the stored timestamp.
            System.IO.File.Delete(PhotoManager.Instance.GetPhotoPath(DialogueBubble.DialogType.CustomCamera.ToString() + lis[0]));
            DelPhotoAblumLis(lis[0]);
            // Re-reads the string because DelPhotoAblumLis has just rewritten it. Appending to the
            // old s would bring the removed entry back.
            s = ObscuredPrefs.GetString(KPhotoAblum);
        }

        // Avoids a leading comma when the list is empty.
        if (s.Length > 0)
        {
            s = s + ',' + v;
        }
        else
        {
            s = v;
        }
        ObscuredPrefs.SetString(KPhotoAblum, s);
    }

    /// <summary>
    /// Rebuilds the list without any entry equal to v. Every duplicate of v is dropped, the other
    /// entries keep their order, and a v that is not present leaves the content unchanged.
    /// </summary>
    public void DelPhotoAblumLis(string v)
    {
        string[] oldValue = Instance.GetPhotoAblumLis();
        string s = string.Empty;
        foreach (string item in oldValue)
        {
            if (item != v)
            {
                if (s.Length > 0)
                {
                    s = s + ',' + item;
                }
                else
                {
                    s = item;
                }
            }
        }
        ObscuredPrefs.SetString(KPhotoAblum, s);
    }

    /// <summary>
    /// Appends without checking for duplicates, which IsUsedPromotion does not need because one
    /// match is enough.
    /// </summary>
    public void AddPromotionList(string v)
    {
        string s = ObscuredPrefs.GetString(KHasPromotionApps);
        if (s.Length > 0)
        {
            s = s + ',' + v;
        }
        else
        {
            s = v;
        }
        ObscuredPrefs.SetString(KHasPromotionApps, s);
    }

    /// <summary>
    /// Compares each comma-separated entry with bundleId using exact string equality.
    /// </summary>
    public bool IsUsedPromotion(string bundleId)
    {
        string s = ObscuredPrefs.GetString(KHasPromotionApps);
        string[] lis = s.Split(',');
        for (int i = 0; i < lis.Length; i++)
        {
            if (lis[i] == bundleId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each call reads the stored Coin and then writes it back through the property. No lower bound
    /// is applied, so MinusCoin can take the balance below zero.
    /// </summary>
    public void AddCoin(int n)
    {
        Coin = Coin + n;
    }

    public void MinusCoin(int n)
    {
        Coin -= n;
    }

    public bool EnableMusic
    {
        get
        {
            return ObscuredPrefs.GetBool(KEnableMusic, true);
        }
        set
        {
            ObscuredPrefs.SetBool(KEnableMusic, value);
        }
    }

    public int GamesNum
    {
        get
        {
            return ObscuredPrefs.GetInt(KGamesNum);
        }
        set
        {
            ObscuredPrefs.SetInt(KGamesNum, value);
        }
    }

    #endregion

    #region lifecycle

    /// <summary>
    /// A second instance logs an error and leaves Instance pointing at the first one; the duplicate
    /// is not destroyed.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("More than one LocalDatalManager found in the scene");
            return;
        }
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (CheckNewUser())
        {
            BuildNewUserData();
        }
    }

    #endregion

    #region private methods

    /// <summary>
    /// True when the versioned flag is missing or false.
    /// </summary>
    bool CheckNewUser()
    {
        return !(ObscuredPrefs.GetBool(KeDataVersionKey + KDataVersion, false));
    }

    /// <summary>
    /// The flag is set first, then score, coins, role 1, gift timers and both lists get defaults.
    /// EnableMusic, HasIAP, HasShared, GamesNum and role unlocks are not written here, so they keep
    /// earlier values or fall back to their getters' defaults.
    /// </summary>
    void BuildNewUserData()
    {
        ObscuredPrefs.SetBool(KeDataVersionKey + KDataVersion, true);

        ObscuredPrefs.SetBool(KIsNewUser, true);
        ObscuredPrefs.SetInt(KBestScore, 0);
        ObscuredPrefs.SetInt(KCoin, 0);
        ObscuredPrefs.SetInt(KRoleIndex, 1);
        ObscuredPrefs.SetLong(KLastGiftTime, 0);
        ObscuredPrefs.SetInt(KTodayGiftTimes, 0);
        ObscuredPrefs.SetString(KPhotoAblum, string.Empty);
        ObscuredPrefs.SetString(KHasPromotionApps, string.Empty);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Each role's unlock state is a separate bool stored under KRole plus the index, so index 3
    /// uses KRole + "3". An unset key reads as locked.
    /// </summary>
    public bool IsRoleUnlock(int index)
    {
        return ObscuredPrefs.GetBool(KRole + index, false);
    }

    public void UnlockRole(int index)
    {
        ObscuredPrefs.SetBool(KRole + index, true);
        // Runs after the flag is written, so the count passed to achievements is taken once the
        // new unlock is stored.
        AchievementsManager.Instance.TriggerByType("typeCharactorsList", RoleManager.Instance.GetOwnRoleCount());
    }

    public void LockRole(int index)
    {
        ObscuredPrefs.SetBool(KRole + index, false);
    }

    /// <summary>
    /// Wait before the next gift depends on gifts taken today: 0 gives 300, 1 gives 1800, and any
    /// other value, negatives included, gives 21600.
    /// </summary>
    public int GetGiftWaitTime()
    {
        int result;
        switch (Instance.TodayGiftTimes)
        {
            case 0:
                result = 5 * 60;
                break;
            
            case 1:
                result = 30 * 60;
                break;

            default:
                result = 6 * 60 * 60;
                break;
        }
        return result;
    }

    #endregion
}
