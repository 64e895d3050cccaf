// After the fight: the battle result and drops, the stage clear, losing and continuing, the pause menu
// and items, the ending, and the rules they rest on: stars, the booster and drop unit, "has all items".
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests end by asserting that Engine.ExceptionCount is 0, so an exception anywhere in the
/// game fails them even if every screen matched.
/// </summary>
public class ResultTests
{
	// A returning player on the mission select, from a save as the game writes it: the tutorial done, coins
	// to spare, the Twin Beam Sabers equipped, and these values.
	static Game Player(params (string key, object value)[] saved)
	{
		(string, object)[] usual = { ("Coin", 9), ("WeaponData_Long00", 2), ("WeaponData_Twin03", 3), ("PlayerStatus_0_Weapon", "Twin03") };
		// The usual entries are written before the caller's, so a caller's key wins: ("Coin", 2)
		// leaves 2 coins, not 9.
		Game game = Game.Returning(() => {
			foreach (var (key, value) in usual.Concat(saved)) {
				// A value must be a string or a boxed int; unboxing any other type to int throws
				// InvalidCastException.
				if (value is string s) { PlayerPrefs.SetString(key, s); } else { PlayerPrefs.SetInt(key, (int)value); }
			}
		});
		game.Do("press MissionButton", "wait 30");
		return game;
	}

	/// <summary>
	/// Restarts and walks from the title to the mission select; it is used after prefs have been
	/// written straight into PlayerPrefs.
	/// </summary>
	static void ToMissions(Game game)
	{
		game.Restart();
		game.Do("tap 400 240", "wait 30", "press StartButton", "wait 30", "press MissionButton", "wait 30");
	}

	// Starts the stage of that mission button for a coin (enemies and drops by the seed) and taps into the fight.
	static void Start(Game game, string button, int seed = 12)
	{
		// The seed is set before the press, so the enemies and drops, and the texts asserted on
		// them, repeat from run to run.
		Random.seed = seed;
		game.Do("press " + button, "wait 30", "press OKButton", "wait 30", "press ScreenTapButton", "wait 170");
	}

	// Presses the buttons one after the other as their windows open; what was printed, ending with the screen.
	static string Press(Game game, params string[] buttons)
	{
		// Press(game, "A", "B") sends press A, wait 30, press B, wait 30, show.
		return game.Do(buttons.SelectMany(b => new[] { "press " + b, "wait 30" }).Append("show").ToArray());
	}

	// The user's input again and again (for at most that many frames) until the battle is over; the screen once
	// the next window is up.
	static string Fight(Game game, string input = "swipe Player2/mParts0 -250 0", int frames = 2000)
	{
		string screen = "";
		// frames / 60f is the budget in seconds, so 2000 gives about 33.3. The loop stops on any
		// screen that names a window or a tip, and a timeout fails nothing here, leaving the
		// asserts to judge.
		for (float end = Time.time + frames / 60f; Time.time < end && !screen.Contains("Window") && !screen.Contains("[Tips]");) {
			screen = game.Do(input, "wait 15", "show");
		}
		// A further wait and a fresh show, so the returned screen is read 30 later than the one
		// that ended the loop.
		return game.Do("wait 30", "show");
	}

	static GameData Data { get { return GameData.GetInstance(); } }

	[Fact]
	public void AWonBattleShowsTheDropMarkedByTheDropUnitAndNextOpensTheNextBattle()
	{
		// Stage 2 gets status 1, the value a clear gives the next stage in the stage clear test,
		// and one Drop Unit is owned.
		Game game = Player(("StageStatus_stage001", 2), ("StageStatus_stage002", 1), ("Drop", 1));
		Start(game, "missionButtonPrefab(Clone) 2", 3);
		Press(game, "PauseButton", "ItemDropUse", "AlertWindow/OKButton", "ItemUsedWindow/OKButton", "PauseMenu/BackButton");
		string result = Fight(game);
		// The ordinary roll for fight 0 gives nothing, so the part the window shows is the one
		// from all possibilities, marked as the Drop Unit's.
		Assert.Null(DropItemLogic.getInstance().getDropParts(0));
		AbstractPartsData drop = DropItemLogic.getInstance().getDropPartsFromAllPossibilities(0);
		Assert.Contains("[BattleResultWindow]", result);
		Assert.Contains("partsImage: <" + drop.getPartsIconName() + ">", result);
		Assert.Contains("partsDataNameText: " + drop.nameEn, result);
		Assert.Contains(string.Format("hpText: HP {0}\n  atkText: ATK {1}\n  defText: DEF {2}\n  barrierText: BAR {3}", drop.hp, drop.atk, drop.def, drop.barrier), result);
		Assert.Contains("dropAffectedImage: <drop unit>", result);
		Assert.Contains("dropAffectedText: Dropped by the Drop Unit", result);
		Assert.Equal(new[] { drop.id }, Data.getDroppedItemList());

		// Next opens the second battle's start window, with crntBattle at 1, the first battle
		// marked defeated and the Drop Unit image still shown.
		string next = Press(game, "NextButton");
		Assert.DoesNotContain("[BattleResultWindow]", next);
		Assert.Contains("[BattleStartWindow2]", next);
		Assert.Contains("defeatIcons0: <defeat>", next);
		Assert.Contains("dropUsedImage: <drop unit>", next);
		Assert.Equal(1, Data.crntBattle);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void StageClearShowsStarsAndPartsSharesAndOpensTheNextStage()
	{
		Game game = Player();
		Start(game, "missionButtonPrefab(Clone) 1", 3);
		string result = Fight(game);
		Assert.Contains("[BattleResultWindow]", result);
		// Without a Drop Unit no dropAffected lines appear, and exactly one part drops in the
		// stage.
		Assert.DoesNotContain("dropAffected", result);
		string drop = Data.getDroppedItemList().Single();
		// The drop must not be the knife, or the knife's count of 1 could come from it; the usual
		// save has no knife.
		Assert.NotEqual("Wknife00", drop);
		string clear = Press(game, "NextButton");
		Assert.Contains("[StageClearWindow]", clear);
		Assert.Contains("starObject3: <star>", clear);
		Assert.Equal(3, PlayerPrefs.GetInt("StageStar_stage001"));
		Assert.Contains("partsParent/enemyPartsImagePrefab(Clone)/imageUIButtonObject: <" + drop + ">", clear);
		Assert.Contains("partsParent/enemyPartsImagePrefab(Clone)/bonusObject: <bonus>", clear);
		Assert.Equal(1, PlayerPrefs.GetInt(BattleLogic.detectPartsDataFromPartsId(drop).getPrefix()));
		Assert.Equal(1, PlayerPrefs.GetInt("WeaponData_Wknife00"));

		string facebook = Press(game, "FacebookButton");
		// The shared text names the stage, the boss, the stars and the equipped Twin03 as Twin
		// Beam Sabers.
		Assert.Contains("[facebook] BatoRobo!: I cleared stage 1 of BatoRobo! Boss: Trainer Bot, stars: 3/3, weapon: Twin Beam Sabers", facebook);
		Assert.Contains("fbtwblackbackground/touchScreenText: Tap the screen to go back", facebook);
		// The share overlay turns the screen to portrait; tapping the overlay away turns it back
		// to landscape.
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		Assert.DoesNotContain("fbtwblackbackground", Press(game, "fbtwblackbackground"));
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.Contains("[twitter] I cleared stage 1", Press(game, "TwitterButton", "fbtwblackbackground"));

		Assert.Contains("[MainMenu]", Press(game, "ScreenTapButton"));
		Assert.Contains("(Clone)/newObject: <new>", Press(game, "MissionButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("StageStatus_stage002"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void ALostBattleShowsATipThenContinueUsesACoinAndGivingUpGoesToTheMainMenu()
	{
		// Start charges a coin, so the 2 saved here leave the 1 shown after the loss, and the one
		// continue spends the last.
		Game game = Player(("StageStatus_stage015", 1), ("StageListCurrentPage", 1), ("Coin", 2));
		Start(game, "missionButtonPrefabBigBoss(Clone)");
		string tip = Fight(game, "wait 15");
		Assert.Contains("[Tips]", tip);
		Assert.Matches("TipsText: [A-Z]", tip);
		string cont = Press(game, "Tips/OKButton");
		Assert.Contains("hasCoinText: You have 1 coins", cont);
		Assert.DoesNotContain("BuyButton", cont);
		// Give up asks first; No closes the question and keeps the continue offer.
		Assert.Contains("[ContinueConfirmWindow]", Press(game, "GiveUpButton"));
		Assert.DoesNotContain("[ContinueConfirmWindow]", Press(game, "GiveUpNoButton"));
		Assert.Contains("descText: Use 1 coin to continue?", Press(game, "UseButton"));
		Assert.Contains("[BattleStartWindow2]", Press(game, "AlertWindow/OKButton"));
		Assert.Equal(0, GameData.GetCoin());
		// After one continue the run's stars read 1.
		Assert.Equal(1, StageStarLogic.getInstance().getStar());
		string again = game.Do("press ScreenTapButton", "wait 170", "show");
		// The continued battle restarts: no fights won on either side, and P1 at its full 400 HP.
		Assert.Contains("won P1 0 P2 0", again);
		Assert.Contains("P1 HP 400/400", again);

		// 99999 is far above P1's 400 HP, so the fight ends at once; this time no coin is left.
		GameSystem.GetInstance().mPlayer1.AddDamage(99999, 100, ArtData.low, 5, 5, ArtData.blunt, 100);
		GameSystem.GetInstance().mPlayer2.AddDamage(99999, 100, ArtData.low, 5, 5, ArtData.blunt, 100);
		Assert.Contains("[Tips]", Fight(game, "wait 15"));
		string broke = Press(game, "Tips/OKButton");
		Assert.Contains("hasCoinText: You have 0 coins", broke);
		// Continuing with 0 coins brings a No Coins alert; Cancel, then Buy, opens the coin shop.
		Assert.Contains("titleText: No Coins", Press(game, "UseButton"));
		Assert.Contains("shopTitle: Buy Coins", Press(game, "AlertWindow/CancelButton", "BuyButton"));
		string main = Press(game, "ItemBuyWindow/BackButton", "GiveUpButton", "GiveUpYesButton");
		Assert.Contains("[MainMenu]", main);
		Assert.DoesNotContain("[ContinueWindow]", main);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void PauseUsesABoosterOnceBuysListsDropsAndGivesUp()
	{
		Game game = Player(("Boost", 2));
		Start(game, "missionButtonPrefab(Clone) 1");
		string pause = Press(game, "PauseButton");
		Assert.Contains("[PauseMenu]", pause);
		// Counts print as three zero-padded digits, so 2 shows as 002.
		Assert.Contains("boosterNumText: x 002", pause);
		Assert.DoesNotContain("[HUD]", pause);
		Assert.Contains("[HUD]", Press(game, "PauseMenu/BackButton"));

		Assert.Contains("descText: Use a booster?", Press(game, "PauseButton", "BoostUse"));
		// OK spends one booster, taking 2 to 001; while it is active, another use is refused.
		string used = Press(game, "AlertWindow/OKButton");
		Assert.Contains("descText: Booster activated!", used);
		Assert.Contains("boosterNumText: x 001", used);
		Assert.Contains("descText: A booster is already active.", Press(game, "ItemUsedWindow/OKButton", "BoostUse"));
		// Back in the fight, P1's EX gauge reads 100 whatever its HP, and EffectInvi is on.
		Assert.Matches("P1 HP \\d+/400 EX 100", Press(game, "ItemUsedWindow/OKButton", "PauseMenu/BackButton"));
		Assert.True(GameSystem.GetInstance().myPlayer.EffectInvi.active);

		// The usual save has no Drop Units, so using one brings an alert, and OK opens the Drop
		// Unit shop.
		Assert.Contains("titleText: No Drop Units", Press(game, "PauseButton", "ItemDropUse"));
		Assert.Contains("shopTitle: Buy Drop Units", Press(game, "AlertWindow/OKButton"));
		Assert.Contains("shopTitle: Buy Boosters", Press(game, "ItemBuyWindow/BackButton", "BoostBuy"));
		string list = Press(game, "ItemBuyWindow/BackButton", "PartsListButton");
		Assert.Contains("droppedItemListTitleText: Dropped Parts", list);
		Assert.Contains("noneText: No parts this time", list);
		Assert.DoesNotContain("[DroppedItemListWindow]", Press(game, "DroppedItemListWindow/ScreenTapButton"));
		Assert.Contains("descText: Go back to the main menu?", Press(game, "GiveUpButton"));
		string main = Press(game, "AlertWindow/OKButton");
		Assert.Contains("[MainMenu]", main);
		Assert.DoesNotContain("[PauseMenu]", main);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void ClearingTheLastStageShowsTheThankYouScreenAndATapClosesIt()
	{
		// The strongest kit, and a booster a battle for a special gauge that stays full.
		string[] kinds = { "Head", "Body", "Arm", "Leg" };
		// Each kind gives three entries; for Head: PlayerStatus_0_Head = P_head0015,
		// HeadParts_P_head0015 = 3 and HeadParts_P_head0000 = 2.
		Game game = Player(kinds.SelectMany(k => new (string, object)[] { ("PlayerStatus_0_" + k, "P_" + k.ToLower() + "0015"), (k + "Parts_P_" + k.ToLower() + "0015", 3), (k + "Parts_P_" + k.ToLower() + "0000", 2) })
			.Concat(new (string, object)[] { ("PlayerStatus_0_Weapon", "Big03"), ("WeaponData_Big03", 3), ("WeaponData_Twin03", 2), ("Boost", 3), ("StageStatus_stage015", 1), ("StageListCurrentPage", 1) }).ToArray());
		Start(game, "missionButtonPrefabBigBoss(Clone)");
		string screen = "";
		// From the second battle on, Next is pressed only if the last screen offered it, and then
		// the start window is tapped. Each battle spends a booster, then presses P1_EX for up to
		// 4000 frames.
		for (int battle = 0; battle < 3; battle++) {
			if (screen.Contains("NextButton")) { Press(game, "NextButton"); }
			if (battle > 0) { game.Do("press ScreenTapButton", "wait 170"); }
			Press(game, "PauseButton", "BoostUse", "AlertWindow/OKButton", "ItemUsedWindow/OKButton", "PauseMenu/BackButton");
			screen = Fight(game, "press P1_EX", 4000);
		}
		Assert.Contains("[StageClearWindow]", screen);
		// After the third win the ending lies over the stage clear window, with mBlack as its only
		// button.
		Assert.Contains("[ED]\n  mThank: <thank you>\n  shown: mBG mThank mBlack\n  buttons: mBlack", screen);
		string closed = Press(game, "mBlack");
		Assert.DoesNotContain("[ED]", closed);
		Assert.Contains("[StageClearWindow]", closed);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void StarsCountTheFightsTheHpLeftAndContinuesAndTheBestIsKept()
	{
		// Stage 2 already has 2 saved stars, which the clear window must keep or raise.
		Game game = Player(("StageStatus_stage002", 1), ("StageStar_stage002", 2));
		Start(game, "missionButtonPrefab(Clone) 2");
		StageStarLogic logic = StageStarLogic.getInstance();
		PlayerManager p1 = GameSystem.GetInstance().myPlayer;
		// The stars after fights won unscathed, then won with at most that share of the HP left, lost, and continues.
		int Stars(int perfect, int hurt, float hp = 0.7f, int lost = 0, int continues = 0)
		{
			// Both are reset, so each call counts only its own fights, starting from full HP.
			logic.init();
			p1.init();
			for (int i = 0; i < perfect; i++) { logic.setFightWonResult(); }
			// Hits repeat until the HP share is at most hp, so the wins recorded after this count
			// as hurt ones.
			while (p1.GetHpPercent() > hp) { p1.AddDamage(60, 100, ArtData.up, 5, 5, ArtData.blunt, 100); }
			for (int i = 0; i < hurt; i++) { logic.setFightWonResult(); }
			for (int i = 0; i < lost; i++) { logic.setFightLostResult(); }
			for (int i = 0; i < continues; i++) { logic.setContinueResult(); }
			return logic.getStar();
		}
		// Three battles: all six fights won, one unscathed, half the HP left on average, no continue.
		Assert.Equal(3, Stars(1, 5));
		// Set against the three-star case, each of these costs stars: no unscathed fight, too
		// little HP, a loss, or a continue, which costs two.
		Assert.Equal(2, Stars(0, 6));
		Assert.Equal(2, Stars(1, 5, 0.3f));
		Assert.Equal(2, Stars(6, 0, lost: 1));
		Assert.Equal(1, Stars(1, 5, continues: 1));

		// The clear window shows the run's stars and saves the best of them and the saved ones.
		Stars(1, 5, continues: 1);
		// The window shows the run's 1 star alone and keeps the better saved value of 2.
		GUIManager.OpenMenu("StageClearWindow", null, false, false);
		string clear = game.Do("wait 30", "show");
		Assert.Contains("starObject1: <star>", clear);
		Assert.DoesNotContain("starObject2", clear);
		Assert.Equal(2, PlayerPrefs.GetInt("StageStar_stage002"));
		Press(game, "ScreenTapButton");
		// A 3-star run then raises the saved value to 3.
		Assert.Equal(3, Stars(1, 5));
		GUIManager.OpenMenu("StageClearWindow", null, false, false);
		Assert.Equal(3, PlayerPrefs.GetInt("StageStar_stage002"));

		// The first stage, two fights: no unscathed one needed.
		GameData.GetInstance().SetStage(StageDataList.GetInstance().stageArray[0]);
		// Stage 1 has two fights: two hurt wins at the default 0.7 give 3 stars, and at 0.3 give
		// 2.
		Assert.Equal(3, Stars(0, 2));
		Assert.Equal(2, Stars(0, 2, 0.3f));
	}

	[Fact]
	public void TheBoosterLastsABattleTheDropUnitTheStageAndOwnedPartsBringTheHasAllItemsNote()
	{
		Game game = Player(("StageStatus_stage002", 1), ("Boost", 2), ("Drop", 2));
		AbstractPartsData[] all = HeadPartsDataList.GetInstance().dataArray.Concat<AbstractPartsData>(BodyPartsDataList.GetInstance().dataArray)
			.Concat(ArmPartsDataList.GetInstance().dataArray).Concat(LegPartsDataList.GetInstance().dataArray).Concat(WeaponDataList.GetInstance().dataArray).ToArray();
		// Every part and weapon is owned at least twice, and higher saved counts are kept, so
		// Twin03 stays at 3.
		foreach (AbstractPartsData p in all) { PlayerPrefs.SetInt(p.getPrefix(), System.Math.Max(2, PlayerPrefs.GetInt(p.getPrefix(), 0))); }
		ToMissions(game);
		Start(game, "missionButtonPrefab(Clone) 2");
		// Both items are used in the first battle; a second Drop Unit is refused while the first
		// is active.
		Press(game, "PauseButton", "BoostUse", "AlertWindow/OKButton", "ItemUsedWindow/OKButton", "ItemDropUse", "AlertWindow/OKButton");
		Assert.Contains("descText: A Drop Unit is already active.", Press(game, "ItemUsedWindow/OKButton", "ItemDropUse"));
		Press(game, "ItemUsedWindow/OKButton", "PauseMenu/BackButton");
		string won = Fight(game);
		// With every part owned, the win shows the has-all-items note instead of a result window,
		// and nothing drops.
		Assert.Contains("[ItemUsedWindow]\n  descText: You already have all of this enemy's parts.", won);
		Assert.DoesNotContain("[BattleResultWindow]", won);
		Assert.Empty(Data.getDroppedItemList());
		Assert.Contains("[BattleStartWindow2]", Press(game, "ItemUsedWindow/OKButton"));

		game.Do("press ScreenTapButton", "wait 170");
		// In the second battle the booster, down to 001, asks to be used again, while the Drop
		// Unit, also at 001, still counts as active.
		string pause = Press(game, "PauseButton", "BoostUse");
		Assert.Contains("boosterNumText: x 001", pause);
		Assert.Contains("descText: Use a booster?", pause);
		string drop = Press(game, "AlertWindow/CancelButton", "ItemDropUse");
		Assert.Contains("dropNumText: x 001", drop);
		Assert.Contains("descText: A Drop Unit is already active.", drop);
		Assert.Equal(0, Engine.ExceptionCount);
	}
}
