/*
 * These tests check the main menu and the coins that come back over time. Each one boots a
 * returning player on the main menu, with the save prepared through Game.Returning. The Coins
 * helper sets a coin count and a last update time a given number of minutes back. The asserts show
 * one coin every 30 minutes up to five, with a countdown to the next coin.
 */
using System;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	static void Coins(int coins, double minutesAgo)
	{
		PlayerPrefs.SetInt("Coin", coins);
		// The time is written with the invariant culture, so the stored text does not depend on
		// the machine's locale.
		GameData.SetCoinUpDate(DateTime.Now.AddMinutes(-minutesAgo).ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	[Fact]
	public void MainMenuShowsThePlayerAndLeadsToTheScreens()
	{
		// A weapon saved as new lights the weapon icon and not the parts icon.
		Game game = Game.Returning(() => PlayerPrefs.SetInt("WeaponData_Long01", AbstractPartsData.COLLECT_STATUS_NEW));
		string main = game.Show();
		Assert.Contains("CoinStatus/DropBg/Text: 000", main);
		Assert.Contains("PlayerHP: [#2f0202]400", main);
		Assert.Contains("weaponNewIcon: <weaponNewIcon>", main);
		Assert.DoesNotContain("partsNewIcon", main);
		Assert.Contains("dailyPresentsObject: <dailyPresentsObject>", main);
		Assert.Contains("ModelUI/Model/sword(Clone)", main);
		Transform model = GUIManager.GetMenu("MainMenu").transform.Find("CustomizeGear/PlayerModelParent/ModelUI");
		float facing = model.eulerAngles.y;
		// A swipe across the model turns it on its y axis.
		game.Do("swipe 200 240 200 0", "wait 10");
		Assert.NotEqual(facing, model.eulerAngles.y);
		Assert.Contains("[ShopMenu]", game.Do("press ShopButton", "wait 30", "show"));
		Assert.Contains("[MainMenu]", game.Do("press ButtonReceive", "wait 30", "press ShopMenu/BackButton", "wait 30", "show"));
		Assert.Contains("customizeTitleText: Parts", game.Do("press PartsCustButton", "wait 30", "show"));
		string list = "press partsListContainerPrefab(Clone)/BackMenuButton";
		Assert.Contains("customizeTitleText: Weapons", game.Do(list, "wait 60", "press WeaponCustButton", "wait 30", "show"));
		Assert.Contains("[StartMenu]", game.Do(list, "wait 60", "press BackMenuButton", "wait 30", "show"));
		Assert.Contains("[MissionSelectMenu]", game.Do("press StartButton", "wait 30", "press MissionButton", "wait 30", "show"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void BeforeTheTutorialIsFinishedPartsAndThePresentIconAreHeld()
	{
		Game game = new Game();
		game.Do("press StartButton", "wait 30");
		// Before the tutorial ends, the parts button is covered, so pressing it throws with
		// "covered by".
		Assert.Contains("covered by", Assert.Throws<System.ArgumentException>(() => game.Do("press PartsCustButton")).Message);
		string main = game.Do("press StartTouchButton", "wait 30", "press PartsCustButton", "wait 30", "show");
		Assert.Contains("[MainMenu]", main);
		Assert.DoesNotContain("partsListContainerPrefab(Clone)", main);
		Assert.DoesNotContain("dailyPresentsObject", main);
	}

	[Fact]
	public void CoinsComeBackWhileTheGameWasClosed()
	{
		Game game = Game.Returning(() => Coins(1, 65));
		string main = game.Show();
		// One coin and 65 minutes give two more coins (2 × 30 = 60) and 5 minutes toward the next,
		// so about 25:00 remains.
		Assert.Contains("CoinStatus/CoinBg/Text: 003", main);
		Assert.Matches(@"coinCounterPrefab\(Clone\)/Text: Next coin \[#2f0202\](25:00|24:5\d)", main);
		Assert.Equal(3, PlayerPrefs.GetInt("Coin"));
		// Pressing the countdown closes it.
		Assert.DoesNotContain("coinCounterPrefab", game.Do("press coinCounterPrefab(Clone)", "wait 5", "show"));
	}

	[Fact]
	public void CoinRegenerationCapsAtFiveAndCountsDownToTheNextCoin()
	{
		Game game = Game.Returning(() => Coins(0, 60 * 24));
		string main = game.Show();
		// A day away fills the coins only to five, and at five no countdown shows.
		Assert.Contains("CoinStatus/CoinBg/Text: 005", main);
		Assert.DoesNotContain("Next coin", main);
		Coins(4, 29);
		game.Restart();
		main = game.Do("tap 400 240", "wait 30", "press StartButton", "wait 30", "show");
		Assert.Contains("CoinStatus/CoinBg/Text: 004", main);
		// Four coins 29 minutes on leave one minute to go, allowing for seconds passing during the
		// test.
		Assert.Matches(@"Next coin \[#2f0202\](01:0[01]|00:5\d)", main);
		Coins(4, 31);
		game.Restart();
		main = game.Do("tap 400 240", "wait 30", "press StartButton", "wait 30", "show");
		// At 31 minutes the fifth coin has come back.
		Assert.Contains("CoinStatus/CoinBg/Text: 005", main);
		Assert.DoesNotContain("Next coin", main);
	}
}
