/*
 * Drives the store and unlock buttons by name through Tap and reads the rendered Screen text, with
 * Billing.Paid deciding whether a purchase goes through. Each test starts from
 * LoadReturningPlayer. Unpaid taps must leave Saver's Currency and ownership flags untouched. Paid
 * taps credit gold, dim the doubler, open guns, modes and suites, and survive a PlayerPrefs wipe
 * through SettingsRestore.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Jobs 16 and 17: the store screen and the purchases, tapped as a returning player would.</summary>
public class StoreTests : GameTest
{
	/// <summary>
	/// Ownership is read back as a saved boolean keyed by the item name, such as Doubler, ProPack
	/// or AllLevels.
	/// </summary>
	static bool Owns(string item) => Saver.GetBoolean(item);

	[Fact]
	public void StoreShowsBillingPricesPrizePayoutsAndCountdown()
	{
		LoadReturningPlayer();
		Tap("MainShop");
		Host.Wait(1);
		// The two arrays are paired by index: each price text on screen must show Billing's price
		// for the item at the same position.
		string[] texts = { "StorePrice0", "StorePrice1", "StorePrice2", "StorePrice3", "StorePrice4", "StorePriceDoubler", "StorePriceProPack" };
		string[] items = { "gold0", "gold1", "gold2", "gold3", "gold4", "doubler", "propack" };
		// Carriage returns are stripped so that the trailing newline in the expected text matches
		// whatever line ending Screen uses.
		for (int i = 0; i < texts.Length; i++) Assert.Contains("text " + texts[i] + ": " + Billing.Price(items[i]) + "\n", Screen.Replace("\r", ""));
		// Before any claim, every payout slot shows +?? and the timer offers CLAIM.
		Assert.Contains("text StorePrizePayouts: +?? / +?? / +?? / +?? / +??", Screen);
		Assert.Contains("text StorePrizeTimer: CLAIM", Screen);

		Tap("StorePrize");
		Host.Wait(2);
		// After one claim, the first slot reveals +10 and currency goes to 10.
		Assert.Contains("text TickerCurrencyText: 10", Screen);
		Assert.Contains("text StorePrizePayouts: +10 / +?? / +?? / +?? / +??", Screen);
		Assert.Contains("text PopupHeadText: PRIZE CLAIMED", Screen);
		// After the two-second wait, the timer must read between 0:59:50 and 0:59:59.
		Assert.Matches(new Regex(@"text StorePrizeTimer: 0:59:5\d"), Screen);
		Assert.Empty(Host.NewErrors());
	}

	[Fact]
	public void EveryBuyButtonReachesBillingAndUnpaidCreditsNothing()
	{
		LoadReturningPlayer();
		// With Billing.Paid left unset, every buy, unlock and restore button across the store,
		// bonus maps, modes and settings is tapped.
		Tap("MainShop", "StoreGold0", "StoreGold1", "StoreGold2", "StoreGold3", "StoreGold4", "StoreDoubler", "StoreProPack", "StoreBack");
		Tap("MainPlay", "SuiteSpace", "BonusMapsUnlock", "BonusMapsBack", "SuiteIndoor", "PlayPractice", "ModesArrowRight", "ModesUnlock", "ModesBack", "SuiteBack");
		Tap("MainSettings", "SettingsRestore");
		// None of those taps may credit currency, set an ownership flag or mark MadePurchase.
		Assert.Equal(0, Saver.GetInt("Currency"));
		Assert.False(Owns("Doubler") || Owns("ProPack") || Owns("AllLevels") || Menus.MadePurchase);
		Tap("SettingsBack", "MainPlay", "SuiteSpace");
		Assert.Contains("text SuiteProgressSpace: 0/2", Screen);
		Assert.Contains("button BonusMapsUnlock", Screen);

		// Once Paid is set, the five gold packs credit 200, 600, 1500, 3500 and 10000 on top of
		// the zero asserted above, so the ticker must read 15800.
		Billing.Paid = true;
		Tap("BonusMapsBack", "SuiteBack", "MainShop", "StoreGold0", "StoreGold1", "StoreGold2", "StoreGold3", "StoreGold4");
		Assert.Contains("text TickerCurrencyText: " + (200 + 600 + 1500 + 3500 + 10000), Screen);
		Assert.True(Menus.MadePurchase);
	}

	[Fact]
	public void PaidDoublerDoublesTheNextRoundsGold()
	{
		LoadReturningPlayer();
		Billing.Paid = true;
		Tap("MainShop", "StoreDoubler");
		// A bought doubler is listed at alpha 0.2, and \S+ skips whatever the screen dump prints
		// between the name and alpha.
		Assert.Matches(new Regex(@"button StoreDoubler \S+ alpha 0.2"), Screen);
		Tap("StoreBack", "MainPlay", "SuiteIndoor", "PlayPractice", "ModesPractice");
		// The practice round is waited out so that the game-over total and the saved Currency can
		// both be checked at 10.
		Host.Wait(50);
		Assert.Contains("text GameOverFinalCurrency: +10", Screen);
		Assert.Equal(10, Saver.GetInt("Currency"));
	}

	[Fact]
	public void PaidProPackOpensAllGunsAndModes()
	{
		LoadReturningPlayer();
		Billing.Paid = true;
		Tap("MainShop", "StoreProPack", "StoreBack", "MainGuns");
		// The loop starts at gun 1 because the first arrow press moves past gun 0, so each index
		// matches the gun shown after that many presses.
		for (int gun = 1; gun < Guns.AllGuns.Length; gun++)
		{
			Tap("WeaponsArrowRight");
			Assert.Contains("text WeaponsName: " + Guns.AllGuns[gun].Name, Screen);
			Assert.DoesNotContain("button WeaponsUnlock", Screen);
		}
		Tap("WeaponsBack", "MainPlay");
		// ProPack must fill both the Indoor and Outdoor suites to 7/7, and Space must open
		// straight to the SLOT mode.
		Assert.Contains("text SuiteProgressIndoor: 7/7", Screen);
		Assert.Contains("text SuiteProgressOutdoor: 7/7", Screen);
		Tap("SuiteSpace");
		Assert.Contains("text ModesTitle: SLOT", Screen);
		Assert.Contains("button ModesPractice", Screen);
	}

	[Fact]
	public void PaidAllLevelsFromALockedModeOpensItAndTheSpaceSuite()
	{
		LoadReturningPlayer();
		Billing.Paid = true;
		Tap("MainPlay", "SuiteIndoor", "PlayPractice", "ModesArrowRight");
		// The second mode is locked behind rank 2, shown as (2), and tapping ModesUnlock with Paid
		// set opens DICE and drops the lock text.
		Assert.Contains("text ModesLockRank: (2)", Screen);
		Tap("ModesUnlock");
		Assert.Contains("text ModesTitle: DICE", Screen);
		Assert.Contains("button ModesPractice", Screen);
		Assert.DoesNotContain("ModesLockRank", Screen);
		Tap("ModesBack");
		// The same purchase also raises Space to 2/2.
		Assert.Contains("text SuiteProgressSpace: 2/2", Screen);
		Tap("SuiteSpace");
		Assert.Contains("text ModesTitle: SLOT", Screen);
	}

	[Fact]
	public void RestoreBringsBackTheNonConsumablesOnly()
	{
		LoadReturningPlayer();
		Billing.Paid = true;
		Tap("MainPlay", "SuiteSpace", "BonusMapsUnlock");
		Assert.DoesNotContain("button BonusMapsUnlock", Screen);
		Assert.Contains("text SuiteProgressSpace: 2/2", Screen);
		Tap("SuiteBack", "MainShop", "StoreGold0", "StoreDoubler", "StoreProPack", "StoreBack");
		// All saved data is wiped after buying a gold pack and the three non-consumables, so
		// Restore has to rebuild ownership from nothing.
		PlayerPrefs.DeleteAll();
		Tap("MainSettings", "SettingsRestore");
		Assert.True(Owns("Doubler") && Owns("ProPack") && Owns("AllLevels"));
		// The gold pack is not restored, so Currency stays at 0.
		Assert.Equal(0, Saver.GetInt("Currency"));
	}
}
