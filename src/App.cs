/*
 * Holds the game's global configuration as static fields: identity strings, leaderboards,
 * cross-promotion entries, supported languages and unlocks. Initialize fills the identity strings
 * from one of two branches chosen by Settings.IsPro. The arrays are built by their static
 * initializers, independent of Initialize. Nothing here sets IsPortrait. Code reading the identity
 * strings must run after Initialize, because until then those fields keep their default of null.
 */
using System;

/// <summary>
/// Pairs a name with an integer value for the App.Unlocks table.
/// </summary>
[Serializable]
public class UnlockClass
{
    public string Name;
    public int Value;
    public UnlockClass(
        string N,
        int V
    )
    {
        this.Name = N;
        this.Value = V;
    }
}
[Serializable]
public class App : UnityEngine.MonoBehaviour
{
    [NonSerialized]
    public static bool IsPortrait;
    /// <summary>
    /// This static is separate from Unity's Object.name on instances, and is only set by
    /// Initialize.
    /// </summary>
    [NonSerialized]
    public static string Name;
    [NonSerialized]
    public static string BundleDisplayName;
    [NonSerialized]
    public static string BundleID;
    [NonSerialized]
    public static string EvbebexURL;
    [NonSerialized]
    public static string SystemName;
    [NonSerialized]
    public static string MultiplayerName;
    [NonSerialized]
    public static string PushName;
    [NonSerialized]
    public static string AppleID;
    [NonSerialized]
    public static string iOSChartboostID;
    [NonSerialized]
    public static string iOSChartboostSig;
    [NonSerialized]
    public static string GoogleChartboostID;
    [NonSerialized]
    public static string GoogleChartboostSig;
    [NonSerialized]
    public static string AmazonChartboostID;
    [NonSerialized]
    public static string AmazonChartboostSig;
    [NonSerialized]
    public static string WindowsStoreBundleID;
    [NonSerialized]
    public static string WindowsPhoneBundleID;
    /// <summary>
    /// Twenty entries: four overall boards followed by sixteen per-mode boards keyed mode0 through
    /// mode15, in mode order. Race and Tire are the only entries that pass true as the last
    /// argument; every other flag argument is false.
    /// </summary>
    [NonSerialized]
    public static LeaderboardClass[] Leaderboards    =    new LeaderboardClass[]{new LeaderboardClass("Total Wins", "totalWins", "", false, false), new LeaderboardClass("Career Gold", "careerCoins", "", false, false), new LeaderboardClass("Rank", "level", "", false, false), new LeaderboardClass("Friends", "friends", "", false, false), new LeaderboardClass("Ceramic", "mode0", "", false, false), new LeaderboardClass("Dice", "mode1", "", false, false), new LeaderboardClass("Crafter", "mode2", "", false, false), new LeaderboardClass("Silhouette", "mode3", "", false, false), new LeaderboardClass("Bulbs", "mode4", "", false, false), new LeaderboardClass("Anvil", "mode5", "", false, false), new LeaderboardClass("Robot", "mode6", "", false, false), new LeaderboardClass("Stoplight", "mode7", "", false, false), new LeaderboardClass("Balloon", "mode8", "", false, false), new LeaderboardClass("Race", "mode9", "", false, true), new LeaderboardClass("UFO", "mode10", "", false, false), new LeaderboardClass("Fireworks", "mode11", "", false, false), new LeaderboardClass("Tire", "mode12", "", false, true), new LeaderboardClass("Mole", "mode13", "", false, false), new LeaderboardClass("Slot", "mode14", "", false, false), new LeaderboardClass("Oyster", "mode15", "", false, false)};
    [NonSerialized]
    public static AchievementClass[] Achievements    =    new AchievementClass[0];
    [NonSerialized]
    public static MoreApp[] MoreApps    =    new MoreApp[]{new MoreApp("Guncrafter", "606711756", "com.evbebex.guncraft", "com.evbebex.guncraft", "", ""), new MoreApp("Fiend", "572389697", "com.evbebex.GunCollector", "", "", ""), new MoreApp("MonsterCrafter", "660928091", "com.evbebex.monstercrafter", "com.evbebex.monstercrafter", "", ""), new MoreApp("Soccer2014", "599502359", "com.evbebex.soccershowdown2014", "", "", ""), new MoreApp("BasketballShowdown", "567631021", "com.evbebex.basketballshowdown", "com.evbebex.basketballshowdown", "", ""), new MoreApp("AmericanFootball", "570366534", "", "", "", "")};
    /// <summary>
    /// Four languages, in the order English, Spanish, French, Chinese; any ordering that code
    /// elsewhere relies on comes from this array.
    /// </summary>
    [NonSerialized]
    public static UnityEngine.SystemLanguage[] SupportedLanguages    =    new UnityEngine.SystemLanguage[]{UnityEngine.SystemLanguage.English, UnityEngine.SystemLanguage.Spanish, UnityEngine.SystemLanguage.French, UnityEngine.SystemLanguage.Chinese};
    /// <summary>
    /// Starts empty, so the unlock table has no entries unless it is reassigned elsewhere.
    /// </summary>
    [NonSerialized]
    public static UnlockClass[] Unlocks    =    new UnlockClass[0];
    /// <summary>
    /// Both branches assign the same sixteen string fields, so after this call none of them is null
    /// whichever branch runs. Calling it again simply overwrites them with the same values.
    /// </summary>
    public static void Initialize()
    {
        // The branch depends only on Settings.IsPro at call time, so that flag must already hold
        // its final value when this is called.
        if(!Settings.IsPro)
        {
            App.Name    =    "Shooting Showdown 2";
            App.BundleDisplayName    =    "Showdown";
            App.BundleID    =    "com.evbebex.shootingshowdown2";
            App.EvbebexURL    =    "shooting-showdown-2";
            App.SystemName    =    "ShootingShowdown2";
            App.MultiplayerName    =    "ShootingShowdown2VR";
            App.PushName    =    "ShootingShowdown2";
            App.AppleID    =    "";
            App.iOSChartboostID    =    "";
            App.iOSChartboostSig    =    "";
            App.GoogleChartboostID    =    "";
            App.GoogleChartboostSig    =    "";
            App.AmazonChartboostID    =    "";
            App.AmazonChartboostSig    =    "";
            App.WindowsStoreBundleID    =    "";
            App.WindowsPhoneBundleID    =    "";
        }
        else
        {
            App.Name    =    "";
            App.BundleDisplayName    =    "";
            App.BundleID    =    "";
            App.EvbebexURL    =    "";
            App.SystemName    =    "";
            App.MultiplayerName    =    "";
            App.PushName    =    "";
            App.AppleID    =    "";
            App.iOSChartboostID    =    "";
            App.iOSChartboostSig    =    "";
            App.GoogleChartboostID    =    "";
            App.GoogleChartboostSig    =    "";
            App.AmazonChartboostID    =    "";
            App.AmazonChartboostSig    =    "";
            App.WindowsStoreBundleID    =    "";
            App.WindowsPhoneBundleID    =    "";
        }
    }
    public virtual void Main()
    {
    }
}
