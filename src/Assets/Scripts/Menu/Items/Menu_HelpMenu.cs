/*
 * Shows a help screen with four pages, each shown in a scroll list. Open sets the localized title,
 * puts three help textures on their materials and loads page 0. Pressing one of the page buttons
 * sets currentHelp, empties the scroll list and instantiates that page's prefabs. Each page load
 * also updates all four button states. The back button closes this menu and opens the start menu.
 * OnClosed empties the list and unbinds the textures before unloading unused assets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Menu_HelpMenu : Menu {
	/// <summary>
	/// Compared with the pressed button's name to recognize the back control.
	/// </summary>
	public const string BACK_BUTTON = "BackButton";

	//------------------------
	public Material HelpMaterial;
	private Texture2D HelpTexture;
	
	public Material HelpMaterial2;
	private Texture2D HelpTexture2;
	
	public Material HelpMaterial3;
	private Texture2D HelpTexture3;
	
	public SpriteText HelpMenuText;
	public SpriteText GameFlowText;
	public SpriteText OperationText;
	public SpriteText CustomizeText;
	public SpriteText ItemText;
	
	public UIButton[] HelpButtons;
	public UIScrollList HelpScrollArea;
	//------------------------

	//------------------------
	private int currentHelp;
	/// <summary>
	/// Time.time of the last forced collection; Update collects again once more than 2 seconds have
	/// passed.
	/// </summary>
	private float mGcTimer;
	private Menu mSubMenu;
	private List<GameObject> currentList = new List<GameObject>();
	//------------------------

	//=====================================================================
	//* Constructor

	public Menu_HelpMenu() {}

	//=====================================================================
	//* Common

	public override void Open(GameObject iResumeObject, bool iIsAnimation) {
		base.Open(iResumeObject, iIsAnimation);

		mSubMenu = null;

		this.AssignLocalizedStrings();
		
		// Open always starts on page 0 (Help_Flow prefabs) before loading it.
		currentHelp = 0;
		LoadTextures();
		LoadHelpResources();
	}//o

	public override void Close(bool iIsAnimation) {
		if(mSubMenu != null) {
			mSubMenu.Close(true);
			mSubMenu = null;	
		}

		base.Close(iIsAnimation);
	}//o

	//=====================================================================
	//* Local

	private void AssignLocalizedStrings() {
		HelpMenuText.Text = GameString.GetString("HelpTitle");
	}
	
	/// <summary>
	/// Loads Help01 to Help03 from Resources and assigns each as a material's main texture;
	/// ReleaseTextures undoes each assignment.
	/// </summary>
	private void LoadTextures() {
		HelpTexture = Resources.Load("Help/Help01", typeof(Texture2D)) as Texture2D;
		HelpMaterial.mainTexture = HelpTexture;
		
		HelpTexture2 = Resources.Load("Help/Help02", typeof(Texture2D)) as Texture2D;
		HelpMaterial2.mainTexture = HelpTexture2;
		
		HelpTexture3 = Resources.Load("Help/Help03", typeof(Texture2D)) as Texture2D;
		HelpMaterial3.mainTexture = HelpTexture3;
	}
	
	private void ReleaseTextures() {
		HelpMaterial.mainTexture = null;
		HelpTexture = null;
		
		HelpMaterial2.mainTexture = null;
		HelpTexture2 = null;
		
		HelpMaterial3.mainTexture = null;
		HelpTexture3 = null;
		
		// Both the material slot and the field are cleared first, so the textures are no longer
		// referenced when UnloadUnusedAssets runs.
		Resources.UnloadUnusedAssets();	
	}
	
	private void LoadHelpResources() {
		// Each case loads prefabs named prefix plus index, from 0 to count minus 1. For example,
		// case 1 loads Help_Oper0 and Help_Oper1. A currentHelp outside 0 to 3 adds nothing.
		switch(currentHelp) {
		case 0:
			for(int i = 0; i < 1; i++) {
				GameObject prefab = Resources.Load(("Help/Help_Flow"+i), typeof(GameObject)) as GameObject;
				GameObject instance = MonoBehaviour.Instantiate(prefab) as GameObject;
				HelpScrollArea.AddItem(instance);
			}
			break;
		case 1:
			for(int i = 0; i < 2; i++) {
				GameObject prefab = Resources.Load(("Help/Help_Oper"+i), typeof(GameObject)) as GameObject;
				GameObject instance = MonoBehaviour.Instantiate(prefab) as GameObject;
				HelpScrollArea.AddItem(instance);
			}
			break;
		case 2:
			for(int i = 0; i < 2; i++) {
				GameObject prefab = Resources.Load(("Help/Help_Cust"+i), typeof(GameObject)) as GameObject;
				GameObject instance = MonoBehaviour.Instantiate(prefab) as GameObject;
				HelpScrollArea.AddItem(instance);
			}
			break;
		case 3:
			for(int i = 0; i < 1; i++) {
				GameObject prefab = Resources.Load(("Help/Help_Item"+i), typeof(GameObject)) as GameObject;
				GameObject instance = MonoBehaviour.Instantiate(prefab) as GameObject;
				HelpScrollArea.AddItem(instance);
			}
			break;
		}
		// The selected page's button gets state 0 and the other three get state 3, so HelpButtons
		// needs at least four entries.
		for(int i = 0; i<4; i++) {
			if(currentHelp == i) {
				HelpButtons[i].SetState(0);
			}
			else {
				HelpButtons[i].SetState(3);
			}
		}
	}
	
	private void UnloadHelpResources() {
		// On a page switch this runs before LoadHelpResources; without it, the new page's items
		// would be appended after the old ones.
		HelpScrollArea.ClearList(true);
		currentList.Clear();
	}

	//=====================================================================
	//* Implement

	protected override bool OnMenuButtonPressed(EZGUI_Button iButton) {
		bool status = false;

		if(iButton.name == BACK_BUTTON) {
			GUIManager.CloseMenu("HelpMenu", null, true, false);
			GUIManager.OpenMenu("StartMenu", null, true, true);
			SoundPool.PlaySE("CANCEL");
		}
		else {
			// Holds the previous page so SELECT plays only on a change. An unrecognized button
			// name leaves currentHelp as it is, but the page is still reloaded.
			int playSound = currentHelp;

			switch(iButton.name) {
			case "ButtonFlow":
				currentHelp = 0;
				break;
			case "ButtonOper":
				currentHelp = 1;
				break;
			case "ButtonCust":
				currentHelp = 2;
				break;
			case "ButtonItem":
				currentHelp = 3;
				break;
			}
			if(playSound != currentHelp) {
				SoundPool.PlaySE("SELECT");
			}
			UnloadHelpResources();
			LoadHelpResources();
			
			status = true;
		}
		return status;
	}

	//=====================================================================
	//*

	private void OnUpgrade(Menu iMenu) {
	}

	//=====================================================================
	//* Update

	protected override void Update() {
		base.Update();

		//Gc Collect
		if(Time.time - mGcTimer > 2) {
			// Collects generation 0 at most once every two seconds; with mGcTimer starting at 0,
			// the first collection comes once Time.time passes 2.
			System.GC.Collect(0);
			mGcTimer = Time.time;
		}

		if(!IsControl()) return;
	}

	public bool IsHavingSubMenu() {
		bool isHaving = false;

		return isHaving;
	}

	protected override void OnClosed(Menu iMenu) {
		// Forgets the sub-menu if it is the one closing, then frees the page items and the
		// textures.
		if(mSubMenu == iMenu) mSubMenu = null;
		base.OnClose(iMenu);
		this.UnloadHelpResources();

		this.ReleaseTextures();
	}
}
