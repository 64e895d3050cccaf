/*
 * Turns purchase requests and completed purchases into coins, boosters, drops or ad removal stored
 * in GameData. requestPurchase saves a label and format in static fields. Debug builds then grant
 * the item at once through addItemDebug, while release builds hand the index to
 * Native.RequestPurchase. A completed purchase reaches buyItem as a product ID, and addItem maps
 * it to the same amounts by short ID, updates the saved label and saves. Ad removal also shifts
 * the RemovedAds transforms down once, through the first ItemShop instance.
 */
using UnityEngine;


public class ItemShop : MonoBehaviour
{
    /// <summary>
    /// Short product IDs that addItem matches after the store prefix is stripped from a purchase
    /// ID; ITEM_COIN_PREFIX is the shared stem of the four coin IDs.
    /// </summary>
    public const string ADS_REMOVER = "adsremover";
    public const string ITEM_COIN1 = "coin1";
    public const string ITEM_COIN2 = "coin2";
    public const string ITEM_COIN3 = "coin3";
    public const string ITEM_COIN4 = "coin4";
    public const string ITEM_BOOSTER1 = "booster1";
    public const string ITEM_BOOSTER2 = "booster2";
    public const string ITEM_BOOSTER3 = "booster3";
    public const string ITEM_BOOSTER4 = "booster4";
    public const string ITEM_DROP1 = "drop1";
    public const string ITEM_DROP2 = "drop2";
    public const string ITEM_DROP3 = "drop3";
    public const string ITEM_DROP4 = "drop4";
    public const string ITEM_COIN_PREFIX = "coin";

    /// <summary>
    /// Amounts granted per pack: tier N of the coin, booster and drop IDs and of the ITEMINDEX_
    /// constants uses the matching constant here, so coin3 or index 3 adds COIN_3 = 20 coins.
    /// </summary>
    public const int COIN_1 = 3;
    public const int COIN_2= 10;
    public const int COIN_3 = 20;
    public const int COIN_4 = 60;
    public const int BOOSTER_1 = 3;
    public const int BOOSTER_2 = 10;
    public const int BOOSTER_3 = 20;
    public const int BOOSTER_4 = 60;
    public const int DROP_1 = 1;
    public const int DROP_2 = 3;
    public const int DROP_3 = 6;
    public const int DROP_4 = 16;


    /// <summary>
    /// Store indexes passed to Native.RequestPurchase and matched by addItemDebug: 0 is ad removal,
    /// and 1 to 12 are the four coin, booster and drop tiers in that order.
    /// </summary>
    public const int ITEMINDEX_ADDREMOVE = 0;
    public const int ITEMINDEX_COIN1 = 1;
    public const int ITEMINDEX_COIN2 = 2;
    public const int ITEMINDEX_COIN3 = 3;
    public const int ITEMINDEX_COIN4 = 4;
    public const int ITEMINDEX_BOOST1 = 5;
    public const int ITEMINDEX_BOOST2 = 6;
    public const int ITEMINDEX_BOOST3 = 7;
    public const int ITEMINDEX_BOOST4 = 8;
    public const int ITEMINDEX_DROP1 = 9;
    public const int ITEMINDEX_DROP2 = 10;
    public const int ITEMINDEX_DROP3 = 11;
    public const int ITEMINDEX_DROP4 = 12;

    /// <summary>
    /// The first ItemShop to wake, plus the label and format saved by the most recent
    /// requestPurchase, which later grants write into.
    /// </summary>
    private static ItemShop mItemShop;
    private static SpriteText itemText;
    private static string format = null;

    public Transform[] RemovedAds;
    /// <summary>
    /// Set once the RemovedAds transforms have been shifted, so they move at most once while this
    /// static stays set; MoveY is the world-space offset, and -20 means 20 units down.
    /// </summary>
    private static bool isRepositioned = false;
    public const float MoveY = -20f;

    void Awake()
    {
        // Only the first instance is kept, and updateAdRemovedMenu reads RemovedAds through it via
        // GetInstance.
        if (mItemShop == null)
        {
            mItemShop = this;
        }
    }

    public static ItemShop GetInstance()
    {
        return mItemShop;
    }

    /// <summary>
    /// The label and format are saved first because both paths report the new total into them: the
    /// debug path right away, the release path later through buyItem.
    /// </summary>
    public static void requestPurchase(SpriteText itemText, int index, string format)
    {
        ItemShop.itemText = itemText;
        ItemShop.format = format;
        if (!Property.release)
        {
            addItemDebug(index);
        }
        else
        {
            Debug.Log("requestPurchace: index: " + index);
            Native.RequestPurchase(index);
        }
    }

    /// <summary>
    /// Leaves itemText and format unchanged; the ad-removal grant never updates the label.
    /// </summary>
    public static void requestPurchaseAdremove()
    {
        if (!Property.release)
        {
            addItemDebug(ITEMINDEX_ADDREMOVE);
        }
        else
        {
            Native.RequestPurchase(ITEMINDEX_ADDREMOVE);
        }
    }

    private static string GetItemID(string shortID)
    {
        return Property.BundleIdentifier + "." + shortID;
    }

    /// <summary>
    /// The full product ID has BundleIdentifier plus "g." removed; a leftover that matches no short
    /// ID falls to addItem's default and changes nothing.
    /// </summary>
    public void buyItem(string productId)
    {
        string shortID = productId.Replace(Property.BundleIdentifier + "g.", string.Empty);
        addItem(shortID);
    }

    private static void addItem(string shortID)
    {
        // Each grant adds to GameData, shows the new total in the saved label and then saves once
        // after the switch; for example coin1 with 7 coins held adds 3 and shows 10. Unknown IDs
        // return early and skip the save.
        switch (shortID)
        {
            case ADS_REMOVER:
                setIsAdsRemoved(true);
                break;
            case ITEM_COIN1:
                GameData.AddCoin(COIN_1);
                updateItemNumber(GameData.GetCoin());
                break;
            case ITEM_COIN2:
                GameData.AddCoin(COIN_2);
                updateItemNumber(GameData.GetCoin());
                break;
            case ITEM_COIN3:
                GameData.AddCoin(COIN_3);
                updateItemNumber(GameData.GetCoin());
                break;
            case ITEM_COIN4:
                GameData.AddCoin(COIN_4);
                updateItemNumber(GameData.GetCoin());
                break;
            case ITEM_BOOSTER1:
                GameData.AddBoost(BOOSTER_1);
                updateItemNumber(GameData.GetBoost());
                break;
            case ITEM_BOOSTER2:
                GameData.AddBoost(BOOSTER_2);
                updateItemNumber(GameData.GetBoost());
                break;
            case ITEM_BOOSTER3:
                GameData.AddBoost(BOOSTER_3);
                updateItemNumber(GameData.GetBoost());
                break;
            case ITEM_BOOSTER4:
                GameData.AddBoost(BOOSTER_4);
                updateItemNumber(GameData.GetBoost());
                break;
            case ITEM_DROP1:
                GameData.AddDrop(DROP_1);
                updateItemNumber(GameData.GetDrop());
                break;
            case ITEM_DROP2:
                GameData.AddDrop(DROP_2);
                updateItemNumber(GameData.GetDrop());
                break;
            case ITEM_DROP3:
                GameData.AddDrop(DROP_3);
                updateItemNumber(GameData.GetDrop());
                break;
            case ITEM_DROP4:
                GameData.AddDrop(DROP_4);
                updateItemNumber(GameData.GetDrop());
                break;
            default:
                return;
        }
        GameData.Save(false);
    }

    private static void updateItemNumber(int total)
    {
        // Skipped when no label was saved; otherwise the total fills the format's {0}, so format
        // "x{0}" with total 20 gives "x20".
        if (itemText != null)
        {
            itemText.Text = string.Format(format, total);
        }
    }

    /// <summary>
    /// Grants by store index instead of short ID, with the same amounts and save as addItem, so
    /// debug builds can exercise purchases without the store.
    /// </summary>
    public static void addItemDebug(int id)
    {
        switch (id)
        {
            case ITEMINDEX_ADDREMOVE:
                setIsAdsRemoved(true);
                break;
            case ITEMINDEX_COIN1:
                GameData.AddCoin(COIN_1);
                updateItemNumber(GameData.GetCoin());
                break;
            case ITEMINDEX_COIN2:
                GameData.AddCoin(COIN_2);
                updateItemNumber(GameData.GetCoin());
                break;
            case ITEMINDEX_COIN3:
                GameData.AddCoin(COIN_3);
                updateItemNumber(GameData.GetCoin());
                break;
            case ITEMINDEX_COIN4:
                GameData.AddCoin(COIN_4);
                updateItemNumber(GameData.GetCoin());
                break;
            case ITEMINDEX_BOOST1:
                GameData.AddBoost(BOOSTER_1);
                updateItemNumber(GameData.GetBoost());
                break;
            case ITEMINDEX_BOOST2:
                GameData.AddBoost(BOOSTER_2);
                updateItemNumber(GameData.GetBoost());
                break;
            case ITEMINDEX_BOOST3:
                GameData.AddBoost(BOOSTER_3);
                updateItemNumber(GameData.GetBoost());
                break;
            case ITEMINDEX_BOOST4:
                GameData.AddBoost(BOOSTER_4);
                updateItemNumber(GameData.GetBoost());
                break;
            case ITEMINDEX_DROP1:
                GameData.AddDrop(DROP_1);
                updateItemNumber(GameData.GetDrop());
                break;
            case ITEMINDEX_DROP2:
                GameData.AddDrop(DROP_2);
                updateItemNumber(GameData.GetDrop());
                break;
            case ITEMINDEX_DROP3:
                GameData.AddDrop(DROP_3);
                updateItemNumber(GameData.GetDrop());
                break;
            case ITEMINDEX_DROP4:
                GameData.AddDrop(DROP_4);
                updateItemNumber(GameData.GetDrop());
                break;
            default:
                return;
        }
        GameData.Save(false);
    }

    /// <summary>
    /// The flag is stored first because updateAdRemovedMenu reads it back from GameData.
    /// </summary>
    private static void setIsAdsRemoved(bool flag)
    {
        GameData.setIsAdRemoved(flag);
        updateAdRemovedMenu();
    }

    public static void updateAdRemovedMenu()
    {
        // Needs GetInstance to be non-null and RemovedAds assigned; nothing moves while ads are
        // still shown or after the shift has been applied.
        if (GameData.IsAdsRemoved() && !isRepositioned)
        {
            for (int i = 0; i < GetInstance().RemovedAds.Length; ++i)
            {
                updateAdRemovedMenu(GetInstance().RemovedAds[i]);
            }
            isRepositioned = true;
        }
    }

    public static void updateAdRemovedMenu(Transform menuItem)
    {
        // Adds MoveY to the world position, so a transform at y = 100 ends at y = 80.
        menuItem.position += Vector3.up * MoveY;
    }
}
