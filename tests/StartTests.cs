/*
 * Checks the first screens, the console entry point, and how equipping a part changes the player's
 * stats.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void TitleThenMainMenuWithCountersAndStats()
	{
		Game game = new Game();
		string title = game.Show();
		Assert.Contains("[StartMenu]", title);
		Assert.Contains("startButtonText: Start", title);
		string main = game.Do("press StartButton", "wait 30", "show");
		Assert.Contains("[MainMenu]", main);
		Assert.DoesNotContain("[StartMenu]", main);
		Assert.Contains("CoinStatus/CoinBg/Text: 005", main);
		Assert.Contains("PlayerATK: [#2f0202]50", main);
		Assert.Contains("BGM MENU", main);
	}

	[Fact]
	public void TheStartTellsOfAMalformedCommandAndGoesOn()
	{
		string prefs = Game.NewSavePath();
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// Three malformed commands come before a valid wait and show; Main still returns 0, prints
		// the start menu and writes the prefs file.
		Console.SetIn(new StringReader("wait\nwait x\npress\nwait 420\nshow\n"));
		Assert.Equal(0, Program.Main(new[] { "--prefs", prefs }));
		Assert.Contains("[StartMenu]", output.ToString());
		Assert.True(File.Exists(prefs));
	}

	[Fact]
	public void EquippingPartsSumsTheirStats()
	{
		new Game();
		PlayerData player = GameData.currentPlayerData;
		HeadPartsData head = HeadPartsDataList.GetInstance().getParts("P_head0003");
		// The expected totals are the current totals with the old head's share swapped for the new
		// head's.
		int hp = player.hp - player.head.hp + head.hp;
		int atk = player.atk - player.head.atk + head.atk;
		player.equipPartsData(head);
		Assert.Equal(hp, player.hp);
		Assert.Equal(atk, player.atk);
		// The total hp equals the sum of the five equipped parts' hp.
		Assert.Equal(player.head.hp + player.body.hp + player.arm.hp + player.leg.hp + player.weapon.hp, player.hp);
	}
}
