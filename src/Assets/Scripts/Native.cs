/*
 * Bridges game code to Android Java helper classes whose names are built from
 * Property.BundleIdentifier, so each regional bundle calls into its own package. Each method that
 * makes a native call first checks Property.release. In debug builds it does nothing or returns a
 * fixed value, so the game runs without the native side. Analytics calls funnel into
 * TrackPageView, and the KoreanHelper calls run only for bundle 2. GetApplicationBootTime updates
 * the one shared flag that IsNativeTimeReceived reads.
 */
using UnityEngine;
using System;


public static class Native
{
    /// <summary>
    /// Tells whether GetApplicationBootTime last produced a real time; it starts false and only
    /// that method changes it.
    /// </summary>
    private static bool isNativeTimeReceived = false;

    static Native()
    {
    }

    public static void ShowIndicator()
    {
        if (!Property.release)
        {
            return;
        }
    }

    public static void HideIndicator()
    {
        if (!Property.release)
        {
            return;
        }
    }

    /// <summary>
    /// 購入アイテム一覧表示
    /// </summary>
    public static void CallItemList()
    {
        if (!Property.release)
        {
            return;
        }
        // The helper class is looked up under the current bundle's package, so each regional build
        // reaches its own copy.
        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".InAppBillingHelper");
        c.CallStatic("showItemList");
    }

    /// 購入画面起動
    public static void RequestPurchase(int index)
    {
        if (!Property.release)
        {
            // シミュレータ起動だとnative関数が呼べないためスキップ
            return;
        }

        Debug.Log("RequestPurchase: index: " + index);
        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".InAppBillingHelper");
        // The int is a store slot, as in ItemShop's ITEMINDEX_ constants; this call only opens the
        // purchase and grants nothing itself.
        c.CallStatic("requestMarket", index);
    }

    public static void TrackPageView(string page)
    {
        // Sends only in release builds with analytics on; Property.init turns analytics on for
        // release, so this second check matters only if the flag is switched off later.
        if (!Property.release)
        {
            return;
        }

        if (!Property.analytics)
        {
            return;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AnalyticsHelper");
        c.CallStatic("trackPageView", page);
    }

    public static void TrackLevelCount(int level)
    {
        // Level, dance and prize counts share one tracker through a letter prefix, so level 5
        // becomes "/L/5".
        TrackPageView("/L/" + level);
    }

    public static void TrackDanceCount(int dance)
    {
        TrackPageView("/D/" + dance);
    }

    public static void TrackPrizeCount(int prize)
    {
        TrackPageView("/P/" + prize);
    }

    public static void goReview()
    {
        if (!Property.release)
        {
            return;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (c != null)
        {
            c.CallStatic("goReview");
        }
    }

    public static void goDeveloperSite()
    {
        if (!Property.release)
        {
            return;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (c != null)
        {
            c.CallStatic("goDeveloperSite");
        }
    }

    public static bool getScreenLockMode()
    {
        if (!Property.release)
        {
            return true;
        }
        // Defaults to true; in release the Java side returns a string, and only an exact,
        // case-sensitive "true" gives true.
        bool ret = true;

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (c != null)
        {
            string state = c.CallStatic<string>("getScreenLockMode");
            ret = state.Equals("true");
        }

        return ret;
    }

    public static void setScreenLockMode(bool flag)
    {
        if (!Property.release)
        {
            return;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (c != null)
        {
            // Sent as a string to match the string that getScreenLockMode reads back.
            c.CallStatic("setScreenLockMode", flag ? "true" : "false");
        }
    }

    public static int getSoundResume()
    {
        if (!Property.release)
        {
            // Debug builds report 0; release passes on the helper's int unchanged.
            return 0;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (c != null)
        {
            int flag = c.CallStatic<int>("getSoundResume");
            return flag;
        }

        return 0;
    }

    public static bool IsAdsRemoved()
    {
        // デバッグ時もtrueを返して広告表示を行わない
        if (!Property.release)
        {
            return true;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (c != null)
        {
            // Only 1 counts as removed; any other value, such as 0 or 2, means ads stay.
            int flag = c.CallStatic<int>("isAdsRemoved");
            return flag == 1;
        }
        return false;
    }

    public static void SetShopMenuButton(bool flag)
    {
        if (!Property.release)
        {
            return;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        c.CallStatic("setShopMode", flag);
    }

    public static bool IsDailyPresentEnable()
    {
        // デバッグ時もtrueを返して毎日プレゼントが表示されるようにしておく
        if (!Property.release)
        {
            return true;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        // Same rule as IsAdsRemoved: only 1 means enabled.
        int flag = c.CallStatic<int>("isDailyPresentEnable");
        return flag == 1;
    }

    public static bool IsNativeTimeReceived()
    {
        return isNativeTimeReceived;
    }

    public static DateTime GetApplicationBootTime()
    {
        if (!Property.release)
        {
            // Debug builds count as received but still return DateTime.MinValue.
            isNativeTimeReceived = true;
            return DateTime.MinValue;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        String dataStr = c.CallStatic<String>("getApplicationBootTime");
        // Cleared before parsing, so an empty or unparsable reply leaves it false; callers check
        // IsNativeTimeReceived because DateTime.MinValue is also the failure result.
        isNativeTimeReceived = false;
        DateTime dt;

        if (dataStr != null && !dataStr.Equals(string.Empty))
        {
            try
            {
                // DateTime.Parse uses the current culture, and any text it rejects is caught and
                // turned into DateTime.MinValue.
                dt = DateTime.Parse(dataStr);
                isNativeTimeReceived = true;
                return dt;
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }

        }
        else
        {
            return DateTime.MinValue;
        }
    }

    public static bool isIphone4s()
    {
        // デバッグ時はiPhone4S以前のミニゲームを出さない
        if (!Property.release)
        {
            return false;
        }

        return false;
    }

    public static void applicationQuit()
    {
        if (!Property.release)
        {
            return;
        }

        // Only bundle 2, KR in Property's list, calls into KoreanHelper; every other bundle
        // returns without a native call.
        if (Property.BundleIndex != 2)
        {
            return;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".KoreanHelper"); ;
        c.CallStatic("quit");
    }

    public static void agecheck()
    {
        if (!Property.release)
        {
            return;
        }

        if (Property.BundleIndex != 2)
        {
            return;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".KoreanHelper"); ;
        c.CallStatic("agecheck");
    }

    public static int hasNewBrarovikRoundTrip()
    {
        if (!Property.release)
        {
            // Debug builds return -1; release passes on the helper's int.
            return -1;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (c != null)
        {
            return c.CallStatic<int>("hasNewBrarovikRoundTrip");
        }
        return -1;
    }

    public static void enableDisableAds(bool enableDisable)
    {
        if (!Property.release)
        {
            return;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        // Skipped once GameData records ads as removed, so a purchased removal is not overridden;
        // the temporary variant below has no such check.
        if (c != null && !GameData.IsAdsRemoved())
        {
            c.CallStatic("enableDisableAds", enableDisable);
        }
    }

    public static void enableDisableAdsTemporary(bool enableDisable)
    {
        if (!Property.release)
        {
            return;
        }

        AndroidJavaClass c = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (c != null)
        {
            c.CallStatic("enableDisableAdsTemporary", enableDisable);
        }
    }
}
