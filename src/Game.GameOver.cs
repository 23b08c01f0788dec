/*
 * Runs a 40-second match countdown that shows the time left and, when it runs out, starts the
 * game-over sequence. In simulated matches the countdown also replays the opponent's recorded
 * shots, and game over stops that replay by name. Game over fills in the results screen, awards
 * gold and XP based on the mode and the score comparison, saves streaks and high scores, then
 * animates the XP bar and counts up the currency. Other coroutines spawn block targets on a
 * seed-driven schedule and fly fireworks upward until they burst, completing an objective when the
 * last one goes off.
 */
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

#pragma warning disable 219
public partial class Game : MonoBehaviour
{
    IEnumerator GameTimer()
    {
        // Started by its string name so that GameOver can stop it with StopCoroutine("SimMatch").
        if (Menus.IsSim) StartCoroutine("SimMatch");
        LastFire = Time.time;
        float remaining;
        float startTime = Time.time;
        while (true)
        {
            // Worked example: 12.345 s after the start, remaining is 27.655, so seconds is 27,
            // hundredths is 65, and the timer shows "27.65".
            remaining = 40 + startTime - Time.time;
            int seconds = (int)(remaining % 60);
            int hundredths = (int)(remaining * 100 % 100);
            // Once the time goes below zero, the text is pinned to 0.00 instead of showing a
            // negative value, and yield break ends the loop so GameOver is started only once.
            if (!(remaining >= 0))
            {
                ScoreTimer.text = "0.00";
                StartCoroutine(GameOver());
                yield break;
            }
            ScoreTimer.text = string.Format("{0:0}.{1:00}", seconds, hundredths);
            yield return null;
        }
    }

    IEnumerator SimMatch()
    {
        // Each ",,"-separated entry must hold at least four comma fields: a delay in seconds, then
        // three fields that are rejoined for OpponentFire. For example, "1.5,a,b,c" waits 1.5 s
        // and then fires "a,b,c". The parse uses the invariant culture so a dot decimal reads the
        // same on any device locale.
        string[] actions = Regex.Split(Menus.MatchActionOpp, ",,");
        string[] parts;
        for (int i = 0; i < actions.Length; i++)
        {
            parts = actions[i].Split(","[0]);
            yield return new WaitForSeconds(float.Parse(parts[0], CultureInfo.InvariantCulture));
            StartCoroutine(GetComponent<Guns>().OpponentFire(parts[1] + "," + parts[2] + "," + parts[3]));
        }
        // After the first pass, the replay loops from the second entry onward until it is stopped.
        // The yield keeps a one-entry list from spinning forever inside a single frame.
        while (true)
        {
            for (int i = 1; i < actions.Length; i++)
            {
                parts = actions[i].Split(","[0]);
                yield return new WaitForSeconds(float.Parse(parts[0], CultureInfo.InvariantCulture));
                StartCoroutine(GetComponent<Guns>().OpponentFire(parts[1] + "," + parts[2] + "," + parts[3]));
            }
            yield return null;
        }
    }

    IEnumerator GameOver()
    {
        Menu.RestartMenus();
        Guns.AllowFireReload = false;
        HU.gameObject.SetActive(false);
        Menu.VRToggleDot(true);
        Menus.EffectsSource.PlayOneShot(Gong, 0.6f);
        GameOverMenu.SetActive(true);
        TickerMenu.SetActive(true);
        Menus.GameEnded = true;
        StartCoroutine(Menu.ReportYourSimData());
        GameOverRematch.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        GameOverRematchText.material.color = Menu.Colors[7].Col;
        GameOverSpeech.text = "...";
        GameOverNameYou.text = Menus.PlayerName.ToUpper();
        GameOverNameOpp.text = Menus.OpponentName.ToUpper();
        GameOverScoreYou.text = ScoreYou.ToString();
        GameOverScoreOpp.guiText.text = ScoreOpp.ToString();
        StopCoroutine("SimMatch");

        // All four rewards start at zero, so outcomes that don't set a value contribute nothing.
        int gold = 0;
        int winXP = 0;
        int streakXP = 0;
        int performanceXP = 0;

        // A positive GameMode is handled as a versus match with rematch controls. Zero or a
        // negative value is solo play, which shows retry and blanks the opponent's name and score.
        if (Menus.GameMode > 0)
        {
            GameOverRetry.gameObject.SetActive(false);
            GameOverRematch.gameObject.SetActive(true);
            GameOverSpeechBubble.gameObject.SetActive(true);
            StartCoroutine(Menu.RematchProcessBegan());
        }
        else
        {
            GameOverRetry.gameObject.SetActive(true);
            GameOverRematch.gameObject.SetActive(false);
            GameOverSpeechBubble.gameObject.SetActive(false);
            GameOverHeaderText.text = Loc.L("Game Over").ToUpper();
            GameOverHeaderText.material.color = Menu.Colors[14].Col;
            GameOverNameOpp.text = string.Empty;
            GameOverScoreOpp.text = string.Empty;
        }

        // Modes whose absolute value is past the indoor and outdoor count hide all three buttons
        // and don't add to NonBonusGames.
        if (Mathf.Abs(Menus.GameMode) >= IndoorModes + OutdoorModes + 1)
        {
            GameOverRetry.gameObject.SetActive(false);
            GameOverRematch.gameObject.SetActive(false);
            GameOverSpeechBubble.gameObject.SetActive(false);
        }
        else
        {
            Saver.Set("NonBonusGames", Saver.GetInt("NonBonusGames") + 1);
        }

        // On a win, the streak is incremented before streak XP is computed, so the first win gives
        // 20, and a fifth gives 100, which is clamped to 80. The integer Random.Range excludes its
        // maximum, so performance XP is 40 to 98.
        if (Menus.GameMode > 0)
        {
            if (ScoreYou > ScoreOpp)
            {
                gold = 10;
                Saver.Set("WinStreak", Saver.GetInt("WinStreak") + 1);
                winXP = 100;
                streakXP = Mathf.Clamp(20 * Saver.GetInt("WinStreak"), 0, 80);
                performanceXP = Random.Range(40, 99);
                GameOverHeaderText.text = Loc.L("Victory").ToUpper();
                GameOverHeaderText.material.color = Menu.Colors[3].Col;
                Menus.Score("totalWins");
                WonLastGame = true;
            }
            else if (ScoreYou < ScoreOpp)
            {
                // A loss resets the streak to zero, while a draw leaves it unchanged.
                gold = 4;
                Saver.Set("WinStreak", 0);
                performanceXP = Random.Range(1, 60);
                GameOverHeaderText.text = Loc.L("Defeat").ToUpper();
                GameOverHeaderText.material.color = Menu.Colors[13].Col;
                Saver.Set("totalLosses", Saver.GetInt("totalLosses") + 1);
                WonLastGame = false;
            }
            else
            {
                gold = 6;
                performanceXP = Random.Range(20, 60);
                GameOverHeaderText.text = Loc.L("Draw").ToUpper();
                GameOverHeaderText.material.color = Menu.Colors[14].Col;
                WonLastGame = false;
            }
        }
        else
        {
            // In solo play, finishing with zero points earns no performance XP.
            gold = 5;
            performanceXP = Random.Range(1, 99);
            if (ScoreYou == 0) performanceXP = 0;
        }

        GameOverStatValues.text = winXP.ToString() + "\n" + streakXP.ToString() + "\n" + performanceXP.ToString();

        // The leaderboard index is the absolute mode minus one, offset past NonModeBoards. The
        // saved best under that board's ID is the value being compared.
        if (ScoreYou > Saver.GetInt(App.Leaderboards[Mathf.Abs(Menus.GameMode) - 1 + NonModeBoards].ID))
        {
            GameOverHighScore.enabled = true;
            Menus.HighScore(App.Leaderboards[Mathf.Abs(Menus.GameMode) - 1 + NonModeBoards].ID, ScoreYou);
        }
        else
        {
            GameOverHighScore.enabled = false;
        }

        int xp = winXP + streakXP + performanceXP;
        // Progress and level are read before AddXP so the bar animates from the old value. A level
        // change makes the animation start from an empty bar.
        float previousProgress = Menu.Progress();
        int previousLevel = Menu.Level();
        AddXP(xp);
        StartCoroutine(GameOverXPBar(previousProgress, Menu.Progress(), !(previousLevel == Menu.Level())));

        // The full bar is 234.5 units times Scale. The fill grows by one frame's step, capped at
        // the new progress.
        Rect fill = GameOverFill.pixelInset;
        fill.width = Mathf.Clamp(GameOverFill.pixelInset.width + Time.deltaTime * Settings.DPI / 2.5f, 0f, Menu.Progress() * 234.5f * Settings.Scale);
        GameOverFill.pixelInset = fill;

        Rect earned = GameOverFillEarned.pixelInset;
        earned.x = GameOverFill.pixelInset.x + GameOverFill.pixelInset.width;
        GameOverFillEarned.pixelInset = earned;

        earned = GameOverFillEarned.pixelInset;
        // The earned segment sits right after the fill. Its width is xp as a fraction of the
        // level's requirement, clamped to the space left on the bar. Example: 200 XP of 1000 at
        // scale 1 gives 46.9.
        earned.width = Mathf.Clamp(xp * 1f / Menu.ExperienceForCompletingLevel(Menu.Level()) * 234.5f * Settings.Scale, 0, 234.5f * Settings.Scale - GameOverFill.pixelInset.width);
        GameOverFillEarned.pixelInset = earned;

        GameOverRank.text = "(" + Menu.Level().ToString() + ")";
        GameOverRankTitlePrevious.text = GetRankName(Menu.Level());
        GameOverBadgePrevious.texture = GetRankBadge(Menu.Level());
        GameOverRankTitleNext.text = GetRankName(Menu.Level() + 1);
        GameOverBadgeNext.texture = GetRankBadge(Menu.Level() + 1);
        GameOverRankProgress.text = (Menu.Experience() - Menu.TotalExperienceAtLevel(Menu.Level())).ToString() + " / " + Menu.ExperienceForCompletingLevel(Menu.Level()).ToString() + " XP";

        // Extra gold is added before the doubler check, so it is doubled too.
        gold += ExtraGoldEarned;
        if (Saver.GetBoolean("Doubler")) gold *= 2;
        Menus.Score("careerCoins", gold);

        int shownGold = 0;
        int shownXP = 0;
        // The balance is read before AddCurrency so the ticker counts up from the old amount.
        int startCurrency = Saver.GetInt("Currency");
        AddCurrency(gold);
        IncrementerSource.Play();
        // Gold rises by 1 per frame. XP rises by 4 until it is within 10 of the target, then by 1.
        // For 150 XP that is 35 steps to 140, then 10 more. shownXP is not displayed, but it keeps
        // the loop and its sound running until the XP count would finish.
        while (shownGold < gold || shownXP < xp)
        {
            if (shownGold < gold) shownGold++;
            if (xp - shownXP > 10) shownXP += 4;
            else shownXP++;
            TickerCurrencyText.text = (startCurrency + shownGold).ToString();
            GameOverFinalCurrency.text = "+" + shownGold.ToString();
            yield return null;
        }
        IncrementerSource.Stop();
        CoinAudio.Play();
    }

    IEnumerator GameOverXPBar(float PreviousProgress, float NewProgress, bool GainedLevel)
    {
        GameOverRankProgress.text = (Menu.Experience() - Menu.TotalExperienceAtLevel(Menu.Level())).ToString() + " / " + Menu.ExperienceForCompletingLevel(Menu.Level()).ToString();
        float from;
        // After a level-up, the bar animates from empty. Lerp clamps its last overshooting
        // fraction to 1, so the bar ends exactly at the target.
        if (GainedLevel) from = 0;
        else from = 234.5f * Settings.Scale * PreviousProgress;
        float to = 234.5f * Settings.Scale * NewProgress;
        float elapsed = 0;
        float duration = 1.5f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            Rect fill = GameOverFill.pixelInset;
            fill.width = Mathf.Lerp(from, to, elapsed / duration);
            GameOverFill.pixelInset = fill;
            yield return null;
        }
    }

    IEnumerator GuncrafterTargets()
    {
        float startTime = Time.time;
        int wave = 1;
        int slot = 0;
        while (true)
        {
            // The base gap is 0.5 to 2.5 s, taken from the seed and the wave number. It is scaled
            // by (58 − elapsed)/40, so the factor is 1.45 at the start and 0.5 at 38 s, and spawns
            // speed up over the round.
            yield return new WaitForSeconds((0.5f + Mathf.Abs(Mathf.Sin(wave + Mathf.Abs(Menus.RandomSeed))) * 2f) * (58 - (Time.time - startTime)) / 40f);
            if (!(Time.time - startTime <= 38)) yield break;
            wave++;
            float volume;
            // The wave was incremented after the delay, so the pattern comes from the next sine
            // value. The factor 4.99 maps a sine of exactly 1 to 4 rather than 5. Farther patterns
            // use later materials and a quieter eject sound.
            int pattern = (int)Mathf.Floor(Mathf.Abs(Mathf.Sin(wave + Mathf.Abs(Menus.RandomSeed))) * 4.99f);
            if (pattern == 0)
            {
                SpawnGuncrafterBlock(slot, new Vector3(-7.4f, 7.5f, 13), 0);
                SpawnGuncrafterBlock(slot + 1, new Vector3(7.4f, 7.5f, 13), 0);
                volume = 1f;
                slot += 2;
            }
            else if (pattern == 1)
            {
                SpawnGuncrafterBlock(slot, new Vector3(0, 7.5f, 20), 0);
                volume = 0.85f;
                slot++;
            }
            else if (pattern == 2)
            {
                SpawnGuncrafterBlock(slot, new Vector3(-7.4f, 7.5f, 27), 1);
                SpawnGuncrafterBlock(slot + 1, new Vector3(7.4f, 7.5f, 27), 1);
                volume = 0.75f;
                slot += 2;
            }
            else if (pattern == 3)
            {
                SpawnGuncrafterBlock(slot, new Vector3(0, 7.5f, 34), 1);
                volume = 0.6f;
                slot++;
            }
            else
            {
                SpawnGuncrafterBlock(slot, new Vector3(-7.4f, 7.5f, 41), 2);
                SpawnGuncrafterBlock(slot + 1, new Vector3(7.4f, 7.5f, 41), 2);
                volume = 0.5f;
                slot += 2;
            }
            FX.pitch = Random.Range(0.95f, 1.15f);
            FX.PlayOneShot(CrafterEject, volume * 0.7f);
            // Wrapping at Length − 1 keeps slot at most Length − 2 before a pair, so slot + 1
            // stays in range. For example, with 10 slots, a pair at 8 fills 8 and 9, and slot then
            // resets.
            if (slot >= InstantiatedTargets.Length - 1) slot = 0;
        }
    }

    void SpawnGuncrafterBlock(int slot, Vector3 position, int materialIndex)
    {
        // The slot's previous reference is overwritten. The "GC" name carries the material index,
        // and the drop coroutine is started by name with the block's transform.
        InstantiatedTargets[slot] = (GameObject)Instantiate(GuncrafterBlock, position, Quaternion.identity);
        InstantiatedTargets[slot].renderer.material = GCBlockMaterials[materialIndex];
        InstantiatedTargets[slot].name = "GC" + materialIndex.ToString();
        StartCoroutine("DropBlockTarget", InstantiatedTargets[slot].transform);
    }

    IEnumerator LaunchFirework(Transform Target)
    {
        yield return new WaitForSeconds(2);
        FireworkWhistleAudio.pitch = Random.Range(0.95f, 1.35f);
        // The whistle volume is 14 divided by the distance, so it plays at full volume at 14 units
        // and gets quieter farther away.
        FireworkWhistleAudio.PlayOneShot(FireworkWhistle, 14f / Vector3.Distance(transform.position, Target.position));
        foreach (Transform child in Target)
        {
            if (child.name == "Fuse")
                child.gameObject.SetActive(false);
            else if (child.name == "T")
                child.gameObject.SetActive(true);
        }
        float speed = 0;
        // Speed grows by 200 units per second, every second. The rocket moves along its local
        // forward and drifts in world z by a fifth of that step until it reaches height 70.
        while (Target.position.y < 70)
        {
            speed += Time.deltaTime * 200;
            Target.Translate(Vector3.forward * speed * Time.deltaTime);
            Vector3 position = Target.position;
            position.z = Target.position.z + 0.2f * speed * Time.deltaTime;
            Target.position = position;
            yield return null;
        }
        // The body is hidden and only the FW child is shown. When the counter reaches zero, this
        // burst completes objective 1.
        Target.renderer.enabled = false;
        FireworksRemaining = FireworksRemaining - 1;
        foreach (Transform child in Target)
        {
            if (child.name == "FW")
                child.gameObject.SetActive(true);
            else
                child.gameObject.SetActive(false);
        }
        FireworkAudio.pitch = Random.Range(0.95f, 1.25f);
        FireworkAudio.PlayOneShot(FireworkExplosions[Random.Range(0, FireworkExplosions.Length)]);
        if (FireworksRemaining == 0) StartCoroutine(ObjectiveCompleted(1));
    }
}
