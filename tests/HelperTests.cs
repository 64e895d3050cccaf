// One short test each for the helper components that the other tests do not reach, built in a loaded scene.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test but the FSM and resolution manager tests first builds a Game, so a scene is loaded
/// and frames can run.
/// </summary>
public class HelperTests
{
	[Fact]
	public void CameraQuakeShakesTheCameraAndSettles()
	{
		Game game = new Game();
		EL_CameraQuake quake = new GameObject("Camera").AddComponent<EL_CameraQuake>();
		quake.AttenuationRate = 0.8f;
		// One frame passes before Quake, so the component has run once before it is shaken.
		game.Do("wait 1");
		quake.Quake(5f);
		game.Do("wait 1");
		Assert.NotEqual(Vector3.zero, quake.transform.localPosition);
		game.Do("wait 120");
		// After 120 frames at a rate of 0.8, x and y together are within 0.001 of zero.
		Assert.InRange(Mathf.Abs(quake.transform.localPosition.x) + Mathf.Abs(quake.transform.localPosition.y), 0f, 0.001f);
	}

	[Fact]
	public void FrameAnimationAdvancesTheStatesByTheTimeStep()
	{
		Game game = new Game();
		Animation anim = new GameObject("Model").AddComponent<Animation>();
		anim.AddClip(new AnimationClip { length = 10f }, "Idle");
		anim.gameObject.AddComponent<EL_FrameAnimation>().SetSpeed(2f);
		anim.Play("Idle");
		// The clip time is read after the first frame, so only the next 30 frames are measured.
		game.Do("wait 1");
		float time = anim["Idle"].time;
		game.Do("wait 30");
		// At speed 2, 30 frames at 1/60 each advance the clip by 30 * 2 / 60 = 1 time unit,
		// checked to 3 decimals.
		Assert.Equal(time + 30 * 2f / 60f, anim["Idle"].time, 3);
	}

	[Fact]
	public void ObjectLinkerCreatesTheLinkedObjectUnderItWithItsLayer()
	{
		new Game();
		GameObject part = new GameObject("Part");
		new GameObject("Mesh").transform.parent = part.transform;
		// The linker starts inactive, so Object and LayerOption are set before it activates.
		GameObject linker = new GameObject("Linker") { active = false, layer = 8 };
		EL_ObjectLinker link = linker.AddComponent<EL_ObjectLinker>();
		link.Object = part.transform;
		link.LayerOption = EL_ObjectLinker.Option.COPY_RECURSIVE;
		linker.active = true;
		// Activation clones Part as "Part(Clone)" under the linker, and COPY_RECURSIVE gives the
		// nested Mesh the linker's layer 8.
		Assert.Equal(8, linker.transform.Find("Part(Clone)/Mesh").gameObject.layer);
	}

	/// <summary>
	/// Each state adds its ID on entry and the negated ID on exit to the FSM's target list, so the
	/// list records the transitions.
	/// </summary>
	class State : EL_FSMState<int, List<int>>
	{
		public override void Enter() { GetFSM().GetTarget().Add(GetID()); }
		public override void Execute() { }
		public override void Exit() { GetFSM().GetTarget().Add(-GetID()); }
	}

	class State2 : EL_FSMState2<int, List<int>>
	{
		/// <summary>
		/// This state reads the ID from the FSM it is handed. The matching trace shows that on
		/// entry the current state is already the new one, and on exit it is still the old one.
		/// </summary>
		public override void Enter(EL_FSM2<int, List<int>> fsm) { fsm.GetTarget().Add(fsm.GetCurrentState()); }
		public override void Execute(EL_FSM2<int, List<int>> fsm) { }
		public override void Exit(EL_FSM2<int, List<int>> fsm) { fsm.GetTarget().Add(-fsm.GetCurrentState()); }
	}

	[Fact]
	public void FsmsChangeStateAndRevert()
	{
		EL_FSM<int, List<int>> fsm = new EL_FSM<int, List<int>>(new List<int>());
		EL_FSM2<int, List<int>> fsm2 = new EL_FSM2<int, List<int>>(new List<int>());
		fsm.AddState<State>(1); fsm.AddState<State>(2); fsm2.AddState<State2>(1); fsm2.AddState<State2>(2);
		fsm.ChangeState(1); fsm.ChangeState(2); fsm.RevertToPreviousState();
		fsm2.ChangeState(1); fsm2.ChangeState(2); fsm2.RevertToPreviousState();
		// The first change has no state to leave, and the revert leaves 2 and enters 1 again.
		Assert.Equal(new[] { 1, -1, 2, -2, 1 }, fsm.GetTarget());
		// Both FSM kinds must give the same trace.
		Assert.Equal(fsm.GetTarget(), fsm2.GetTarget());
	}

	[Fact]
	public void FlickScrollsTheImages()
	{
		Game game = new Game();
		GameObject list = new GameObject("List");
		UIButton[] images = new UIButton[2];
		for (int i = 0; i < 2; i++) {
			images[i] = new GameObject(i.ToString()).AddComponent<EZGUI_ScrollImage>().GetComponent<UIButton>();
			images[i].gameObject.AddComponent<BoxCollider>().transform.parent = list.transform;
			images[i].SetSize(100f, 100f);
		}
		// The list is inactive while RenderSize, MaxImageCount and BackSpeed are set, so it starts
		// with them.
		list.active = false;
		EZGUI_ScrollImages scroll = list.AddComponent<EZGUI_ScrollImages>();
		scroll.RenderSize = new Vector2(100f, 100f);
		scroll.MaxImageCount = 2;
		scroll.BackSpeed = 0.2f;
		list.active = true;
		game.Do("wait 2");
		// At start only the first image is shown; the second has height 0.
		Assert.Equal(0f, images[1].height);
		for (int i = 0; i < 6; i++) {
			// Six touches move up 20 pixels a frame, and the list button is pressed on the second
			// one.
			Input.SetTouches(new Touch { phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved, position = new Vector2(400f, 200f + 20f * i), deltaPosition = new Vector2(0f, 20f) });
			if (i == 1) { list.GetComponent<UIButton>().Press(); }
			game.Player.RunFrames(1);
		}
		game.Do("wait 200");
		// Once it settles, the upward flick has swapped the sizes: the first image is at 0 and the
		// second at 100, to one decimal.
		Assert.Equal(0f, images[0].height, 1);
		Assert.Equal(100f, images[1].height, 1);
	}

	[Fact]
	public void DialogShowsItsButtonsAndEndsWithThePressedOne()
	{
		Game game = new Game();
		// The dialog is built inactive so its OK, YES and NO buttons exist before it activates.
		GameObject go = new GameObject("Dialog") { active = false };
		EZGUI_Dialog dialog = go.AddComponent<EZGUI_Dialog>();
		foreach (EZGUI_Button.SystemID id in new[] { EZGUI_Button.SystemID.OK, EZGUI_Button.SystemID.YES, EZGUI_Button.SystemID.NO }) {
			Scene.Button(go, id.ToString()).GetComponent<EZGUI_Button>().SystemButtonID = id;
		}
		go.active = true;
		dialog.Boot(null, EZGUI_Dialog.ButtonType.YESNO);
		// YESNO shows only YES and NO, not OK.
		Assert.Contains("buttons: YES NO", game.Do("wait 20", "show"));
		game.Do("press NO", "wait 20");
		Assert.Equal(EZGUI_Dialog.Result.NO, dialog.GetResult());
		// Pressing NO records it as the result and deactivates the dialog.
		Assert.False(go.active);
	}

	[Fact]
	public void AnimationEventDestroysItsObject()
	{
		Game game = new Game();
		GameObject effect = new GameObject("Effect");
		effect.AddComponent<EL_CommonAnimationEvents>();
		// The Destroy message takes the object out of the scene within a frame.
		effect.SendMessage("Destroy", null);
		game.Do("wait 1");
		Assert.DoesNotContain(effect, Engine.SceneObjects);
	}

	[Fact]
	public void EnableDisableAdsHidesTheAdsForAWhile()
	{
		new Game();
		TextWriter screen = Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured only for the one call and restored before the assert, so a
		// failure does not leave the console redirected.
		Console.SetOut(log);
		new GameObject("Ads").AddComponent<EnableDisableAds>().callNativeEnableDisableAds(false);
		Console.SetOut(screen);
		Assert.Contains("[ads] hidden (temporary)", log.ToString());
	}

	[Fact]
	public void BlackScreenAfterASharePostTurnsTheScreenBackOnATouch()
	{
		Game game = new Game();
		GameObject black = new GameObject("fbtwblackbackground");
		black.AddComponent<UIButton>();
		FBTWBackButtonController back = black.AddComponent<FBTWBackButtonController>();
		back.touchScreenText = new GameObject("Text").AddComponent<SpriteText>();
		back.touchScreenText.gameObject.AddComponent<Animation>().transform.parent = black.transform;
		// The black screen is shown in portrait. Pressing it restores LandscapeLeft and removes
		// the object.
		Screen.orientation = ScreenOrientation.Portrait;
		Assert.Contains("Text: Tap the screen to go back", game.Do("wait 1", "show"));
		game.Do("press fbtwblackbackground");
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.DoesNotContain(black, Engine.SceneObjects);
	}

	[Fact]
	public void ResolutionHelpersScaleAndSizeTheBackground()
	{
		Game game = new Game();
		GameObject bg = new GameObject("Background");
		bg.transform.localScale = new Vector3(2f, 2f, 1f);
		bg.AddComponent<ResolutionAdjustment>();
		UIButton button = bg.AddComponent<ReAdjustResolution>().GetComponent<UIButton>();
		// A rate of 1.25 divides only x: 2 / 1.25 = 1.6, and y stays 2.
		bg.SendMessage("OnResolutionAdjustment", 1.25f);
		game.Do("wait 1");
		Assert.Equal(new Vector3(1.6f, 2f, 1f), bg.transform.localScale);
		// The button on the same object is resized to 2048 by 1536.
		Assert.Equal(new[] { 2048f, 1536f }, new[] { button.width, button.height });
	}

	[Fact]
	public void WorldAndCustomMenusGoBackToTheMainMenu()
	{
		Game game = new Game();
		// "back" at the title closes it, so the world menu is opened with no other menu in the
		// way.
		game.Do("back", "wait 30");
		GUIManager.OpenMenu("WorldMenu", null, false, false);
		Assert.Contains("[MainMenu]", game.Do("wait 2", "press WorldMenu/BackButton", "wait 30", "show"));
		game.Do("press StartTouchButton", "wait 30");
		// The main menu is closed by hand, and the custom menu is built under the GUI root with
		// its own BackButton.
		GUIManager.CloseMenu("MainMenu", null, false, false);
		GameObject go = new GameObject("CustomMainMenu");
		go.transform.parent = Scene.GUIRoot.transform;
		Menu_CustomMainMenu custom = go.AddComponent<Menu_CustomMainMenu>();
		Scene.Button(go, "BackButton");
		custom.Open(null, false);
		string main = game.Do("wait 2", "press CustomMainMenu/BackButton", "wait 30", "show");
		Assert.Contains("[MainMenu]", main);
		// Its back button brings back the main menu and closes the custom menu.
		Assert.DoesNotContain("[CustomMainMenu]", main);
	}

	[Fact]
	public void DebugInfoShowsTheFps()
	{
		new Game();
		GameSystem.GetInstance().mDebugInfo.SetFps(30);
		Assert.Equal("30fps", GameSystem.GetInstance().mDebugInfo.Fps.Text);
	}

	[Fact]
	public void ScrollListItemsShowEachPartInItsCollectState()
	{
		new Game();
		// The button prefab comes from the main menu's parts list, so the rows use the game's own
		// button layout.
		GameObject prefab = GUIManager.GetMenu("MainMenu").GetComponent<Menu_MainMenu>().partsListContainerPrefab.GetComponent<PartsListContainer>().partsButtonPrefab;
		ScrollListItems row = new GameObject("Row").AddComponent<ScrollListItems>();
		PartsButtonParent[] buttons = new PartsButtonParent[4];
		for (int i = 0; i < 4; i++) { buttons[i] = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<PartsButtonParent>(); }
		row.headPartsButton = buttons[0]; row.bodyPartsButton = buttons[1]; row.armPartsButton = buttons[2]; row.legPartsButton = buttons[3];
		AbstractPartsData[] parts = { new HeadPartsData(), new BodyPartsData(), new ArmPartsData(), new LegPartsData() };
		// Collect statuses 0 to 3 give one part each, shown below as locked, new, opened and
		// equipped.
		for (int i = 0; i < 4; i++) { parts[i].id = "P" + i; parts[i].setCollectStatus(i); }
		row.setHeadParts(parts[0]); row.setBodyParts(parts[1]); row.setArmParts(parts[2]); row.setLegParts(parts[3]);
		Assert.True(buttons[0].lockedButton.active && !buttons[0].newButton.active);
		Assert.True(buttons[1].newButton.active && !buttons[1].lockedButton.active);
		Assert.True(buttons[2].openedButton.active && !buttons[2].newButton.active);
		Assert.True(buttons[3].equippedButton.active && !buttons[3].openedButton.active);
		parts[0].setCollectStatus(AbstractPartsData.IS_EQUIPPED);
		// updatePartsButton redraws after a status change; setting the status alone is not relied
		// on.
		row.updatePartsButton();
		Assert.True(buttons[0].equippedButton.active && !buttons[0].lockedButton.active);
	}

	[Fact]
	public void ResolutionManagerRatesTheWidthAgainstThePortraitBase()
	{
		Screen.orientation = ScreenOrientation.Portrait;
		Assert.Equal(1f, EL_ResolutionManager.GetWidthRate(), 3);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// In landscape the rate is (800 / 480) / (480 / 800), about 1.667 / 0.6 = 2.778, checked
		// to 3 decimals.
		Assert.Equal((800f / 480f) / (480f / 800f), EL_ResolutionManager.GetWidthRate(), 3);
	}
}
