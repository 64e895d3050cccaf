// The UI tutorial: a new player is led from the start dialog through the first mission and its
// battle tutorial to the weapon list, the equip, the presents and Back; then the gated buttons work.
using UnityEngine;
using Xunit;

/// <summary>
/// One test walks a new player through the whole tutorial in order, pressing at each step what the
/// tutorial points at.
/// </summary>
public class TutorialTests
{
	[Fact]
	public void NewPlayerIsLedToTheFirstMissionTheWeaponAndThePresentsUntilTheTutorialEnds()
	{
		Game game = new Game();
		string start = game.Do("press StartButton", "wait 30", "show");
		Assert.Contains("tutorialStartObject/StartTouchButton", start);
		Assert.DoesNotContain("Coins", start);
		Assert.DoesNotContain("pointerObject", start);
		// While the pointer is up, ShopButton opens nothing; the shop stays gated.
		string pointed = game.Do("press StartTouchButton", "wait 30", "press ShopButton", "wait 30", "show");
		Assert.Contains("pointerObject: <pointerObject>", pointed);
		Assert.DoesNotContain("StartTouchButton", pointed);
		Assert.DoesNotContain("[ShopMenu]", pointed);

		Random.seed = 7;
		// No coin alert comes up for the tutorial mission.
		string mission = game.Do("press MissionButton", "wait 30", "press missionButtonPrefab(Clone) 1", "wait 30", "show");
		Assert.DoesNotContain("[AlertWindow]", mission);
		Assert.Contains("[BattleStartWindow2]", mission);
		// The scripted battle tutorial: page through, tap and swipe the enemy parts, guard, fire
		// the EX, and close each tip with mBg.
		game.Do("press ScreenTapButton", "wait 170", "press mPage1", "wait 10", "tap Player2/mParts0", "wait 60", "swipe Player2/mParts0 -250 0", "wait 80",
			"tap Player2/mParts1", "wait 60", "swipe Player2/mParts1 -250 0", "wait 80", "press mBg", "wait 10", "press mBSButton", "wait 30",
			"hold mGuardButton 20", "wait 10", "press mBg", "wait 10", "press P1_EX", "wait 200", "press mBg", "wait 10", "press mBg", "wait 10");
		string fight = "";
		// Swipes up to 40 times until the result window appears.
		for (int i = 0; i < 40 && !fight.Contains("[BattleResultWindow]"); i++) { fight = game.Do("swipe Player2/mParts0 -250 0", "wait 30", "show"); }
		Assert.Contains("[StageClearWindow]", game.Do("press NextButton", "wait 30", "show"));

		// MissionButton is now gated too, and the pointer stays on the main menu.
		string back = game.Do("press StageClearWindow/ScreenTapButton", "wait 30", "press MissionButton", "wait 30", "show");
		Assert.Contains("[MainMenu]", back);
		Assert.DoesNotContain("[MissionSelectMenu]", back);
		Assert.Contains("pointerObject: <pointerObject>", back);
		// Only the second weapon, the Knife, opens its detail window.
		Assert.DoesNotContain("[partsDetailWindowPrefab(Clone)]", game.Do("press WeaponCustButton", "wait 30", "press touchDetectButton 1", "wait 30", "show"));
		Assert.Contains("partsTitleText: Knife", game.Do("press touchDetectButton 2", "wait 30", "show"));

		string end1 = game.Do("press EquipButton", "wait 30", "show");
		Assert.Contains("tutorialEnd1Object/presentTitleText: Presents", end1);
		// Equipping the Knife brings ATK to 55 and opens the presents.
		Assert.Contains("PlayerATK: [#2f0202]55", end1);
		// The presents come one at a time: 5 coins take the counter to 010, then 1 booster, then 1
		// Drop Unit.
		string coin = game.Do("press End1TouchButton", "wait 30", "show");
		Assert.Contains("coinText: 5 Coins", coin);
		Assert.Contains("CoinBg/Text: 010", coin);
		Assert.DoesNotContain("Presents", coin);
		string booster = game.Do("press CoinPresentButton", "wait 30", "show");
		Assert.Contains("boosterText: 1 Booster", booster);
		Assert.Contains("BoostBg/Text: 001", booster);
		Assert.DoesNotContain("coinText", booster);
		string drop = game.Do("press BoosterPresentButton", "wait 30", "show");
		Assert.Contains("dropText: 1 Drop Unit", drop);
		Assert.Contains("DropBg/Text: 001", drop);
		string last = game.Do("press DropPresentButton", "wait 30", "show");
		Assert.DoesNotContain("dropText", last);
		Assert.Contains("pointerObject: <pointerObject>", last);

		string done = game.Do("press MainMenu/BackMenuButton", "wait 30", "show");
		Assert.DoesNotContain("[UITutorial]", done);
		// Back ends the tutorial: status 4, stage 2 opened, the Knife saved as the weapon, and 10
		// coins.
		Assert.Equal(4, PlayerPrefs.GetInt("TutorialStatus"));
		Assert.Equal(1, PlayerPrefs.GetInt("StageStatus_stage002"));
		Assert.Equal("Wknife00", PlayerPrefs.GetString("PlayerStatus_0_Weapon", ""));
		Assert.Equal(10, PlayerPrefs.GetInt("Coin"));
		// Stage 2 costs a coin, taking 10 to 9.
		Assert.Contains("desc2Text: Coins: 10 -> 9", game.Do("press MissionButton", "wait 30", "press missionButtonPrefab(Clone) 2", "wait 30", "show"));
		Assert.Equal(0, Engine.ExceptionCount);
	}
}
