/*
 * Holds two groups of code: target animations used during rounds (shadow targets, slot results,
 * gold-bar shadows, oysters, bulbs) and the menu economy. The economy part covers XP, gold, store
 * purchases, the login prize streak, the mode and weapon screens, and gun upgrades. All lasting
 * state goes through Saver keys such as Currency, ConsecutiveLogins, LastPrize, AllLevels,
 * ProPack, Doubler, UnlockedGun<n> and GunUpgrades<gun>,<category>. ProPack overrides the unlock
 * checks: every mode counts as unlocked, every gun as owned, and every upgrade as maxed. Gun stats
 * are computed only in GetGunStat, which feeds both round setup and the weapons screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// TargetTracker sweeps from 0 to 40 and back forever. Its speed is 5 units per second times 1
	/// + elapsed / 20, with elapsed capped at 40 s, so it climbs from 5 to 15. For example, at 20 s
	/// the factor is 2, giving 10 per second, so one 40-unit pass takes 4 s. The side targets move
	/// along z from 9 to 49, while the middle one runs the other way, from 53 to 13.
	/// </summary>
	public virtual IEnumerator MoveShadowTarget () {
		float TargetTracker = 0;
		float StartTime = Time.time;
		Vector3 Pos;
		while (true) {
			while (TargetTracker < 40) {
				TargetTracker += 5 * Time.deltaTime * (1 + Mathf.Clamp(Time.time - StartTime, 0, 40) / 20.0f);
				Pos = InstantiatedTargets[0].transform.position;
				Pos.z = ((TargetTracker) + 9);
				InstantiatedTargets[0].transform.position = Pos;
				Pos = InstantiatedTargets[1].transform.position;
				Pos.z = ((TargetTracker) + 9);
				InstantiatedTargets[1].transform.position = Pos;
				Pos = InstantiatedTargets[2].transform.position;
				Pos.z = ((40 - TargetTracker) + 13);
				InstantiatedTargets[2].transform.position = Pos;
				yield return null;
			}
			while (TargetTracker > 0) {
				TargetTracker -= 5 * Time.deltaTime * (1 + Mathf.Clamp(Time.time - StartTime, 0, 40) / 20.0f);
				Pos = InstantiatedTargets[0].transform.position;
				Pos.z = ((TargetTracker) + 9);
				InstantiatedTargets[0].transform.position = Pos;
				Pos = InstantiatedTargets[1].transform.position;
				Pos.z = ((TargetTracker) + 9);
				InstantiatedTargets[1].transform.position = Pos;
				Pos = InstantiatedTargets[2].transform.position;
				Pos.z = ((40 - TargetTracker) + 13);
				InstantiatedTargets[2].transform.position = Pos;
				yield return null;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// The layer of SlotResultPassThrough is used as a signal. Any nonzero value is handed to
	/// DropGoldBars and then cleared to 0, so each result triggers only once.
	/// </summary>
	public virtual IEnumerator SlotMachineCheckResults () {
		while (true) {
			if (SlotResultPassThrough.layer != 0) {
				StartCoroutine_Auto(DropGoldBars(SlotResultPassThrough.layer));
				SlotResultPassThrough.layer = 0;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Keeps the shadow lying flat under the bar, keeping only its yaw, at a fixed world height.
	/// The loop ends once the bar is no longer active in the hierarchy.
	/// </summary>
	public virtual IEnumerator GoldBarShadow (Transform Shadow) {
		GameObject Bar = Shadow.parent.gameObject;
		while (Bar.activeInHierarchy) {
			Shadow.eulerAngles = new Vector3(90, Shadow.eulerAngles.y, 0);
			Shadow.localPosition = Vector3.zero;
			Vector3 ShadowPos = Shadow.position;
			ShadowPos.y = -10.8392f;
			Shadow.position = ShadowPos;
			yield return null;
		}
	}
	
	public virtual IEnumerator MoveOyster (Transform Obj) {
		// Whether this opening reveals a gold bar depends only on the mode number and
		// OysterIterations, which round setup resets to 0. So each round of a mode repeats the
		// same bar pattern.
		if (Mathf.Sin(Math.Abs(Menus.GameMode) * 13.8f + OysterIterations * 19.5f) > 0) {
			foreach (Transform Child in Obj.parent) {
				if (Child.name == "GoldBar") {
					Child.gameObject.collider.enabled = true;
					Child.gameObject.SetActive(true);
					break;
				}
			}
		}
		OysterIterations++;
		float Rot = 0;
		// The lid eases toward 83 degrees and stops once past 80. At 60 fps the first step gives
		// 83 * 5/60, about 6.9 degrees.
		while (Rot < 80) {
			Rot = Mathf.Lerp(Rot, 83, Time.deltaTime * 5);
			Obj.localEulerAngles = new Vector3(Rot, 0, 0);
			yield return null;
		}
		yield return new WaitForSeconds(5);
		// The lid eases toward -3 so that it actually crosses 0 in finite time. The clamp then
		// holds it at exactly 0, which ends the loop.
		while (Rot > 0) {
			Rot = Mathf.Lerp(Rot, -3, Time.deltaTime * 5);
			Rot = Mathf.Clamp(Rot, 0, 9999);
			Obj.localEulerAngles = new Vector3(Rot, 0, 0);
			yield return null;
		}
		Obj.parent.name = "Oyster";
	}
	
	/// <summary>
	/// The bulb's parent name, "0" to "3", sets the volume, and any other name gives 0, so the zap
	/// plays at 0.2. The flare is hidden for 10 s and comes back with a reverse zap unless the game
	/// has ended. FX.pitch is set on the shared source, so later sounds keep that pitch until
	/// something changes it.
	/// </summary>
	public virtual IEnumerator HitBulb (GameObject Obj) {
		float Volume = 0;
		String Name;
		Name = Obj.transform.parent.name;
		if (Name == "0") Volume = 0.5f; else if (Name == "1") Volume = 0.4f; else if (Name == "2") Volume = 0.3f; else if (Name == "3") Volume = 0.25f;
		Obj.SetActive(false);
		FX.pitch = UnityEngine.Random.Range(0.95f, 1.15f);
		FX.PlayOneShot(ZapShort, Volume + 0.2f);
		yield return new WaitForSeconds(10);
		if (!Menus.GameEnded) {
			Obj.SetActive(true);
			FX.pitch = UnityEngine.Random.Range(0.95f, 1.15f);
			FX.PlayOneShot(ZapReverse, Volume);
		}
	}
	
	public virtual void UnlockCompleted (String Instance) {
		
	}

	public virtual void AddXP (int Change) {
		Menu.AddExperience(Change);
		TickerRankValue.text = "(" + Menu.Level() + ")";
		TickerBadge.texture = GetRankBadge(Menu.Level());
		Rect FillInset = TickerRankFill.pixelInset;
		// The fill width is progress * Scale * 68 pixels. For example, progress 0.5 at scale 2
		// gives 68.
		FillInset.width = Menu.Progress() * Settings.Scale * 68;
		TickerRankFill.pixelInset = FillInset;
	}

	/// <summary>
	/// Reads, adds and saves in one step, so a negative Change spends gold. The balance check for
	/// spending is done by EnoughGold, not here.
	/// </summary>
	public virtual void AddCurrency (int Change) {
		int Amount = Saver.GetInt("Currency");
		Amount += Change;
		Saver.Set("Currency", Amount);
		TickerCurrencyText.text = Amount.ToString();
		Saver.Save();
	}

	public virtual void FlurryStatsGenerate () {
		// Builds comma-separated name,value pairs from the saved counters.
		Menus.FlurryStats = "Currency," + Saver.GetInt("Currency") + ",Wins," + Saver.GetInt("totalWins") + ",Losses," + Saver.GetInt("totalLosses") + ",Practices," + Saver.GetInt("totalPractices");
	}

	public virtual void LoginSubmitted () {
		TickerName.text = Menus.PlayerName;
	}

	/// <summary>
	/// Uses &gt;=, so paying an exact balance is allowed and leaves 0. A true result means the gold
	/// has already been taken.
	/// </summary>
	public virtual bool EnoughGold (int Requirement) {
		if (Saver.GetInt("Currency") >= Requirement) {
			AddCurrency(-Requirement);
			return true;
		}
		else {
			Menu.Popup(Loc.L("NotEnough"), "You do not have enough gold to complete this unlock. Keep winning matches to earn more!");
			return false;
		}
	}

	/// <summary>
	/// Each purchase id either grants gold (saved through AddCurrency) or sets a saved flag, and an
	/// unknown id does nothing. Doubler and ProPack dim their store tiles to alpha 0.2 to mark them
	/// as owned. AllLevels and ProPack redraw whichever of the modes or suite menus is open so that
	/// its locks update at once.
	/// </summary>
	public virtual void CompletePurchase (String message) {
		if (message == "gold0") AddCurrency(200);
		else if (message == "gold1") AddCurrency(600);
		else if (message == "gold2") AddCurrency(1500);
		else if (message == "gold3") AddCurrency(3500);
		else if (message == "gold4") AddCurrency(10000);
		else if (message == "doubler") {
			Saver.Set("Doubler", true);
			Color DoublerColor = StoreDoubler.color;
			DoublerColor.a = 0.2f;
			StoreDoubler.color = DoublerColor;
			Color DoublerTextColor = StoreDoublerText.material.color;
			DoublerTextColor.a = 0.2f;
			StoreDoublerText.material.color = DoublerTextColor;
			Saver.Save();
		}
		else if (message == "alllevels") {
			Saver.Set("AllLevels", true);
			Saver.Save();
			if (ModesMenu.activeInHierarchy) {
				ShowModes(SelectedSuite, SelectedMode);
			}
			else if (SuiteMenu.activeInHierarchy) {
				Menu.Hid("BonusMaps");
				ShowSuite();
			}
		}
		else if (message == "propack") {
			Saver.Set("ProPack", true);
			Color ProPackColor = StoreProPack.color;
			ProPackColor.a = 0.2f;
			StoreProPack.color = ProPackColor;
			Saver.Save();
			if (ModesMenu.activeInHierarchy) {
				ShowModes(SelectedSuite, SelectedMode);
			}
			else if (SuiteMenu.activeInHierarchy) {
				Menu.Hid("BonusMaps");
				ShowSuite();
			}
		}
	}

	public virtual void PrizeClaimed (bool FirstPrize) {
		int Consecutive = 0;
		if (FirstPrize) {
			Saver.Set("ConsecutiveLogins", 1);
			AddCurrency(LoginPrizes[0]);
		}
		else {
			// A claim within two days (172800 s) of the last prize extends the streak. A later
			// claim resets the streak to 1, while Consecutive stays 0, so the clamp below pays
			// LoginPrizes[0].
			if (DateTime.Now.Subtract(Saver.GetDate("LastPrize")).TotalSeconds < 60 * 60 * 24 * 2) {
				Consecutive = Saver.GetInt("ConsecutiveLogins");
				Consecutive++;
				Saver.Set("ConsecutiveLogins", Consecutive);
			}
			else Saver.Set("ConsecutiveLogins", 1);
			// The streak maps to a prize index of streak - 1, clamped to the table. For example,
			// streak 4 with three prizes pays LoginPrizes[2].
			AddCurrency(LoginPrizes[Mathf.Clamp(Consecutive - 1, 0, LoginPrizes.Length - 1)]);
		}
		CoinAudio.Play();
		ShowStore();
	}

	public virtual void ShowStore () {
		Menu.Sho("Store");
		Menu.Get("StoreAds").GetComponent<GUIText>().text = Loc.L("RemoveAds").ToUpper();
		if (Saver.GetBoolean("Doubler")) {
			Color DoublerColor = StoreDoubler.color;
			DoublerColor.a = 0.2f;
			StoreDoubler.color = DoublerColor;
			Color DoublerTextColor = StoreDoublerText.material.color;
			DoublerTextColor.a = 0.2f;
			StoreDoublerText.material.color = DoublerTextColor;
		}
		if (Saver.GetBoolean("ProPack")) {
			Color ProPackColor = StoreProPack.color;
			ProPackColor.a = 0.2f;
			StoreProPack.color = ProPackColor;
		}
		// Prize amounts are revealed only for streak days already reached, and later days show
		// "+??". For example, with three prizes and a streak of 1 the text is "+" +
		// LoginPrizes[0], then "+??" twice, one per line.
		String Text = "";
		int Logins = Saver.GetInt("ConsecutiveLogins");
		for (int I = 0; I < LoginPrizes.Length; I++) {
			if (I < Logins) {
				Text += "+" + LoginPrizes[I];
				StorePrizeIcons[I].enabled = true;
			}
			else {
				Text += "+??";
				StorePrizeIcons[I].enabled = false;
			}
			if (I != LoginPrizes.Length - 1) Text += "\n";
		}
		StorePrizePayouts.text = Text;
		StorePrice0.text = Menu.PurchasableItemCost("gold0");
		StorePrice1.text = Menu.PurchasableItemCost("gold1");
		StorePrice2.text = Menu.PurchasableItemCost("gold2");
		StorePrice3.text = Menu.PurchasableItemCost("gold3");
		StorePrice4.text = Menu.PurchasableItemCost("gold4");
		StorePriceDoubler.text = Menu.PurchasableItemCost("doubler");
		StorePriceProPack.text = Menu.PurchasableItemCost("propack");
	}

	public virtual IEnumerator PrizeCounter () {
		while (true) {
			yield return new WaitForSeconds(1);
			// Recomputed once a second from the saved LastPrize time, using local clock time.
			Menus.TimeSinceLastPrize = (float)DateTime.Now.Subtract(Saver.GetDate("LastPrize")).TotalSeconds;
			if (Menus.TimeSinceLastPrize > Menu.TimeBetweenPrizes) {
				Color PrizeColor = StorePrize.color;
				PrizeColor.a = 0.5f;
				StorePrize.color = PrizeColor;
				Color PrizeTextColor = StorePrizeText.material.color;
				PrizeTextColor.a = 1.0f;
				StorePrizeText.material.color = PrizeTextColor;
				StorePrizeText.text = Loc.L("CLAIM");
			}
			else {
				// Uses integer division. For example, 3725 s left gives 1 hour, 62 % 60 = 2
				// minutes and 5 seconds, shown as "1:02:05". Only minutes and seconds get a
				// leading zero.
				int TimeUntilNextPrize = (int)(Menu.TimeBetweenPrizes - Menus.TimeSinceLastPrize);
				int Hours = (int)(Mathf.Floor(TimeUntilNextPrize / 60 / 60));
				int Minutes = (int)(Mathf.Floor(TimeUntilNextPrize / 60 % 60));
				int Seconds = TimeUntilNextPrize % 60;
				Color PrizeColor = StorePrize.color;
				PrizeColor.a = 0.2f;
				StorePrize.color = PrizeColor;
				Color PrizeTextColor = StorePrizeText.material.color;
				PrizeTextColor.a = 0.5f;
				StorePrizeText.material.color = PrizeTextColor;
				String ExtraZeroSec = "";
				String ExtraZeroMin = "";
				if (Seconds < 10) ExtraZeroSec = "0";
				if (Minutes < 10) ExtraZeroMin = "0";
				StorePrizeText.text = Hours + ":" + ExtraZeroMin + Minutes + ":" + ExtraZeroSec + Seconds;
			}
		}
	}

	public virtual int ModesUnlockedIndoor () {
		int Level = Menu.Level();
		int I;
		// Returns the index of the first locked indoor mode, which is the count of leading
		// unlocked modes. For example, with requirements 0, 2, 5 and level 3 the result is 2.
		// Either unlock flag makes it return IndoorModes.
		for (I = 0; I < IndoorModes; I++) if (Level < ModeRequirements[I] && !Saver.GetBoolean("AllLevels") && !Saver.GetBoolean("ProPack")) return I;
		return I;
	}

	public virtual int ModesUnlockedOutdoor () {
		int Level = Menu.Level();
		int I;
		// Does the same over the outdoor range, then subtracts IndoorModes so the count starts at
		// 0.
		for (I = IndoorModes; I < IndoorModes + OutdoorModes; I++) if (Level < ModeRequirements[I] && !Saver.GetBoolean("AllLevels") && !Saver.GetBoolean("ProPack")) return I - IndoorModes;
		return I - IndoorModes;
	}

	public virtual void ShowSuite () {
		MainMenu.SetActive(false);
		SuiteMenu.SetActive(true);
		SuiteProgressIndoor.text = ModesUnlockedIndoor() + "/" + IndoorModes;
		SuiteProgressOutdoor.text = ModesUnlockedOutdoor() + "/" + OutdoorModes;
		// The space suite has no level requirements checked here; it is all or nothing on the two
		// unlock flags.
		if (Saver.GetBoolean("AllLevels") || Saver.GetBoolean("ProPack")) SuiteProgressSpace.text = SpaceModes + "/" + SpaceModes;
		else SuiteProgressSpace.text = "0/" + SpaceModes;
	}

	/// <summary>
	/// Index is a global mode index covering indoor, then outdoor, then space modes. Suite is used
	/// only to hide the arrows at that suite's first and last index. Indices 0 to 13 play a preview
	/// sound, and any other index plays none.
	/// </summary>
	public virtual void ShowModes (int Suite, int Index) {
		PlayMenu.SetActive(false);
		ModesMenu.SetActive(true);
		SelectedMode = Index;
		if (SelectedMode == 0) Menus.EffectsSource.PlayOneShot(ShatterImpact, 0.3f);
		else if (SelectedMode == 1) Menus.EffectsSource.PlayOneShot(SmallMetalSounds[0], 0.2f);
		else if (SelectedMode == 2) Menus.EffectsSource.PlayOneShot(Ding, 0.22f);
		else if (SelectedMode == 3) Menus.EffectsSource.PlayOneShot(WallImpact, 0.3f);
		else if (SelectedMode == 4) Menus.EffectsSource.PlayOneShot(ZapShort, 0.3f);
		else if (SelectedMode == 5) Menus.EffectsSource.PlayOneShot(MetalImpact, 0.25f);
		else if (SelectedMode == 6) Menus.EffectsSource.PlayOneShot(RobotGrind, 0.25f);
		else if (SelectedMode == 7) Menus.EffectsSource.PlayOneShot(TrafficDing, 0.3f);
		else if (SelectedMode == 8) Menus.EffectsSource.PlayOneShot(BalloonPop, 0.3f);
		else if (SelectedMode == 9) Menus.EffectsSource.PlayOneShot(CarRev, 0.3f);
		else if (SelectedMode == 10) Menus.EffectsSource.PlayOneShot(UFOHit, 0.3f);
		else if (SelectedMode == 11) Menus.EffectsSource.PlayOneShot(FireworkExplosions[0], 0.3f);
		else if (SelectedMode == 12) Menus.EffectsSource.PlayOneShot(BodyImpact, 0.3f);
		else if (SelectedMode == 13) Menus.EffectsSource.PlayOneShot(MoleSounds[0], 0.4f);
		ModesBox.texture = ModeTextures[SelectedMode];
		if ((Suite == 0 && Index == 0) || (Suite == 1 && Index == IndoorModes) || (Suite == 2 && Index == IndoorModes + OutdoorModes)) ModesArrowLeft.gameObject.SetActive(false);
		else ModesArrowLeft.gameObject.SetActive(true);
		if ((Suite == 0 && Index == IndoorModes - 1) || (Suite == 1 && Index == IndoorModes + OutdoorModes - 1) || (Suite == 2 && Index == IndoorModes + OutdoorModes + SpaceModes - 1)) ModesArrowRight.gameObject.SetActive(false);
		else ModesArrowRight.gameObject.SetActive(true);
		ModesDescription.text = ModeDescriptions[SelectedMode];
		ModesTitle.text = ModeNames[SelectedMode].ToUpper();
		// High-score boards follow NonModeBoards leaderboard entries, so mode Index reads board
		// Index + NonModeBoards.
		ModesHighScore.text = Loc.L("High Score") + ": " + Saver.GetInt(App.Leaderboards[Index + NonModeBoards].ID);
		// Debug builds skip the lock, as do the AllLevels and ProPack flags.
		if (Menu.Level() < ModeRequirements[SelectedMode] && !Saver.GetBoolean("AllLevels") && !Saver.GetBoolean("ProPack") && !UnityEngine.Debug.isDebugBuild) {
			ModesPlayButtons.SetActive(false);
			ModesLock.SetActive(true);
			ModesUnlock.gameObject.SetActive(true);
			ModesLockRank.text = "(" + ModeRequirements[SelectedMode] + ")";
			ModesLockBadge.texture = GetRankBadge(ModeRequirements[SelectedMode]);
		}
		else {
			ModesPlayButtons.SetActive(true);
			ModesUnlock.gameObject.SetActive(false);
			ModesLock.SetActive(false);
		}
		// When the authentication check passes, the invite button is shown and the practice button
		// and label move left to make room. Otherwise practice is centred.
		if (Menus.GameCenterAuthenticated()) {
			ModesInvite.gameObject.SetActive(true);
			Rect PracticeInset = ModesPractice.pixelInset;
			PracticeInset.x = -86 * Settings.Scale;
			ModesPractice.pixelInset = PracticeInset;
			Vector2 PracticeOffset = ModesPracticeText.pixelOffset;
			PracticeOffset.x = -45 * Settings.Scale;
			ModesPracticeText.pixelOffset = PracticeOffset;
			Rect InviteInset = ModesInvite.pixelInset;
			InviteInset.x = 4 * Settings.Scale;
			ModesInvite.pixelInset = InviteInset;
			Vector2 InviteOffset = ModesInviteText.pixelOffset;
			InviteOffset.x = 45 * Settings.Scale;
			ModesInviteText.pixelOffset = InviteOffset;
		}
		else {
			ModesInvite.gameObject.SetActive(false);
			Rect PracticeInset = ModesPractice.pixelInset;
			PracticeInset.x = -41 * Settings.Scale;
			ModesPractice.pixelInset = PracticeInset;
			Vector2 PracticeOffset = ModesPracticeText.pixelOffset;
			PracticeOffset.x = 0;
			ModesPracticeText.pixelOffset = PracticeOffset;
		}
	}

	public virtual void ShowWeapons () {
		MainMenu.SetActive(false);
		WeaponsMenu.SetActive(true);
		WeaponsName.text = Guns.AllGuns[VisibleGun].Name;
		WeaponsAmmo.text = Guns.AllGuns[VisibleGun].MaxAmmo + " x";
		WeaponsImage.texture = WeaponsTextures[VisibleGun];
		if (VisibleGun == 0) WeaponsArrowLeft.gameObject.SetActive(false);
		else WeaponsArrowLeft.gameObject.SetActive(true);
		if (VisibleGun == Guns.AllGuns.Length - 1) WeaponsArrowRight.gameObject.SetActive(false);
		else WeaponsArrowRight.gameObject.SetActive(true);
		// Gun 0 is always owned. Browsing to an owned gun also selects it and saves it as
		// SelectedGun right away.
		if (VisibleGun == 0 || Saver.GetBoolean("UnlockedGun" + VisibleGun) || Saver.GetBoolean("ProPack")) {
			WeaponsUpgrade.SetActive(true);
			Saver.Set("SelectedGun", VisibleGun);
			Saver.Save();
			WeaponsUnlock.SetActive(false);
			SelectedGun = VisibleGun;
		}
		else {
			WeaponsUpgrade.SetActive(false);
			WeaponsUnlock.SetActive(true);
			WeaponsUnlockCost.text = Guns.AllGuns[VisibleGun].Requirement.ToString();
		}
		for (int I = 0; I < WeaponsUpgradeStats.Length; I++) {
			// Stats are shown multiplied by 1000 and rounded, and bars are 237 pixels wide at full
			// value.
			WeaponsUpgradeStats[I].text = Mathf.Round(GetGunStat(VisibleGun, I) * 1000).ToString();
			Rect FillInset = WeaponsUpgradeFills[I].pixelInset;
			FillInset.width = GetGunStat(VisibleGun, I) * 237 * Settings.Scale;
			WeaponsUpgradeFills[I].pixelInset = FillInset;
			if (GetGunUpgradeLevel(VisibleGun, I) == UpgradeCosts.Length) {
				WeaponsUpgradeButtons[I].gameObject.SetActive(false);
				WeaponsUpgradeFillsMini[I].enabled = false;
				WeaponsUpgradeCosts[I].text = "";
				WeaponsUpgradeValues[I].text = "";
			}
			else {
				WeaponsUpgradeButtons[I].gameObject.SetActive(true);
				WeaponsUpgradeFillsMini[I].enabled = true;
				Rect MiniInset = WeaponsUpgradeFillsMini[I].pixelInset;
				// The mini bar height is the fraction of upgrades bought, out of 28 pixels. The
				// next cost grows with sqrt(gun + 1); for example, a base cost of 100 on gun 3
				// shows 200.
				MiniInset.height = 28 * Settings.Scale * GetGunUpgradeLevel(VisibleGun, I) * 1.0f / UpgradeCosts.Length;
				WeaponsUpgradeFillsMini[I].pixelInset = MiniInset;
				WeaponsUpgradeCosts[I].text = Mathf.Round(UpgradeCosts[GetGunUpgradeLevel(VisibleGun, I)] * Mathf.Sqrt(VisibleGun + 1)).ToString();
				WeaponsUpgradeValues[I].text = "+" + UpgradeIncrement.ToString();
			}
		}
	}

	public virtual int NumberOfWeaponsUnlocked () {
		int Num = 1;
		// Starts at 1 because gun 0 is always owned. ProPack is not counted here.
		for (int I = 1; I < Guns.AllGuns.Length; I++) if (Saver.GetBoolean("UnlockedGun" + I)) Num++;
		return Num;
	}

	public virtual float GetGunStat (int Gun, int Category) {
		float Amount = 0;
		if (Category == 0) Amount = GunAccuracies[Gun];
		else if (Category == 1) Amount = GunRecoils[Gun];
		else if (Category == 2) Amount = GunReloadSpeeds[Gun];
		// Each upgrade level adds UpgradeIncrement / 1000. For example, an increment of 25 at
		// level 2 adds 0.05. A category other than 0, 1 or 2 has a base of 0.
		Amount += UpgradeIncrement * 1f / 1000 * GetGunUpgradeLevel(Gun, Category);
		return Amount;
	}

	public virtual int GetGunUpgradeLevel (int Gun, int Category) {
		// With ProPack the level always reports UpgradeCosts.Length, which is the maximum. Keys
		// look like "GunUpgrades3,1" for gun 3, category 1.
		return (!Saver.GetBoolean("ProPack"))? Saver.GetInt("GunUpgrades" + Gun + "," + Category)	:	UpgradeCosts.Length;
	}

	/// <summary>
	/// Only sets the value, so the caller must call Saver.Save for it to persist.
	/// </summary>
	public virtual void SetGunUpgradeLevel (int Gun, int Category, int Amount ) {
		Saver.Set("GunUpgrades" + Gun + "," + Category, Amount);
	}

	public virtual void ShowStatHelp (int Ind) {
		StatHelpMenu.SetActive(true);
		StatHelpAccuracy.enabled = false;
		StatHelpRecoil.enabled = false;
		StatHelpReloadSpeed.enabled = false;
		if (Ind == 0) {
			StatHelpHeaderText.text = Loc.L("Accuracy").ToUpper();
			StatHelpAccuracy.enabled = true;
		}
		else if (Ind == 1) {
			StatHelpHeaderText.text = Loc.L("Recoil").ToUpper();
			StatHelpRecoil.enabled = true;
		}
		else {
			StatHelpHeaderText.text = Loc.L("Reload Speed").ToUpper();
			StatHelpReloadSpeed.enabled = true;
		}
	}
}
