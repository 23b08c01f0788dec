/*
 * Drives the in-game heads-up display and the guided tutorial, and handles several match-flow
 * steps. The back key leaves a running match or closes the open submenu. Starting a match from the
 * menus first shows a versus screen. The HUD offsets are animated by frame-by-frame Lerp
 * coroutines that also set the alpha of the HUD materials. The tutorials highlight one button at a
 * time and wait on the shared Menus.TutorialState counter, leaving MidTutorial at 1, 2 and then 0
 * as each stage ends. A 40-second countdown, rank-up screens, falling block targets and pooled
 * fragment bursts make up the rest.
 */
using System;
using System.Collections;
public partial class Game : UnityEngine.MonoBehaviour
{
    public virtual void EscapeAction()
    {
        // Any nonzero GameMode means a match or practice is loaded, so the back key returns to the
        // menu scene (mode 0) before any submenu check.
        if (Menus.GameMode != 0)
        {
            StartCoroutine_Auto(Menu.LoadGame(0));
            return;
        }
        // Submenus are checked in a fixed order and only the first active one is closed, so each
        // back press goes up one level.
        if (WeaponsMenu.activeInHierarchy)
        {
            WeaponsMenu.SetActive(false);
            MainMenu.SetActive(true);
            return;
        }
        if (ProfileMenu.activeInHierarchy)
        {
            ProfileMenu.SetActive(false);
            MainMenu.SetActive(true);
            return;
        }
        if (FeatureMenu.activeInHierarchy)
        {
            FeatureMenu.SetActive(false);
            MainMenu.SetActive(true);
            return;
        }
        if (SettingsMenu.activeInHierarchy)
        {
            SettingsMenu.SetActive(false);
            MainMenu.SetActive(true);
            return;
        }
        if (SuiteMenu.activeInHierarchy)
        {
            SuiteMenu.SetActive(false);
            MainMenu.SetActive(true);
            return;
        }
        // Play and Modes sit under the suite picker, so backing out of them reopens the suite
        // picker rather than the main menu.
        if (PlayMenu.activeInHierarchy)
        {
            PlayMenu.SetActive(false);
            ShowSuite();
            return;
        }
        if (ModesMenu.activeInHierarchy)
        {
            ModesMenu.SetActive(false);
            ShowSuite();
            return;
        }
        // Nothing else is open, so the back key asks to quit; SendMessage runs ShowConfirmQuitMenu
        // on every component of this GameObject that has it.
        SendMessage("ShowConfirmQuitMenu");
    }
    public virtual void ShowConfirmQuitMenu()
    {
        // The "Quit" instance tag is what ButtonWasPressed checks when the first popup button is
        // pressed, and it then calls Application.Quit.
        Menu.Popup2(Loc.L("Quit"), Loc.L("QuitSure"), "Quit");
    }
    public virtual System.Collections.IEnumerator BeginGame(int Mode)
    {
        // The HUD is hidden first so that it is not visible over the versus screen or during
        // loading.
        HU.gameObject.SetActive(false);
        // The versus screen, gong and music fade happen only when starting from the menus; from a
        // match (nonzero mode) the new mode loads at once.
        if (Menus.GameMode == 0)
        {
            Menu.RestartMenus();
            VersusMenu.SetActive(true);
            VersusBadgeYou.texture = GetRankBadge(Menu.Level());
            VersusBadgeOpp.texture = GetRankBadge(OpponentLevel);
            VersusNameYou.text = Menus.PlayerName.ToUpper();
            VersusNameOpp.text = Menus.OpponentName.ToUpper();
            VersusRankYou.text = GetRankName(Menu.Level()) + " (" + Menu.Level() + ")";
            VersusRankOpp.text = GetRankName(OpponentLevel) + " (" + OpponentLevel + ")";
            Menus.EffectsSource.PlayOneShot(Gong, 0.6f);
            // The versus screen stays up for two seconds before the menu music fades out and the
            // level loads.
            yield return new UnityEngine.WaitForSeconds(2);
            StartCoroutine_Auto(Menu.FadeAudio(MenuMusic, 0, 0.2f));
        }
        StartCoroutine_Auto(Menu.LoadGame(Mode));
    }
    public virtual System.Collections.IEnumerator HUDEnter()
    {
        // The HUD starts one unit below its final height, and the loop raises HuOffset.y each
        // frame.
        HuOffset.y = -1;
        UnityEngine.Vector3 huPosition = HU.position;
        huPosition.y = HuOffset.y;
        HU.position = huPosition;
        float FinalHeight = 0.25f;
        // The Lerp target is 0.1 above FinalHeight, so the offset actually crosses 0.25 and the
        // loop ends; Lerping to exactly 0.25 would only approach it and never pass it.
        while (HuOffset.y < FinalHeight)
        {
            HuOffset.y = UnityEngine.Mathf.Lerp(HuOffset.y, FinalHeight + 0.1f, UnityEngine.Time.deltaTime * 14);
            UnityEngine.Color ammoColor = HUAmmo.renderer.material.color;
            // The ammo alpha follows the offset (0.85 + y), and each other HUD element copies that
            // alpha, with the ammo box at 80% of it. At y = 0 this gives 0.85 for the ammo and
            // 0.68 for the box.
            ammoColor.a = 0.85f + HuOffset.y;
            HUAmmo.renderer.material.color = ammoColor;
            float ammoBoxAlpha = HUAmmo.renderer.material.color.a * 0.8F;
            // Writing through sharedMaterial changes the material asset for every renderer that
            // uses it, whereas HUAmmo's .material gives that renderer its own instance.
            UnityEngine.Color ammoBoxColor = HUAmmoBox.renderer.sharedMaterial.color;
            ammoBoxColor.a = ammoBoxAlpha;
            HUAmmoBox.renderer.sharedMaterial.color = ammoBoxColor;
            float scoreAlpha = HUAmmo.renderer.material.color.a;
            UnityEngine.Color scoreColor = HUScoreYou.renderer.sharedMaterial.color;
            scoreColor.a = scoreAlpha;
            HUScoreYou.renderer.sharedMaterial.color = scoreColor;
            float nameAlpha = HUAmmo.renderer.material.color.a;
            UnityEngine.Color nameColor = HUNameYou.renderer.sharedMaterial.color;
            nameColor.a = nameAlpha;
            HUNameYou.renderer.sharedMaterial.color = nameColor;
            float timerAlpha = HUAmmo.renderer.material.color.a;
            UnityEngine.Color timerColor = HUTimer.renderer.sharedMaterial.color;
            timerColor.a = timerAlpha;
            HUTimer.renderer.sharedMaterial.color = timerColor;
            // The practice and online boxes take their alpha from the ammo box, so they fade
            // together with it.
            float practiceAlpha = HUAmmoBox.renderer.sharedMaterial.color.a;
            UnityEngine.Color practiceColor = HUBoxPractice.renderer.sharedMaterial.color;
            practiceColor.a = practiceAlpha;
            HUBoxPractice.renderer.sharedMaterial.color = practiceColor;
            float onlineAlpha = HUAmmoBox.renderer.sharedMaterial.color.a;
            UnityEngine.Color onlineColor = HUBoxOnline.renderer.sharedMaterial.color;
            onlineColor.a = onlineAlpha;
            HUBoxOnline.renderer.sharedMaterial.color = onlineColor;
            yield return null;
        }
    }
    public virtual void GunsReloadStarted()
    {
        // Both reload animations are stopped by name before one starts, so only one coroutine
        // drives HuOffsetV at a time. Stopping by string only works because they are started by
        // string.
        StopCoroutine("GunsReloadStartedExecute");
        StopCoroutine("GunsReloadFinishedExecute");
        StartCoroutine("GunsReloadStartedExecute");
    }
    public virtual System.Collections.IEnumerator GunsReloadStartedExecute()
    {
        // Lerping toward -1.1 lets HuOffsetV actually fall below -1, which ends the loop; the ammo
        // alpha drops with it (0.85 + offset).
        while (HuOffsetV > -1)
        {
            HuOffsetV = UnityEngine.Mathf.Lerp(HuOffsetV, -1.1F, UnityEngine.Time.deltaTime * 10);
            UnityEngine.Color ammoColor = HUAmmo.renderer.material.color;
            ammoColor.a = 0.85f + HuOffsetV;
            HUAmmo.renderer.material.color = ammoColor;
            float ammoBoxAlpha = HUAmmo.renderer.material.color.a * 0.8F;
            UnityEngine.Color ammoBoxColor = HUAmmoBox.renderer.sharedMaterial.color;
            ammoBoxColor.a = ammoBoxAlpha;
            HUAmmoBox.renderer.sharedMaterial.color = ammoBoxColor;
            yield return null;
        }
    }
    public virtual void GunsReloadFinished()
    {
        StopCoroutine("GunsReloadStartedExecute");
        StopCoroutine("GunsReloadFinishedExecute");
        StartCoroutine("GunsReloadFinishedExecute");
    }
    public virtual System.Collections.IEnumerator GunsReloadFinishedExecute()
    {
        // The offset starts from fully lowered (-1) and the ammo box position is reset to match
        // before it rises.
        HuOffsetV = -1;
        UnityEngine.Vector3 ammoBoxPosition = HUAmmoBox.localPosition;
        ammoBoxPosition.y = HuOffsetV;
        HUAmmoBox.localPosition = ammoBoxPosition;
        // The target of 0.1 overshoots the 0 threshold so that the loop ends in a finite number of
        // frames.
        while (HuOffsetV < 0)
        {
            HuOffsetV = UnityEngine.Mathf.Lerp(HuOffsetV, 0.1F, UnityEngine.Time.deltaTime * 14);
            UnityEngine.Color ammoColor = HUAmmo.renderer.material.color;
            ammoColor.a = 0.85f + HuOffsetV;
            HUAmmo.renderer.material.color = ammoColor;
            float ammoBoxAlpha = HUAmmo.renderer.material.color.a * 0.8F;
            UnityEngine.Color ammoBoxColor = HUAmmoBox.renderer.sharedMaterial.color;
            ammoBoxColor.a = ammoBoxAlpha;
            HUAmmoBox.renderer.sharedMaterial.color = ammoBoxColor;
            yield return null;
        }
    }
    public virtual System.Collections.IEnumerator Tutorial()
    {
        // TutorialAllow is set to the name of the button being highlighted. Each step then waits
        // until Menus.TutorialState changes away from that step's value.
        Menus.IsTutorial = true;
        Menus.TutorialAllow = "MainPlay";
        // TutorialFlash is started by name with its target so that StopCoroutine("TutorialFlash")
        // can end it. It then leaves the button at whatever flash colour it had, so the next line
        // resets the button to grey.
        StartCoroutine("TutorialFlash", MainPlay);
        while (Menus.TutorialState == 0) yield return null;
        StopCoroutine("TutorialFlash");
        MainPlay.color = new UnityEngine.Color(0.5F, 0.5F, 0.5F, 0.5F);
        yield return null;
        // If pressing Play opened the login menu, the tutorial is paused while the player logs in,
        // and then Play is highlighted again for step 1. Otherwise the counter is advanced by hand
        // so that the suite step below still waits on state 2.
        if (LoginMenu.activeInHierarchy)
        {
            Menus.IsTutorial = false;
            while (LoginMenu.activeInHierarchy) yield return null;
            Menus.IsTutorial = true;
            Menus.TutorialAllow = "MainPlay";
            StartCoroutine("TutorialFlash", MainPlay);
            while (Menus.TutorialState == 1) yield return null;
            StopCoroutine("TutorialFlash");
            MainPlay.color = new UnityEngine.Color(0.5F, 0.5F, 0.5F, 0.5F);
        }
        else { Menus.TutorialState++; }
        // The remaining steps lead the player through Indoor, Practice and a mode's Practice
        // button. They wait on states 2, 3 and 4 in turn.
        Menus.TutorialAllow = "SuiteIndoor";
        StartCoroutine("TutorialFlash", SuiteIndoor);
        while (Menus.TutorialState == 2) yield return null;
        StopCoroutine("TutorialFlash");
        SuiteIndoor.color = new UnityEngine.Color(0.5F, 0.5F, 0.5F, 0.5F);
        Menus.TutorialAllow = "PlayPractice";
        StartCoroutine("TutorialFlash", PlayPractice);
        while (Menus.TutorialState == 3) yield return null;
        StopCoroutine("TutorialFlash");
        PlayPractice.color = new UnityEngine.Color(0.5F, 0.5F, 0.5F, 0.5F);
        Menus.TutorialAllow = "ModesPractice";
        StartCoroutine("TutorialFlash", ModesPractice);
        while (Menus.TutorialState == 4) yield return null;
        StopCoroutine("TutorialFlash");
        ModesPractice.color = new UnityEngine.Color(0.5F, 0.5F, 0.5F, 0.5F);
        // The counter is reset to 0 so that Tutorial2 and Tutorial3 can start their own waits at
        // 0. MidTutorial records that this stage has finished.
        Menus.TutorialState = 0;
        Menus.IsTutorial = false;
        MidTutorial = 1;
    }
    public virtual System.Collections.IEnumerator Tutorial2()
    {
        while (!Menus.GameEnded) yield return null;
        // This stage waits for the first match to end and then only highlights the game-over Quit
        // button.
        Menus.IsTutorial = true;
        Menus.TutorialAllow = "GameOverQuit";
        StartCoroutine("TutorialFlash", GameOverQuit);
        while (Menus.TutorialState == 0) yield return null;
        StopCoroutine("TutorialFlash");
        GameOverQuit.color = new UnityEngine.Color(0.5F, 0.5F, 0.5F, 0.5F);
        Menus.TutorialState = 0;
        Menus.IsTutorial = false;
        MidTutorial = 2;
    }
    public virtual System.Collections.IEnumerator Tutorial3()
    {
        Menus.IsTutorial = true;
        Menus.TutorialAllow = "MainShop";
        StartCoroutine("TutorialFlash", MainShop);
        while (Menus.TutorialState == 0) yield return null;
        StopCoroutine("TutorialFlash");
        MainShop.color = new UnityEngine.Color(0.5F, 0.5F, 0.5F, 0.5F);
        Menus.TutorialAllow = "StorePrize";
        StartCoroutine("TutorialFlash", StorePrize);
        while (Menus.TutorialState == 1) yield return null;
        StopCoroutine("TutorialFlash");
        StorePrize.color = new UnityEngine.Color(0.5F, 0.5F, 0.5F, 0.5F);
        // The tutorial is switched off while the prize popup is open, and then resumed to
        // highlight StoreBack, which waits while the state is 3.
        Menus.IsTutorial = false;
        while (!PopupMenu.activeInHierarchy) yield return null;
        while (PopupMenu.activeInHierarchy) yield return null;
        Menus.IsTutorial = true;
        Menus.TutorialAllow = "StoreBack";
        StartCoroutine("TutorialFlash", StoreBack);
        while (Menus.TutorialState == 3) yield return null;
        StopCoroutine("TutorialFlash");
        StoreBack.color = new UnityEngine.Color(0.5F, 0.5F, 0.5F, 0.5F);
        Menus.IsTutorial = false;
        MidTutorial = 0;
    }
    public virtual System.Collections.IEnumerator TutorialFlash(UnityEngine.GUITexture Target)
    {
        float Counter = default(float);
        bool FlashOn = default(bool);
        while (true)
        {
            Counter += UnityEngine.Time.deltaTime;
            // The button swaps between a bright and a dim colour every 0.25 s. It loops until it
            // is stopped by name, because the loop has no exit.
            if (Counter > 0.25f)
            {
                Counter = 0;
                FlashOn = !FlashOn;
                if (FlashOn) Target.color = new UnityEngine.Color(1, 1, 1, 0.8F); else Target.color = new UnityEngine.Color(0.3F, 0.3F, 0.3F, 0.5F);
            }
            yield return null;
        }
    }
    public static float OutdoorGroundPosition(float ZPos)
    {
        // A linear map of Z to a ground height, for example Z = 0 gives -9.740857 and Z = 10 gives
        // about -8.452.
        return 0.12884286f * ZPos + -9.740857f;
    }
    public virtual System.Collections.IEnumerator RunGame()
    {
        // Simulated matches also run SimMatch next to the clock. LastFire is reset so that the
        // fire timing starts from the beginning of the match.
        if (Menus.IsSim == true) StartCoroutine("SimMatch");
        LastFire = UnityEngine.Time.time;
        float TimeRemaining = default(float);
        float StartTime = UnityEngine.Time.time;
        while (true)
        {
            // The match lasts 40 seconds from StartTime. For example, 12.345 s left gives seconds
            // 12 and fraction 34, shown as "12.34".
            TimeRemaining = 40 + StartTime - UnityEngine.Time.time;
            int seconds = (int)(TimeRemaining % 60);
            int fraction = (int)(TimeRemaining * 100 % 100);
            // Once time runs out the clock is set to "0.00" rather than a negative value, GameOver
            // starts, and this coroutine ends.
            if (TimeRemaining < 0)
            {
                ScoreTimer.text = "0.00";
                StartCoroutine_Auto(GameOver());
                yield break;
            }
            ScoreTimer.text = string.Format("{0:0}.{1:00}", seconds, fraction);
            yield return null;
        }
    }
    public virtual void GainedLevel(int Level)
    {
        // The stored level high score is refreshed from Menu.Level(), not from the Level argument.
        Menus.HighScore("level", Menu.Level());
        int i = default(int);
        // ModeRequirements and ModeNames are parallel arrays. The first requirement equal to the
        // new level shows the rank-up screen naming that unlocked map, and break stops the loop
        // there. If no requirement matches, nothing is shown.
        for (; i < ModeRequirements.Length; i++)
            if (Level == ModeRequirements[i])
            {
                RankedUpMenu.SetActive(true);
                RankedUpBadge.texture = GetRankBadge(Level);
                RankedUpName.text = Menus.PlayerName.ToUpper();
                RankedUpRank.text = GetRankName(Level) + " (" + Level + ")";
                RankedUpUnlock.text = Loc.L("NewMap").ToUpper() + ": " + ModeNames[i];
                break;
            }
    }
    public virtual System.Collections.IEnumerator FlashDice(UnityEngine.GameObject Obj)
    {
        // The object stays visible for 0.1 s plus three more frames, so the flash is still seen on
        // a low frame rate.
        Obj.SetActive(true);
        yield return new UnityEngine.WaitForSeconds(0.1F);
        yield return null;
        yield return null;
        yield return null;
        Obj.SetActive(false);
    }
    public virtual System.Collections.IEnumerator DropBlockTarget(UnityEngine.Transform Target)
    {
        float Speed = 1;
        // The loop also stops if the target is destroyed elsewhere, since a destroyed Unity object
        // compares equal to null.
        while (Target != null)
        {
            // The fall speed starts at 1 and gains 1 per second until it passes 1.4 (about 0.4 s),
            // and then gains 15 per second, so the block drops slowly before plunging.
            if (Speed < 1.4f) Speed += UnityEngine.Time.deltaTime; else Speed += UnityEngine.Time.deltaTime * 15;
            float newY = Target.position.y - (Speed * UnityEngine.Time.deltaTime);
            UnityEngine.Vector3 targetPosition = Target.position;
            targetPosition.y = newY;
            Target.position = targetPosition;
            // The target is destroyed once it falls below -6.5, which ends the coroutine.
            if (Target.position.y < -6.5f)
            {
                UnityEngine.Object.Destroy(Target.gameObject);
                yield break;
            }
            yield return null;
        }
    }
    public virtual void ShowFragments(bool WasYou, UnityEngine.Vector3 Location, UnityEngine.Material BlockMaterial)
    {
        UnityEngine.GameObject TargetPiece = null;
        float PositionDiff = default(float);
        // Each side takes turns between two fragment sets, so a new burst can start while the
        // previous one is still flying.
        if (WasYou)
        {
            if (CurrentFragmentYou == 0)
            {
                TargetPiece = FragmentsYou0;
                CurrentFragmentYou++;
            }
            else
            {
                TargetPiece = FragmentsYou1;
                CurrentFragmentYou = 0;
            }
            // PositionDiff is the hit's X offset from the shooter, this object for the player or
            // OpponentBulletPosition for the opponent. It shifts the fragments' sideways velocity
            // range.
            PositionDiff = Location.x - transform.position.x;
        }
        else
        {
            if (CurrentFragmentOpp == 0)
            {
                TargetPiece = FragmentsOpp0;
                CurrentFragmentOpp++;
            }
            else
            {
                TargetPiece = FragmentsOpp1;
                CurrentFragmentOpp = 0;
            }
            PositionDiff = Location.x - Guns.OpponentBulletPosition.x;
        }
        // Every child of the chosen set is reused: it gets the hit block's texture, is moved to
        // the hit point and is given new random velocities.
        TargetPiece.SetActive(true);
        UnityEngine.Transform fragment;
        System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(TargetPiece.transform);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is UnityEngine.Transform)) current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.Transform));
            fragment = ((UnityEngine.Transform)current);
            fragment.renderer.sharedMaterial.mainTexture = BlockMaterial.mainTexture;
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, fragment);
            fragment.transform.position = Location;
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, fragment);
            // With int arguments Random.Range excludes its maximum, so the angular X and Y values
            // are whole numbers from -20 to 19.
            fragment.rigidbody.angularVelocity = new UnityEngine.Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(8, 14));
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, fragment);
            // The X range is centred on PositionDiff. For example, a hit at x = 3 with the shooter
            // at x = 1 gives PositionDiff 2 and an X velocity between -13 and 17.
            fragment.rigidbody.velocity = new UnityEngine.Vector3(UnityEngine.Random.Range(-15 + PositionDiff, 15 + PositionDiff), UnityEngine.Random.Range(0, 20), UnityEngine.Random.Range(-10, 20));
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, fragment);
        }
    }
}
