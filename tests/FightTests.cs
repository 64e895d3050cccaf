// The way into a fight and the fight: mission select, stage start, the fight, the battle tutorial, and
// the combat rules that rest on the attack data and the AI.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test plays the real menus on a save file of its own. P1 is the player's fighter and P2 the
/// enemy, since the player's taps on Player2 lower P2's HP. Values are read either from the HUD
/// text that "show" prints or straight from the managers.
/// </summary>
public class FightTests
{
	// A returning player (the tutorial finished, these values saved) on the main menu.
	static Game Returning(params (string key, int value)[] saved)
	{
		// The values are written into the fresh save before Game.Returning restarts the scene, so
		// the game reads them when it boots again and not after it has already loaded.
		return Game.Returning(() => { foreach (var (key, value) in saved) { PlayerPrefs.SetInt(key, value); } });
	}

	// Starts the n-th stage of the first page for a coin; the start window is up.
	static string StartStage(Game game, int seed, int stage = 1)
	{
		// Seeding Random before the stage is picked makes the drawn enemies, weapons and drops
		// repeat from run to run for a given seed.
		Random.seed = seed;
		// A wait follows each press so the menu change can finish. The closing "show" makes the
		// returned text end with the stage start window.
		return game.Do("press MissionButton", "wait 30", "press missionButtonPrefab(Clone) " + stage, "wait 30", "press OKButton", "wait 30", "show");
	}

	/// <summary>
	/// Read through the singleton on each access instead of being cached, so after Game.Restart
	/// they follow the new scene's managers.
	/// </summary>
	static PlayerManager P1 { get { return GameSystem.GetInstance().mPlayer1; } }
	static PlayerManager P2 { get { return GameSystem.GetInstance().mPlayer2; } }

	// A fighter's value on the HUD the screen shows last ("P2", "HP").
	static int Hud(string screen, string who, string what)
	{
		// Matches collects every HUD line printed since the commands began, and Last takes the
		// newest. "." stops at a line break, so who and what must sit on one line, and the greedy
		// ".*" takes the last "what" on it. For example, "P2 HP 420/432" with "HP" gives 420,
		// because \d+ stops at the slash. Last throws if nothing matches.
		return int.Parse(Regex.Matches(screen, who + " .*" + what + " (\\d+)").Last().Groups[1].Value);
	}

	// A hit's damage as AddDamage takes it: (attack - defence / 2) * damage% / 100 * resistance% / 100, at least 1.
	static int Damage(int attack, int percent, AbstractPartsData[] parts, int defBonus, bool slash)
	{
		// The mean of the four parts' slash or blunt resistance, truncated by integer division.
		int resist = parts.Sum(p => slash ? p.def_slash : p.def_blunt) / 4;
		// Each step divides in integers, left to right. For example, attack 120, part defence sum
		// 40 and bonus 10 give 120 - 50/2 = 95; 95 * 100 / 100 = 95; and with resistance 80, 95 *
		// 80 / 100 = 76. Max keeps a weak hit at 1 when half the defence reaches or passes the
		// attack.
		return System.Math.Max(1, (attack - (parts.Sum(p => p.def) + defBonus) / 2) * percent / 100 * resist / 100);
	}

	[Fact]
	public void MissionSelectPagesAndStartsAnOpenStageForACoin()
	{
		// Stage 1 is saved with status 2 and two stars, stages 2 and 11 with status 1. No other
		// stage has a saved value.
		Game game = Returning(("StageStatus_stage001", 2), ("StageStar_stage001", 2), ("StageStatus_stage002", 1), ("StageStatus_stage011", 1));
		Assert.Contains("[MainMenu]", game.Do("press MissionButton", "wait 30", "press Back2MainButton", "wait 30", "show"));
		string page1 = game.Do("press MissionButton", "wait 30", "show");
		Assert.Contains("stagePageText: 1/2", page1);
		// Two stars saved, so a second star object shows and a third does not.
		Assert.Contains("(Clone)/starContainerObject/star2Object: <star>", page1);
		Assert.DoesNotContain("star3Object", page1);
		Assert.Contains("(Clone)/newObject: <new>", page1);
		Assert.Contains("bossImage: <P_head0003> tint 0,0,0", page1);
		// Pressing the third stage button on page 1 must not raise the alert window.
		Assert.DoesNotContain("[AlertWindow]", game.Do("press missionButtonPrefab(Clone) 3", "wait 30", "show"));

		// Next, then a swipe to the right, then one to the left, move between the two pages. The
		// second page is where stage 011 is listed.
		Assert.Contains("stagePageText: 2/2", game.Do("press NextButton", "wait 40", "show"));
		Assert.Contains("stagePageText: 1/2", game.Do("swipe 400 240 200 0", "wait 40", "show"));
		Assert.Contains("stageText: 011", game.Do("swipe 400 240 -200 0", "wait 40", "show"));
		// The confirmation shows the cost of a start: the fresh save holds five coins.
		Assert.Contains("desc2Text: Coins: 5 -> 4", game.Do("press missionButtonPrefab(Clone) 1", "wait 30", "show"));
		// Cancel closes the confirmation without spending, which the coin count of 4 below bears
		// out.
		Assert.DoesNotContain("[AlertWindow]", game.Do("press CancelButton", "wait 30", "show"));
		string start = game.Do("press missionButtonPrefab(Clone) 1", "wait 30", "press OKButton", "wait 30", "show");
		Assert.Contains("stageNum_tenth/one: <1>", start);
		Assert.Contains("stageNum_ones/one: <1>", start);
		Assert.Equal(0, Engine.ExceptionCount);

		// The spent coin is written to the save right away, not only on quit.
		Assert.Equal(4, PlayerPrefs.GetInt("Coin"));
		// With no coins and a restart, the mission list opens again on page 2. Pressing a stage
		// then shows "No Coins", and OK leads to the shop window.
		PlayerPrefs.SetInt("Coin", 0);
		game.Restart();
		string again = game.Do("tap 400 240", "wait 30", "press StartButton", "wait 30", "press MissionButton", "wait 30", "show");
		Assert.Contains("stagePageText: 2/2", again);
		Assert.Contains("titleText: No Coins", game.Do("press missionButtonPrefab(Clone) 1", "wait 30", "show"));
		Assert.Contains("[ItemBuyWindow]", game.Do("press OKButton", "wait 30", "show"));
	}

	[Fact]
	public void StageStartDrawsTheEnemiesAndTheirWeaponsAndPlansTheDrops()
	{
		Game game = Returning(("StageStatus_stage001", 2), ("StageStatus_stage002", 1));
		// Seed 280 and stage 2 give three enemies, with B02 last and one E03 among them.
		string start = StartStage(game, 280, 2);
		EnemyData[] enemies = EnemySelectLogic.getInstance().getStageEnemyArray();
		Assert.Equal(3, enemies.Length);
		Assert.Equal("B02", enemies[2].id);
		Assert.All(enemies, e => Assert.NotNull(e.weapon));
		for (int i = 0; i < 3; i++) { Assert.Contains("enemyFaceImages" + i + ": <" + enemies[i].head.getPartsIconName() + ">", start); }
		// The rare icon is drawn at the index of the E03 enemy in the drawn array.
		Assert.Contains("rareIcons" + System.Array.FindIndex(enemies, e => e.id == "E03") + ": <rare>", start);
		Assert.DoesNotContain("defeatIcons", start);
		Assert.Contains("stageNum_ones/two: <2>", start);
		// At least one of the three enemies carries a planned drop.
		Assert.Contains(Enumerable.Range(0, 3), i => DropItemLogic.getInstance().getDropParts(i) != null);
		string[] planned = Enumerable.Range(0, 3).Select(i => DropItemLogic.getInstance().getDropPartsFromAllPossibilities(i)).Where(p => p != null).Select(p => p.id).ToArray();
		// Null plans are dropped first. Distinct keeps the order, so equality means no part id is
		// planned twice in one stage.
		Assert.Equal(planned.Distinct(), planned);
		string fight = game.Do("press ScreenTapButton", "wait 60", "show");
		Assert.DoesNotContain("[BattleStartWindow2]", fight);
		// Once the start window is tapped away, the HUD shows the enemy at its full HP.
		Assert.Contains("P2 HP " + P2.GetMaxHp(), fight);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void FightRunsFromTheIntroThroughHitsGuardStepAndPauseToAKoAndTheNextFight()
	{
		Game game = Returning();
		StartStage(game, 5);
		Assert.Contains("message engage_1st", game.Do("press ScreenTapButton", "wait 60", "show"));
		Assert.Contains("message ready", game.Do("wait 60", "show"));
		string action = game.Do("wait 50", "show");
		Assert.Contains("message action", action);
		Assert.Contains("P2 HP 432/432", action);
		// The damage of one tap on part 0, taken from the enemy's starting 432.
		int light = 432 - Hud(game.Do("tap Player2/mParts0", "wait 40", "show"), "P2", "HP");
		int hp = 432 - light;
		// The swipe's damage is measured from the HP left after the tap, so the tap is not counted
		// twice.
		int strong = hp - Hud(game.Do("swipe Player2/mParts1 -250 0", "wait 60", "show"), "P2", "HP");
		// A tap deals at least 1 and less than a swipe.
		Assert.InRange(light, 1, strong - 1);
		// No wait follows the back-step press, so the HUD state changes on the press itself.
		Assert.Equal(15, Hud(game.Do("press mBSButton", "show"), "P1", "state"));

		string before = game.Do("wait 30", "show");
		// Holding guard for 300 steps keeps P1's HP unchanged while P2's EX rises.
		string guarded = game.Do("hold mGuardButton 300", "show");
		Assert.Equal(Hud(before, "P1", "HP"), Hud(guarded, "P1", "HP"));
		Assert.True(Hud(guarded, "P2", "EX") > Hud(before, "P2", "EX"));

		string paused = game.Do("press PauseButton", "wait 30", "show");
		Assert.Contains("[PauseMenu]", paused);
		Assert.DoesNotContain("[HUD]", paused);
		Assert.Contains("[HUD]", game.Do("press PauseMenu/BackButton", "wait 30", "show"));

		string fight = "";
		// The loop runs up to 40 swipes and stops once either side shows one round won. All output
		// is kept, so the "KO" message is found whenever it was printed.
		for (int i = 0; i < 40 && !fight.Contains("won P1 1") && !fight.Contains("won P2 1"); i++) {
			fight += game.Do("swipe Player2/mParts0 -250 0", "wait 30", "show");
		}
		Assert.Contains("message KO", fight);
		Assert.Contains("message engage_2nd won P1 1 P2 0", fight);
		// The first fight won moves the fight index on to 1.
		Assert.Equal(1, GameData.GetInstance().crntFight);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void BattleTutorialMovesOnOnlyOnTheAskedActions()
	{
		Game game = new Game();
		// A first boot with the tutorial unfinished: stage 1 opens its start window at once, with
		// no coin alert.
		string start = game.Do("press StartButton", "wait 30", "press StartTouchButton", "wait 30", "press MissionButton", "wait 30", "press missionButtonPrefab(Clone) 1", "wait 30", "show");
		Assert.DoesNotContain("[AlertWindow]", start);
		Assert.Contains("[BattleStartWindow2]", start);
		// The tutorial fight leaves the five coins untouched.
		Assert.Equal(5, GameData.GetCoin());
		Assert.Contains("mPage1: <page1>", game.Do("press ScreenTapButton", "wait 170", "show"));
		Assert.Contains("mTap: <tap>", game.Do("press mPage1", "wait 10", "show"));
		// An action other than the one the hint asks for changes neither the hint nor the enemy's
		// HP.
		string wrong = game.Do("tap Player2/mParts1", "wait 30", "show");
		Assert.Contains("mTap: <tap>", wrong);
		Assert.Contains("P2 HP 432/432", wrong);
		// The hints go tap on part 0, swipe on part 0, tap on part 1, swipe on part 1, then guard
		// and back-step.
		Assert.Contains("mSwipe: <swipe>", game.Do("tap Player2/mParts0", "wait 60", "show"));
		Assert.Contains("mTap: <tap>", game.Do("swipe Player2/mParts0 -250 0", "wait 80", "show"));
		Assert.Contains("mSwipe: <swipe>", game.Do("tap Player2/mParts1", "wait 60", "show"));
		string guard = game.Do("swipe Player2/mParts1 -250 0", "wait 80", "show");
		Assert.Contains("mGuard: <guard>", guard);
		Assert.Contains("mBS: <backstep>", guard);
		Assert.Contains("mPointer: <pointer>", game.Do("press mBg", "wait 10", "hold mGuardButton 20", "show"));
		// The tutorial only moves from MODE_DEFFENCE to MODE_DEFFENCE2 once the back-step button
		// is pressed.
		Assert.Equal(BattleTutorial.MODE_DEFFENCE, GameSystem.GetInstance().mTuto.GetMode());
		game.Do("press mBSButton", "wait 30");
		Assert.Equal(BattleTutorial.MODE_DEFFENCE2, GameSystem.GetInstance().mTuto.GetMode());
		Assert.Contains("mSpe: <special>", game.Do("hold mGuardButton 20", "wait 10", "show"));
		string special = game.Do("press mBg", "wait 10", "show");
		// Before the special hint is followed, P1 is at full HP with a full EX gauge, so the
		// special can be used.
		Assert.Contains("P1 HP 400/400 EX 100", special);
		string done = game.Do("press P1_EX", "wait 200", "show");
		Assert.Contains("mText1: Well done!", done);
		Assert.True(Hud(done, "P2", "HP") < Hud(special, "P2", "HP"));
		Assert.Contains("mText1: Now beat the enemy!", game.Do("press mBg", "wait 10", "show"));
		string play = game.Do("press mBg", "wait 10", "tap Player2/mParts1", "wait 60", "show");
		// After the last message the tutorial window is gone and a plain tap still damages the
		// enemy.
		Assert.DoesNotContain("[BattleTutorial]", play);
		Assert.True(Hud(play, "P2", "HP") < Hud(done, "P2", "HP"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void HitsGuardsSpecialsAndTheCpuFollowTheAttackData()
	{
		Game game = Returning(("StageStatus_stage001", 2), ("StageStatus_stage002", 1));
		// Seed 12 on stage 2. The 170-step wait after the start tap brings the fight to where hits
		// count.
		StartStage(game, 12, 2);
		game.Do("press ScreenTapButton", "wait 170");
		EnemyData enemy = GameData.currentEnemyData;
		PlayerData player = GameData.currentPlayerData;
		AbstractPartsData[] enemyParts = { enemy.head, enemy.body, enemy.arm, enemy.leg }, playerParts = { player.head, player.body, player.arm, player.leg };
		// The attack table holds five rows per type, so row is the first row of P1's type. The
		// Damage calls below pass column 1 as the damage percent and compare column 10 with slash.
		int hp = P2.GetHp(), row = 5 * P1.GetIdType();
		game.Do("tap Player2/mParts0", "wait 40");
		// The player's hit uses the weapon's attack alone, with the enemy's own def as the defence
		// bonus.
		Assert.Equal(hp - Damage(player.weapon.atk, ArtData.Art[row, 1], enemyParts, enemy.def, ArtData.Art[row, 10] == ArtData.slash), P2.GetHp());
		hp = P2.GetHp();
		// A direct blunt hit of attack 100 at 100 percent. None of the other arguments enter the
		// formula Damage rebuilds.
		P2.AddDamage(100, 100, ArtData.low, 5, 5, ArtData.blunt, 100);
		Assert.Equal(hp - Damage(100, 100, enemyParts, enemy.def, false), P2.GetHp());

		game.Do("wait 30");
		hp = P1.GetHp();
		row = 5 * P2.GetIdType();
		// SetAttack starts an enemy attack. Stepping one frame at a time, up to 60, until P1's HP
		// moves isolates that single hit.
		P2.SetAttack(0, 0);
		for (int i = 0; i < 60 && P1.GetHp() == hp; i++) { game.Do("wait 1"); }
		int type = ArtData.Art[row, 10];
		// A "depend" attack takes its type from the enemy weapon's attribute.
		bool slash = type == ArtData.slash || type == ArtData.depend && enemy.weapon.attribute == "slash";
		// The enemy's attack adds its own atk to the weapon's, and the player has no defence
		// bonus.
		Assert.Equal(hp - Damage(enemy.weapon.atk + enemy.atk, ArtData.Art[row, 1], playerParts, 0, slash), P1.GetHp());

		int guard = P1.GetGuardGauge();
		P1.AddGuard(10, 12, ArtData.up);
		// A guard of 10 lowers the gauge by exactly 10.
		Assert.Equal(guard - 10, P1.GetGuardGauge());
		Assert.Equal(6, P1.GetState());
		// A guard of the full starting gauge is more than the 10-short gauge has left, and it
		// gives state 16 instead of 6.
		P1.AddGuard(guard, 12, ArtData.up);
		Assert.Equal(16, P1.GetState());
		guard = P2.GetGuardGauge();
		P2.AddGuard(10, 12, ArtData.up);
		game.Do("wait 10");
		// Ten steps later the enemy's gauge is already above where the guard left it.
		Assert.True(P2.GetGuardGauge() > guard - 10, "a barrier of " + P2.GetMaxGuardGauge() + " refills its gauge too");

		// Waits up to 200 steps for P1 to reach state 1, so each EX press below is made from that
		// state.
		System.Action ready = () => { for (int i = 0; i < 200 && P1.GetState() != 1; i++) { game.Do("wait 1"); } };
		ready();
		hp = P2.GetHp();
		Assert.True(P1.GetEx() < 100);
		// With EX below 100, the press leaves P1 in state 1.
		Assert.Equal(1, Hud(game.Do("press P1_EX", "show"), "P1", "state"));
		ready();
		P1.AddEx(100);
		// With EX topped up, the same press gives state 2. After 200 steps the enemy has lost HP.
		Assert.Equal(2, Hud(game.Do("press P1_EX", "show"), "P1", "state"));
		game.Do("wait 200");
		Assert.True(P2.GetHp() < hp);

		System.Collections.Generic.HashSet<int> cpu = new System.Collections.Generic.HashSet<int>();
		// Thirty swipes, with P2's state sampled on each of the 20 frames after each one. The CPU
		// must pass through states 2 and 5 in that time.
		for (int i = 0; i < 30; i++) {
			game.Do("swipe Player2/mParts0 -250 0");
			for (int f = 0; f < 20; f++) { game.Do("wait 1"); cpu.Add(P2.GetState()); }
		}
		Assert.Contains(2, cpu);
		Assert.Contains(5, cpu);
		Assert.Equal(0, Engine.ExceptionCount);
	}
}
