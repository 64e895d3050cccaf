/*
 * These tests check the title side of the game, from a first boot: the opening's steps and their
 * timing, the skip on later boots, the title buttons, the options that stay saved across restarts,
 * the help tabs and the debug menu. Each test starts from a fresh save. Restart keeps the same
 * save, so later boots see what earlier ones wrote.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void OpeningPlaysItsStepsToTheTitleAndALaterBootSkipsItWithATap()
	{
		Game game = Game.FirstBoot();
		// The opening shows its pieces in timed steps, each checked after its wait.
		Assert.Contains("shown: mMessage mBlack", game.Do("wait 40", "show"));
		Assert.Contains("shown: mGear", game.Do("wait 90", "show"));
		string body = game.Do("wait 50", "show");
		Assert.Contains("shown: mBody mBG", body);
		Assert.DoesNotContain("mSpecialBG", body);
		Assert.Contains("shown: mBody mBG mSpecialBG", game.Do("wait 50", "show"));
		Assert.Contains("model:Model_sword00", game.Do("wait 40"));
		Assert.Contains("shown: mBG mBlack mZangeki", game.Do("wait 40", "show"));
		string title = game.Do("wait 120", "show");
		// Ads are shown once the title appears.
		Assert.Contains("[ads] shown", title);
		Assert.Contains("[StartMenu]", title);
		Assert.DoesNotContain("[OP]", title);
		game.Restart();
		// On a later boot the opening waits and does not move to the title by itself; a tap skips
		// it.
		Assert.DoesNotContain("[StartMenu]", game.Show());
		string skipped = game.Do("tap 400 240", "show");
		Assert.Contains("[StartMenu]", skipped);
		Assert.DoesNotContain("[OP]", skipped);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void TitleLeadsToOptionsHelpDeveloperSiteAndMainMenuAndBackClosesIt()
	{
		Game game = new Game();
		Assert.Contains("[OptionMenu]", game.Do("press OptionButton", "wait 30", "show"));
		Assert.Contains("[StartMenu]", game.Do("press BackButton", "wait 30", "show"));
		Assert.Contains("[HelpMenu]", game.Do("press HelpButton", "wait 30", "show"));
		game.Do("press BackButton", "wait 30");
		Assert.Contains("[device] developer site opened", game.Do("press MoreGamesButton"));
		// The boot time is empty until the main menu is reached, then set.
		Assert.Equal("", PlayerPrefs.GetString("BootServerTime", ""));
		string main = game.Do("press StartButton", "wait 30", "show");
		Assert.Contains("BGM MENU", main);
		Assert.Contains("[MainMenu]", main);
		Assert.DoesNotContain("[StartMenu]", main);
		Assert.NotEqual("", PlayerPrefs.GetString("BootServerTime", ""));
		game.Restart();
		// "back" at the title closes it.
		string closed = game.Do("tap 400 240", "back", "wait 30", "show");
		Assert.DoesNotContain("[StartMenu]", closed);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void OptionsToggleBgmAndSeAndKeepTheChoiceAfterARestart()
	{
		Game game = new Game();
		// Pressing BgmOn and SeOn turns both off. Their buttons switch to the Off ones, and the
		// BGM stops.
		string off = game.Do("press OptionButton", "wait 30", "press BgmOn", "press SeOn", "show");
		Assert.Contains("BGM -", off);
		Assert.Contains("buttons: BackButton BgmOff SeOff", off);
		Assert.Contains("BgmOff/buttonText1: Off", off);
		game.Restart();
		string kept = game.Do("tap 400 240", "press OptionButton", "wait 30", "show");
		Assert.Contains("BGM -", kept);
		Assert.Contains("buttons: BackButton BgmOff SeOff", kept);
		// Turning BGM back on restarts the menu track.
		string on = game.Do("press BgmOff", "show");
		Assert.Contains("BGM MENU", on);
		Assert.Contains("buttons: BackButton BgmOn SeOff", on);
		Assert.Contains("[StartMenu]", game.Do("press BackButton", "wait 30", "show"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void HelpTabsFillTheListWithTheirPagesAndMarkTheCurrentTab()
	{
		Game game = new Game();
		// The help list opens on the flow page.
		Assert.Contains("HelpScrollArea: items Help_Flow0" + Environment.NewLine, game.Do("press HelpButton", "wait 30", "show"));
		foreach (var (tab, pages) in new[] { ("ButtonOper", "Help_Oper0 Help_Oper1"), ("ButtonCust", "Help_Cust0 Help_Cust1"), ("ButtonItem", "Help_Item0"), ("ButtonFlow", "Help_Flow0") }) {
			string help = game.Do("press " + tab, "show");
			Assert.Contains("HelpScrollArea: items " + pages + Environment.NewLine, help);
			Assert.DoesNotContain(tab + "(disabled)", help);
			// Four tabs: the pressed tab stays enabled and the other three are shown disabled.
			Assert.Equal(3, help.Split("(disabled)").Length - 1);
		}
		Assert.Contains("[StartMenu]", game.Do("press BackButton", "wait 30", "show"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void DebugMenuIsHiddenInTheReleaseBuildAndItsButtonsDoWhatTheySay()
	{
		Game game = new Game();
		Assert.True(Property.release);
		game.Do("back", "wait 30");
		GUIManager.OpenMenu("DebugMenu", null, false, false);
		// The debug menu is opened straight through GUIManager, since the release build hides it.
		game.Do("wait 2", "press AddCoinButton", "press AllAvailableButton", "press DisableTutorialButton", "press FinishStatusOnButton");
		// Every head part is saved with value 1.
		Assert.All(HeadPartsDataList.GetInstance().dataArray, p => Assert.Equal(1, PlayerPrefs.GetInt(p.getPrefix(), -1)));
		Assert.Equal(4, GameData.GetTutorialStatus());
		Assert.Equal(2, StageDataList.GetInstance().stageArray[0].getPlayStatus());
		string main = game.Do("press BackButton", "wait 30", "show");
		// The coin button gives 999 coins, and no debug button shows on the main menu.
		Assert.Contains("CoinStatus/CoinBg/Text: 999", main);
		Assert.DoesNotContain("DebugButton", main);
		Assert.Equal(0, Engine.ExceptionCount);
	}
}
