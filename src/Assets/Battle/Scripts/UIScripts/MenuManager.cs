/*
 * Drives the battle screen's menus and result markers: on start it opens the start menu and hides
 * both win markers, and the win and loss handlers show one player's marker and then pass the
 * outcome to BattleLogic. The Set helpers write GameData counts into SpriteText labels, and
 * FightWon also refreshes the dropped-item label.
 */
using UnityEngine;
using System;

public class MenuManager : EL_Singleton<MenuManager>
{
    public MenuManager()
    {
    }

    protected override void Initialize()
    {

    }

    // Use this for initialization
    void Start()
    {
        GUIManager.OpenMenu("StartMenu", null, false, true);
        // Both win markers start hidden; FightWon and FightLost only turn one on, so this reset is
        // what clears a previous result.
        ResetWonButtons();
    }

    public void CallStartMenu()
    {
        GUIManager.OpenMenu("StartMenu", null, false, true);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnPressedPauseButton()
    {
        // When the self-damage flag is set, the pause button instead deals 99999 damage to player
        // 1 and returns without opening the pause menu.
        if(EL_Singleton<GameData>.GetInstance().isDamageSelf)
        {
            EL_Singleton<GameSystem>.GetInstance().mPlayer1.AddDamage( 99999, 100, 0, 0, 0, 0, 0);
            return;
        }
        GUIManager.OpenMenu("PauseMenu", null, false, false);
    }

    public void ResetWonButtons()
    {
        transform.Find("GameInfo/GameInfo/P1_Won/Won").gameObject.active = false;
        transform.Find("GameInfo/GameInfo/P2_Won/Won").gameObject.active = false;
    }

    public void ResetDroppedItemNum()
    {
        // Matches what SetDropItemNum shows for an empty drop list.
        transform.Find("GameInfo/GameInfo/ItemDropNum/Text").GetComponent<SpriteText>().Text = "x 000";
    }

    public void FightWon()
    {
        transform.Find("GameInfo/GameInfo/P1_Won/Won").gameObject.active = true;
        BattleLogic.getInstance().FightWon();
        // Refreshed after BattleLogic.FightWon runs, so the count reflects the list at that point.
        SpriteText spriteText = transform.Find("GameInfo/GameInfo/ItemDropNum/Text").GetComponent<SpriteText>();
        SetDropItemNum(spriteText);

    }

    public void FightLost()
    {
        transform.Find("GameInfo/GameInfo/P2_Won/Won").gameObject.active = true;
        BattleLogic.getInstance().FightLost();
    }

    public void BattleResult()
    {
    }

    public void Continue()
    {
        GUIManager.OpenSecondaryPopUpMenu("Tips", null, true);
    }

    public void StageResult()
    {
        GUIManager.OpenMenu("StageClearWindow",null, true, false, true);
    }

    public void SetDropItemNum( SpriteText spriteText )
    {
		// The 000 custom format pads to at least three digits: 7 items gives "x 007", 1234 gives
		// "x 1234".
		string str = string.Format("x {0:000}", EL_Singleton<GameData>.GetInstance().droppedPartsIdList.Count );
        spriteText.Text = str;
    }
    
		public void SetCoinNum(SpriteText spriteText) 		{
		        string str = string.Format("{0:000}", GameData.GetCoin());
		        spriteText.Text = str;
		}
		
    public void SetBoostNum(SpriteText spriteText)
    {
            string str = string.Format("{0:000}", GameData.GetBoost());
        spriteText.Text = str;
    }

    public void SetDropNum(SpriteText spriteText)
    {
            string str = string.Format("{0:000}", GameData.GetDrop());
        spriteText.Text = str;
    }
}
