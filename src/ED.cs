/*
 * Singleton that shows one of two ending screens over a black background and a backdrop.
 * AttachComp shows the completion panel and AttachThank shows the thank-you panel, each hiding the
 * other. Initialize hides all four objects first. A press hides everything, including this object.
 * Then, if the player holds all enemy items, it opens the item menu in stage-clear mode.
 */
using UnityEngine;

public class ED : EL_Singleton<ED> 
{
    public GameObject mBG;
    public GameObject mThank;
    public GameObject mComp;

    public GameObject mBlack;


    protected override void Initialize()
    { 
        mBlack.SetActiveRecursively(false);
        mBG.SetActiveRecursively(false);
        mThank.SetActiveRecursively(false);
        mComp.SetActiveRecursively(false);

      

    }
    void Update()
    {

    }

    public void AttachComp()
    {

        mBlack.SetActiveRecursively(true);
        mBG.SetActiveRecursively(true);
        mComp.SetActiveRecursively(true);
        mThank.SetActiveRecursively(false);

        mComp.animation.Play();
        mComp.animation.Play();
       
    }

    public void AttachThank()
    {
        mBlack.SetActiveRecursively(true);
        mBG.SetActiveRecursively(true);
        mThank.SetActiveRecursively(true);
        mComp.SetActiveRecursively(false);

        mThank.animation.Play();
   
    }

    void OnPressed()
    {
        mBlack.SetActiveRecursively(false);
        mBG.SetActiveRecursively(false);
        if (mThank.active)
        {
            mThank.SetActiveRecursively(false);


        }

        // Unlike the check on mThank above, this tests whether the mComp reference exists, not
        // whether it is active.
        if (mComp)
        {
            mComp.SetActiveRecursively(false);
        }

        this.gameObject.SetActiveRecursively(false);

        if (BattleLogic.getInstance().checkPlayerHasAllEnemyItems())
        {
        	Menu_ItemUsedMenu.OpenHasAllEnemyItems (Menu_ItemUsedMenu.STAGE_CLEAR);
        }
    }

}
