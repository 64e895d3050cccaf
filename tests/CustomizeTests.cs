/*
 * Drives the game by scripted press, tap, swipe, wait and show commands and checks the customize
 * screens through their text dumps: the parts and weapon lists, detail windows, equipping, paging
 * and what a restart keeps. Each test seeds PlayerPrefs as a saved returning player, reads button
 * states out of the dump with StateOf, and asserts that the engine counted no exception.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CustomizeTests
{
	// A returning player: the tutorial finished and some parts owned (1 new, 2 opened, 3 equipped), as the save holds them.
	static Game Returning(params string[] saved)
	{
		return Game.Returning(() => {
			// Each entry must contain '=': "BodyParts_P_body0001=2" is saved with SetInt as 2,
			// while "PlayerStatus_0_Body=P_body0001" fails to parse as an int and is saved with
			// SetString.
			foreach (string[] kv in saved.Select(s => s.Split('='))) {
				int n;
				if (int.TryParse(kv[1], out n)) { PlayerPrefs.SetInt(kv[0], n); } else { PlayerPrefs.SetString(kv[0], kv[1]); }
			}
		});
	}

	// The state a part's button shows in the list: <lockedButton>, <newButton>, <openedButton> or <equippedButton>.
	static string StateOf(string screen, string part)
	{
		string[] lines = screen.Split('\n');
		// The part is found by the first dump line naming its image object, so a part that is not
		// on the shown page fails the assert.
		int i = Array.FindIndex(lines, l => l.Contains("imageUIButtonObject: <" + part + ">"));
		Assert.True(i >= 0, part + " not listed");
		// The state is the nearest line above the part's image that ends in "Button>", which is
		// the state button listed before that image in the dump.
		string state = lines.Take(i).Last(l => l.TrimEnd().EndsWith("Button>"));
		// Keeps only the last bracketed name, e.g. "<openedButton>".
		return state.Substring(state.LastIndexOf('<')).TrimEnd();
	}

	[Fact]
	public void PartsListEquipUpdatesStatsStateAndModelAndSurvivesRestart()
	{
		Game game = Returning("BodyParts_P_body0001=2");
		string list = game.Do("press PartsCustButton", "wait 60", "show");
		Assert.Contains("pagingText: 1/6", list);
		Assert.Equal("<equippedButton>", StateOf(list, "P_body0000"));
		Assert.Equal("<openedButton>", StateOf(list, "P_body0001"));
		Assert.Equal("<lockedButton>", StateOf(list, "P_head0001"));
		string detail = game.Do("press touchDetectButton 6", "wait 30", "show");
		Assert.Contains("partsTitleText: Trainee Body", detail);
		// The new value is tinted red when it rises (400 to 408), while an unchanged stat such as
		// ATK 50 -> 50 carries no tint.
		Assert.Contains("HPDifferenceText: [#3B2213]400 -> [#FF0000]408", detail);
		Assert.Contains("ATKDifferenceText: [#3B2213]50 -> 50", detail);
		Assert.Contains("slashDefObject/gradeDObject: <gradeDObject>", detail);
		Assert.Contains("bluntDefObject/gradeBObject: <gradeBObject>", detail);
		string main = game.Do("press EquipButton", "wait 60", "show");
		Assert.DoesNotContain("[partsDetailWindowPrefab(Clone)]", main);
		Assert.Contains("PlayerHP: [#2f0202]408", main);
		Assert.Equal("<equippedButton>", StateOf(main, "P_body0001"));
		Assert.Equal("<openedButton>", StateOf(main, "P_body0000"));
		// After equipping, the new body model must be the only child under the L_Body bone, so the
		// old model has been removed and not just hidden.
		Transform body = GameSystem.GetInstance().mPlayer1.mModel.transform.Find("sword(Clone)/chr_null/Waist/Spine/Spine1/L_Body");
		Assert.Equal(new[] { "Model_body01(Clone)" }, body.Cast<Transform>().Select(t => t.name));
		Assert.DoesNotContain("pagingText", game.Do("press partsListContainerPrefab(Clone)/BackMenuButton", "wait 60", "show"));
		Assert.Equal(0, Engine.ExceptionCount);

		// After the restart the equipped body must come back from the save, and the title needs a
		// tap before StartButton.
		game.Restart();
		Assert.Equal("P_body0001", PlayerPrefs.GetString("PlayerStatus_0_Body", ""));
		string again = game.Do("tap 400 240", "wait 30", "press StartButton", "wait 30", "press PartsCustButton", "wait 60", "show");
		Assert.Contains("PlayerHP: [#2f0202]408", again);
		Assert.Equal("<equippedButton>", StateOf(again, "P_body0001"));
		Assert.Equal("<openedButton>", StateOf(again, "P_body0000"));
	}

	[Fact]
	public void WeaponListFromCategoryWindowShowsTypeAndEquips()
	{
		Game game = Returning("WeaponData_Hammer00=2");
		Assert.Contains("customizeTitleText: Weapons", game.Do("press WeaponCustButton", "wait 60", "show"));
		// Leaving the weapon list through BackMenuButton and pressing WeaponButton opens the
		// category window instead of a list.
		string window = game.Do("press partsListContainerPrefab(Clone)/BackMenuButton", "wait 60", "press WeaponButton", "wait 30", "show");
		Assert.DoesNotContain("pagingText", window);
		Assert.Contains("[WeaponCategoryWindow]", window);
		string list = game.Do("press HammerButton", "wait 60", "show");
		Assert.DoesNotContain("[WeaponCategoryWindow]", list);
		Assert.Contains("customizeTitleText: Weapons", list);
		Assert.Contains("pagingText: 1/2", list);
		// A weapon list has no headText, and its detail shows the damage type instead of defence
		// grades.
		Assert.DoesNotContain("headText", list);
		Assert.Equal("<openedButton>", StateOf(list, "Hammer00"));
		string detail = game.Do("press touchDetectButton 9", "wait 30", "show");
		Assert.Contains("typeBlunt/typeBluntTxt: Blunt", detail);
		Assert.DoesNotContain("Slash", detail);
		Assert.DoesNotContain("grade", detail);
		Assert.Contains("ATKDifferenceText: [#3B2213]50 -> [#FF0000]66", detail);
		string main = game.Do("press EquipButton", "wait 60", "show");
		Assert.Contains("PlayerATK: [#2f0202]66", main);
		Assert.Equal("<equippedButton>", StateOf(main, "Hammer00"));
		Assert.Equal("<openedButton>", StateOf(main, "Long00"));
		Assert.Equal("Hammer00", GameData.currentPlayerData.weaponparts_id);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void LockedInertNewBecomesOpenedAndDowngradeMarkedBlue()
	{
		Game game = Returning("HeadParts_P_head0001=1", "BodyParts_P_body0000=2", "BodyParts_P_body0001=3", "PlayerStatus_0_Body=P_body0001");
		game.Do("press PartsCustButton", "wait 60");
		// Touch button 7 opens no detail window, and P_head0001 stays new.
		string locked = game.Do("press touchDetectButton 7", "wait 30", "show");
		Assert.DoesNotContain("[partsDetailWindowPrefab(Clone)]", locked);
		Assert.Equal("<newButton>", StateOf(locked, "P_head0001"));
		string seen = game.Do("press touchDetectButton 5", "wait 30", "press PartsDetailWindow/BackButton", "wait 60", "show");
		Assert.DoesNotContain("[partsDetailWindowPrefab(Clone)]", seen);
		Assert.Equal("<openedButton>", StateOf(seen, "P_head0001"));
		// Opening the new part's detail once and going back is enough to save it as opened.
		Assert.Equal(AbstractPartsData.IS_OPENED, PlayerPrefs.GetInt("HeadParts_P_head0001"));
		string down = game.Do("press touchDetectButton 2", "wait 30", "show");
		// A lower value is tinted blue: removing the equipped body takes HP from 408 down to 400.
		Assert.Contains("HPDifferenceText: [#3B2213]408 -> [#0000FF]400", down);
		Assert.Contains("BARDifferenceText: [#3B2213]82 -> [#0000FF]80", down);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void PagesByButtonsAndSwipeNotUnderADetailWindowAndRemembersThePage()
	{
		Game game = Returning("HeadParts_P_head0001=2");
		Assert.Contains("pagingText: 2/6", game.Do("press PartsCustButton", "wait 60", "press NextButton", "wait 60", "show"));
		Assert.Contains("pagingText: 1/6", game.Do("press partsListContainerPrefab(Clone)/BackButton", "wait 60", "show"));
		// BackButton on page 1 wraps to the last page, 6/6.
		Assert.Contains("pagingText: 6/6", game.Do("press partsListContainerPrefab(Clone)/BackButton", "wait 60", "show"));
		// A leftward swipe starting at x 200 leaves the page unchanged, while the same swipe from
		// x 600 turns it forward, wrapping 6/6 to 1/6.
		Assert.Contains("pagingText: 6/6", game.Do("swipe 200 240 -150 0", "wait 60", "show"));
		string swiped = game.Do("swipe 600 240 -150 0", "wait 60", "show");
		Assert.Contains("pagingText: 1/6", swiped);
		Assert.Contains("<P_head0002>", swiped);
		// While a detail window is open a swipe does not turn the page.
		Assert.Contains("pagingText: 1/6", game.Do("press touchDetectButton 5", "wait 30", "swipe 600 240 -150 0", "wait 60", "show"));
		string closed = game.Do("press PartsDetailWindow/BackButton", "wait 60", "swipe 600 240 150 0", "wait 60",
			"press partsListContainerPrefab(Clone)/BackMenuButton", "wait 60", "show");
		Assert.DoesNotContain("pagingText", closed);
		game.Restart();
		// The list reopens after a restart on the page it was left on, 6/6 after the rightward
		// swipe from 1/6.
		Assert.Contains("pagingText: 6/6", game.Do("tap 400 240", "wait 30", "press StartButton", "wait 30", "press PartsCustButton", "wait 60", "show"));
		Assert.Equal(0, Engine.ExceptionCount);
	}
}
