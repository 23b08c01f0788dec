/*
 * Routes every menu and HUD button press to its action and fills in the profile, rank and settings
 * screens. ButtonWasPressed first picks a branch by the name prefix that Menu.Begins reports, then
 * matches the exact button name. It opens and closes menu objects, starts level loads or
 * matchmaking through Menu, and reads or writes saved values through Saver. NextMatchIsBonus uses
 * saved flags and game counts to decide whether Play starts a bonus map or opens the suite picker.
 * EndGame stops the clock once and starts GameOver after a delay.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class Game : MonoBehaviour
{
    /// <summary>
    /// Fills the profile from saved data. Its stat block is one newline-separated string whose line
    /// order must match the labels beside it.
    /// </summary>
    public virtual void ShowProfile()
    {
        MainMenu.SetActive(false);
        ProfileMenu.SetActive(true);
        // The player's box code is read from saved data into the friend-code label.
        Menu.Get("FriendMyBoxCode").guiText.text = Saver.Get("code");
        ProfileName.text = Menus.PlayerName.ToUpper();
        ProfileRank.text = GetRankName(Menu.Level()) + " (" + Menu.Level() + ")";
        ProfileBadge.texture = GetRankBadge(Menu.Level());
        // The friend bonus shown is doubled while the Doubler flag is saved.
        if(Saver.GetBoolean("Doubler"))FriendBonusValue.text = "+40";
        else FriendBonusValue.text = "+20";
        
        // The displayed score falls as wins rise, in three bands. Below 10 wins it is (24 -
        // wins)^4.735. From 10 to 299 wins it is 30000 - (wins - 9) * 102.854, so 10 wins gives
        // 29897 and 299 gives 172. From 300 wins it is 70 - (wins - 300) * 0.18, clamped to at
        // least 1, which happens from about 689 wins.
        int score = 0;
        int wins = Saver.GetInt("totalWins");
        if (wins < 10) score = (int)Mathf.Pow(24 - wins, 4.735f);
        else if (wins < 300) score = (int)Mathf.Clamp(30000 - (wins - 9) * 102.854f, 1, 9999999999L);
        else score = (int)Mathf.Clamp(70 - (wins - 300) * 0.18f, 1, 99999);
        string suite = "";
        // The suite label shows whichever suite has more games played; a tie, including 0 against
        // 0, shows Balanced.
        if (Saver.GetInt("IndoorGamesPlayed") > Saver.GetInt("OutdoorGamesPlayed")) suite = Loc.L("Indoor").ToUpper();
        else if (Saver.GetInt("IndoorGamesPlayed") < Saver.GetInt("OutdoorGamesPlayed")) suite = Loc.L("Outdoor").ToUpper();
        else suite = Loc.L("Balanced").ToUpper();
        // Each divisor is clamped to at least 1 so that zero losses or zero shots do not divide by
        // zero. For example, 12 wins with 5 losses gives "2.40", and 30 makes from 40 shots gives
        // "75%".
        ProfileStatValues.text =
            score.ToString("n0") + "\n" +
            Saver.GetInt("totalWins") + "\n" +
            Saver.GetInt("totalLosses") + "\n" +
            (wins * 1f / Mathf.Clamp(Saver.GetInt("totalLosses"), 1, 9999999)).ToString("f2") + "\n" +
            Mathf.Round(Saver.GetInt("Makes") * 1f / Mathf.Clamp(Saver.GetInt("ShotsFired"), 1, 99999999) * 100f).ToString() + "%" + "\n" +
            Saver.GetInt("friends") + "\n" +
            NumberOfWeaponsUnlocked() + "/" + Guns.AllGuns.Length + "\n" +
            suite;
    }

    /// <summary>
    /// The level is clamped to the table, so negative levels use the first rank name and levels
    /// past the end use the last.
    /// </summary>
    public virtual string GetRankName(int Level)
    {
        return RankNames[Mathf.Clamp(Level, 0, RankNames.Length - 1)].ToUpper();
    }

    /// <summary>
    /// Uses the same clamping as GetRankName, so the badge and the name always come from the same
    /// index.
    /// </summary>
    public virtual Texture2D GetRankBadge(int Level)
    {
        return RankBadges[Mathf.Clamp(Level, 0, RankBadges.Length - 1)];
    }

    /// <summary>
    /// Finishes only when GetFriendStar finishes, because it yields on that coroutine.
    /// </summary>
    public virtual IEnumerator ShowFeature()
    {
        yield return StartCoroutine(GetFriendStar());
    }

    /// <summary>
    /// Called again after each settings toggle so that the aiming label shows the current
    /// VRGamepadAiming value.
    /// </summary>
    public virtual void ShowSettings()
    {
        Menu.Sho("Settings");
        if (Menus.VRGamepadAiming) SettingsDecoupleText.text = "GAMEPAD AIMING";
        else SettingsDecoupleText.text = "LOOK AIMING";
    }

    /// <summary>
    /// Returns 0 for a normal match, 1 for the early bonus, 2 for the late bonus and 3 once the
    /// late bonus is done. Bonuses only apply without AllLevels, and the count is the saved
    /// NonBonusGames.
    /// </summary>
    public virtual int NextMatchIsBonus()
    {
        int RankedGames = Saver.GetInt("NonBonusGames");
        if (!Saver.GetBoolean("AllLevels"))
        {
            // At 8 or more games the late-bonus check wins, whether or not the early bonus was
            // taken. For example, 5 games without EarlyBonus returns 1, and 8 games returns 2 or
            // 3.
            if (RankedGames >= 8)
            {
                if (!Saver.GetBoolean("LateBonus")) return 2;
                else return 3;
            }
            else if (RankedGames >= 3 && !Saver.GetBoolean("EarlyBonus")) return 1;
        }
        return 0;
    }
            
    /// <summary>
    /// Prefix branches are tested in order and only the first match runs. MoreBack and Pause are
    /// matched by exact name between them, so a new prefix branch placed earlier could take their
    /// presses.
    /// </summary>
    public virtual void ButtonWasPressed(string Name)
    {
        if (Menu.Begins("Popup"))
        {
            if (Name == "PopupTwo1")//yes
            {
                // The popup's instance tag picks what "yes" does: quit a paused match to the menu,
                // open the store, or exit the application. "No" does nothing here.
                if (Menus.PopupInstance == "Paused") StartCoroutine(Menu.LoadGame(0));//Quit from pause
                else if (Menus.PopupInstance == "ChanceNotEnough") ShowStore();//not enough for chance -> shop
                else if (Menus.PopupInstance == "Quit") Application.Quit();//quit from the main menu's back key
                
            }
            else if (Name == "PopupTwo2")//no
            {
            }
        }
        else if (Menu.Begins("Main"))
        {
            if (Name == "MainPlay")
            {
                if (Menus.PlayerName != string.Empty)
                {
                    // Bonus matches load with negative mode numbers just past the indoor and
                    // outdoor ranges. Result 3 picks a random space map from IndoorModes +
                    // OutdoorModes + 1 to IndoorModes + OutdoorModes + SpaceModes, because the
                    // upper bound of the int Random.Range is excluded.
                    if (NextMatchIsBonus() == 1) StartCoroutine(Menu.LoadGame(-(IndoorModes + OutdoorModes + 1)));
                    else if (NextMatchIsBonus() == 2) StartCoroutine(Menu.LoadGame(-(IndoorModes + OutdoorModes + 2)));
                    else if (NextMatchIsBonus() == 3) StartCoroutine(Menu.LoadGame(-UnityEngine.Random.Range(IndoorModes + OutdoorModes + 1, IndoorModes + OutdoorModes + SpaceModes + 1)));
                    else ShowSuite();
                }
                else Menu.Login();

            }
            else if (Name == "MainGuns")
            {
                // The weapons screen opens on the gun currently selected.
                VisibleGun = SelectedGun;
                ShowWeapons();
            }
            else if (Name == "MainProfile")
            {
                if (Menus.PlayerName != string.Empty) ShowProfile();
                else Menu.Login();
            }
            else if (Name == "MainShop")
            {
                ShowStore();
            }
            else if (Name == "MainFeature")
            {
                StartCoroutine(ShowFeature());
            }
            else if (Name == "MainMore")
            {
                MainMenu.SetActive(false);
                Menu.Sho("More");
            }
            else if (Name == "MainSettings")
            {
                MainMenu.SetActive(false);
                ShowSettings();
            }
        }
        else if (Menu.Begins("Ticker"))
        {
            if (Name == "TickerPlayer") ShowProfile();
            else if (Name == "TickerCurrencyImage") ShowStore();
        }
        else if (Menu.Begins("Suite"))
        {
            if (Name == "SuiteBack")
            {
                SuiteMenu.SetActive(false);
                MainMenu.SetActive(true);
            }
            else if (Name == "SuiteIndoor")
            {
                SelectedSuite = 0;
                SuiteMenu.SetActive(false);
                PlayMenu.SetActive(true);
            }
            else if (Name == "SuiteOutdoor")
            {
                SelectedSuite = 1;
                SuiteMenu.SetActive(false);
                PlayMenu.SetActive(true);
            }
            else if (Name == "SuiteSpace")
            {
                // Space maps are open with AllLevels, ProPack or a debug build; otherwise the
                // bonus-maps purchase screen is shown.
                if (Saver.GetBoolean("AllLevels") || Saver.GetBoolean("ProPack") || Debug.isDebugBuild)
                {
                    SelectedSuite = 2;
                    SuiteMenu.SetActive(false);
                    ShowModes(2, IndoorModes + OutdoorModes);//Space
                }
                else Menu.Sho("BonusMaps");
            }
        }
        else if (Menu.Begins("Play"))
        {
            if (Name == "PlayCompete")
            {
                if (Menus.PlayerName != string.Empty)
                {
                    // Random.Range excludes its upper bound, hence the +1. For example, with
                    // IndoorModes = 6 and 3 outdoor modes unlocked, an outdoor match picks mode 7,
                    // 8 or 9.
                    if (SelectedSuite == 0) SelectedMode = UnityEngine.Random.Range(1, ModesUnlockedIndoor() + 1);
                    else if (SelectedSuite == 1) SelectedMode = UnityEngine.Random.Range(IndoorModes + 1, IndoorModes + ModesUnlockedOutdoor() + 1);
                    else if (SelectedSuite == 2) SelectedMode = UnityEngine.Random.Range(IndoorModes + OutdoorModes + 1, IndoorModes + OutdoorModes + SpaceModes + 1);
                    // Real matchmaking and FakeFindMatch run together. FakeFindMatch is stopped
                    // first so that a repeated press does not leave two copies running.
                    StartCoroutine(Menu.FindMatch(SelectedMode));
                    StopCoroutine("FakeFindMatch");
                    StartCoroutine("FakeFindMatch");
                }
                else Menu.Login();

            }
            else if (Name == "PlayPractice")
            {
                // Each suite's modes start at a different offset: 0 for indoor, IndoorModes for
                // outdoor, and IndoorModes + OutdoorModes for space.
                if (SelectedSuite == 0) ShowModes(0, 0);
                else if (SelectedSuite == 1) ShowModes(1, IndoorModes);
                else if (SelectedSuite == 2) ShowModes(2, IndoorModes + OutdoorModes);
            }
            else if (Name == "PlayBack")
            {
                PlayMenu.SetActive(false);
                ShowSuite();
            }
        }
        else if (Menu.Begins("Modes"))
        {
            if (Name == "ModesBack")
            {
                ModesMenu.SetActive(false);
                ShowSuite();
            }
            else if (Name == "ModesArrowLeft") ShowModes(SelectedSuite, SelectedMode - 1);
            else if (Name == "ModesArrowRight") ShowModes(SelectedSuite, SelectedMode + 1);
            else if (Name == "ModesPractice")
            {
                StartCoroutine(Menu.FadeAudio(MenuMusic, 0, .2f));
                // Practice loads as the negative of SelectedMode + 1, so a positive mode number is
                // never used for practice.
                StartCoroutine(Menu.LoadGame(-(SelectedMode + 1)));
            }
            else if (Name == "ModesInvite")
            {
                Menu.GameCenterInviteFriend(SelectedMode + 1);
            }
            else if (Name == "ModesUnlock")
            {
                Menu.Purchase("alllevels");
            }
        }
        else if (Menu.Begins("Weapons"))
        {
            if (Name == "WeaponsBack")
            {
                WeaponsMenu.SetActive(false);
                MainMenu.SetActive(true);
            }
            else if (Name == "WeaponsArrowLeft") { VisibleGun--; ShowWeapons(); }
            else if (Name == "WeaponsArrowRight") { VisibleGun++; ShowWeapons(); }
            else if (Name == "WeaponsUnlock")
            {
                // The cost is read back from the label text, so that label must hold a plain
                // integer for int.Parse. The unlock is saved only when EnoughGold returns true.
                if (EnoughGold(int.Parse(WeaponsUnlockCost.text)))
                {
                    Saver.Set("UnlockedGun" + VisibleGun, true);
                    Saver.Save();
                    ShowWeapons();
                }
            }
            else if (Name == "WeaponsHelp0") ShowStatHelp(0);
            else if (Name == "WeaponsHelp1") ShowStatHelp(1);
            else if (Name == "WeaponsHelp2") ShowStatHelp(2);
            else if (Menu.Begins("WeaponsUpgrade"))
            {
                // The number of the pressed upgrade button chooses both the cost label and the
                // stat whose level goes up by one.
                int which = Menu.SelectedButtonNumber();
                if (EnoughGold(int.Parse(WeaponsUpgradeCosts[which].text)))
                {
                    SetGunUpgradeLevel(VisibleGun, which, GetGunUpgradeLevel(VisibleGun, which) + 1);
                    ShowWeapons();
                }
            }
        }
        else if (Menu.Begins("Profile"))
        {
            if (Name == "ProfileLeaderboards")
            {
                Menu.ShowLeaderboards();
            }
            else if (Name == "ProfileBack")
            {
                ProfileMenu.SetActive(false);
                MainMenu.SetActive(true);
            }
        }
        else if (Menu.Begins("Store"))
        {
            if (Name == "StoreBack")
            {
                Menu.Hid("Store");
            }
            else if (Name == "StorePrize")
            {
                // The prize can be claimed only once the time since the last prize has reached
                // TimeBetweenPrizes.
                float cooldown = Menu.TimeBetweenPrizes - Menus.TimeSinceLastPrize;
                if (cooldown <= 0)
                {
                    StartCoroutine(Menu.ClaimPrizeHit(true));
                }
            }
            else if (Name == "StoreGold0") Menu.Purchase("gold0");
            else if (Name == "StoreGold1") Menu.Purchase("gold1");
            else if (Name == "StoreGold2") Menu.Purchase("gold2");
            else if (Name == "StoreGold3") Menu.Purchase("gold3");
            else if (Name == "StoreGold4") Menu.Purchase("gold4");
            else if (Name == "StoreDoubler")
            {
                // The doubler is offered for purchase only while it is not already saved as owned.
                if (!Saver.GetBoolean("Doubler")) Menu.Purchase("doubler");
            }
            else if (Name == "StoreProPack") Menu.Purchase("propack");
        }
        else if (Menu.Begins("Feature"))
        {
            if (Name == "FeatureSubmit")
            {
                Menu.ShareTwitter("#SHOOTINGSHOWDOWN");
            }
            else if (Name == "FeatureBack")
            {
                FeatureMenu.SetActive(false);
                MainMenu.SetActive(true);
            }
        }
        else if (Name == "MoreBack")
        {
            Menu.Hid("More");
            MainMenu.SetActive(true);
        }
        else if (Menu.Begins("GameOver"))
        {
            if (Name == "GameOverRetry")
            {
                Menus.GenerateRandom();
                StartCoroutine(Menu.LoadGame(Menus.GameMode));
            }
            else if (Name == "GameOverShare")
            {
                // The mode name index is Mathf.Abs(GameMode) - 1, so positive and negative forms
                // of a mode share one name.
                Menu.ShareTwitter("I scored " + ScoreYou + " on " + ModeNames[Mathf.Abs(Menus.GameMode) - 1] + " in Shooting Showdown 2 for iOS, Android, and Kindle. It's free! http://evbebex.com/shooting-showdown-2/");
            }
        }
        else if (Name == "Pause")
        {
            // Pausing opens a two-button popup tagged "Paused", whose first button returns to the
            // menu (mode 0).
            Menu.Popup2(Loc.L("Paused"), Loc.L("PausedWaiting"), "Paused", Loc.L("Quit"), Loc.L("Resume"));
        }
        else if (Menu.Begins("BonusMaps"))
        {
            if (Name == "BonusMapsUnlock")
            {
                Menu.Purchase("alllevels");
            }
            else if (Name == "BonusMapsBack")
            {
                Menu.Hid("BonusMaps");
            }
        }
        else if (Menu.Begins("Settings"))
        {
            // When the gyro is off, every settings press first reapplies swipe sensitivity from
            // the slider's X. With Scale 1, x = -16.5 gives 1.0 and x = 73.5 gives 2.0.
            if (!Gyro.UseGyro) Gyro.AdjustSwipeSensitivity((SettingsSensitivityButton.pixelInset.x + 16.5f * Settings.Scale) / (90 * Settings.Scale) + 1f);
            if (Name == "SettingsGyroscope")
            {
                if (SystemInfo.supportsGyroscope)
                {
                    // The gyro toggle is ignored on devices without a gyroscope.
                    Gyro.ToggleGyro(!Gyro.UseGyro);
                    ShowSettings();
                }
            }
            else if (Name == "SettingsVibration")
            {
                Guns.ToggleVibration(!Guns.UseVibration);
                ShowSettings();
            }
            else if (Name == "SettingsPrivacy")
            {
                Application.OpenURL("http://evbebex.com/AppPrivacyPolicy.pdf");
            }
            else if (Name == "SettingsChangeName")
            {
                Menu.Login();
            }
            else if (Name == "SettingsRestore")
            {
                Menu.Restore();
            }
            else if (Name == "SettingsDecouple")
            {
                Menus.ToggleGamepadAiming(!Menus.VRGamepadAiming);
                ShowSettings();
            }
            else if (Name == "SettingsBack")
            {
                Menu.Hid("Settings");
                MainMenu.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Ends a match after Delay seconds. GameEnded is set before the wait, so any further call
    /// during or after the delay does nothing, and only one GameOver starts.
    /// </summary>
    IEnumerator EndGame(int Delay)
    {
        if (!Menus.GameEnded)
        {
            StopCoroutine("RunGame");
            Menus.GameEnded = true;
            yield return new WaitForSeconds(Delay);
            StartCoroutine(GameOver());
        }
        yield break;
    }
}
