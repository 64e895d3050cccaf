/*
 * Shows the player's coin total on the main menu and, while coins are below CoinState.MAX_COIN, a
 * child counter object with the time left until the next coin. init refreshes CoinState, writes
 * the total, decides whether the counter exists and loads its localized format. After that, Update
 * refreshes CoinState every frame and rewrites both texts. The counter is removed once the total
 * reaches the maximum. displayCoinCounterStatus is the switch that stops per-frame updates after
 * that point.
 */
using System;
using UnityEngine;
                    
public class CoinCountUpControl : MonoBehaviour
{
    // Fields
    private const int DISPLAY_NONE = 0;
    private const int DISPLAY_COINCOUNTER = 1;

    public GameObject coinCounterPrefab;
    private GameObject coinCounterObject;
    private SpriteText coinCounterText;
    public SpriteText mainMenuCoinText;
    private int displayCoinCounterStatus;
    private string noCoinStringFormat;
        
    // Methods
    public void init()
    {
        CoinState.getInstance().init();
        CoinState.getInstance().update();
        this.mainMenuCoinText.Text = string.Format("{0:000}", GameData.GetCoin());
        this.checkDisplayStatusAndInstantiate();
        this.AssignLocalizeStrings();
    }
    
    private void instantiateNoCoinCounter()
    {
        // Creates the counter only once; a later call reuses the existing object and its
        // SpriteText.
        if (coinCounterObject == null)
        {
            coinCounterObject = UnityEngine.Object.Instantiate(coinCounterPrefab) as GameObject;
            coinCounterObject.transform.parent = this.transform;
            coinCounterObject.transform.localPosition = new Vector3(72, 4, -20);
            // The text component is looked up on the prefab's child named "Text", so the prefab
            // must contain a child with that name.
            coinCounterText = coinCounterObject.transform.Find("Text").GetComponent<SpriteText>();
        }
    }

    private void destroyNoCoinCounter()
    {
        if (coinCounterObject != null)
        {
            UnityEngine.Object.Destroy(coinCounterObject);
        }
    }

    private void checkDisplayStatusAndInstantiate()
    {
        int coin = GameData.GetCoin();
        // At or above the cap nothing is counting down, so the counter is hidden; below it the
        // counter is created.
        if (coin >= CoinState.MAX_COIN)
        {
            this.displayCoinCounterStatus = DISPLAY_NONE;
            this.destroyNoCoinCounter();
        }
        else
        {
            this.displayCoinCounterStatus = DISPLAY_COINCOUNTER;
            this.instantiateNoCoinCounter();
        }
    }

    private void Update()
    {
        CoinState.getInstance().update();
        this.upDateCoinState();
    }

    private void upDateCoinState()
    {
        // With status DISPLAY_NONE, neither text is refreshed here any more, even though CoinState
        // still updates each frame.
        if (this.displayCoinCounterStatus != DISPLAY_NONE)
        {
            this.mainMenuCoinText.Text = string.Format("{0:000}", GameData.GetCoin());
            string time = this.getTime();
            // An empty time string leaves the previous counter text in place instead of formatting
            // an empty value.
            if (time != string.Empty && coinCounterText != null)
            {
                this.coinCounterText.Text = string.Format(noCoinStringFormat, time);
            }
            // Reaching the cap during play removes the counter and stops further refreshes in this
            // method.
            if (GameData.GetCoin() >= CoinState.MAX_COIN)
            {
                this.destroyNoCoinCounter();
                displayCoinCounterStatus = DISPLAY_NONE;
            }
        }
    }

    /// <summary>
    /// CoinState gives the remaining time as a whole-second string, which is split into zero-padded
    /// minutes and seconds. For example, "125" becomes 2 and 5, giving "02:05" after the fixed tag.
    /// An empty string is passed through as empty. A value that is not an integer makes
    /// Convert.ToInt32 throw.
    /// </summary>
    private string getTime()
    {
        string timeRemaining = CoinState.getInstance().getTimeRemaining();
        if (timeRemaining != string.Empty)
        {
            int totalSeconds = Convert.ToInt32(timeRemaining);
            int minutes = totalSeconds / 60;
            int seconds = totalSeconds % 60;
            return string.Format("[#2f0202]{0:00}:{1:00}", minutes, seconds);
        }
        return string.Empty;
    }

    private void AssignLocalizeStrings()
    {
        // The result is used as a format string with the time as its {0} argument.
        noCoinStringFormat = GameString.GetString("NoCoinCounterText");
    }

    public void OnCoinCounterDialogPressed()
    {
        this.displayCoinCounterStatus = DISPLAY_COINCOUNTER;
        this.destroyNoCoinCounter();
    }
}
