/*
 * Holds global build settings as static fields and derives bundle-specific values from them. The
 * static constructor calls init once on first access, after the field initializers, so a later
 * change to release or BundleIndex takes effect only when init is called again. In release, init
 * overrides the debug flags, sets SAVE_VERSION and takes BundleIdentifier from extendIdentifiers.
 * setLanguage then picks LanguageIndex from BundleIndex and the device language and passes it to
 * GameString.SetIndex.
 */
using UnityEngine;

public static class Property
{
    /// <summary>
    /// Number of bundles; each per-bundle array below has this many entries, in the order JP, EN,
    /// KR, CN.
    /// </summary>
    public const int MAX_BUNDLES = 4; // バンドル数

    /**************/
    /* 製品利用設定 */
    /**************/
    // 製品版を呼び出す場合にはtrueに
    // 注意：シミュレータで動作させるとnativeが呼べません
    public static bool release = true;

    /// <summary>
    /// 0:JP 1:EN 2:KR 3:CN
    /// </summary>
    public static int BundleIndex = 1;

    /// <summary>
    /// @see Language.cs
    /// </summary>
    public static int LanguageIndex = 1;

    /// <summary>
    /// Debug value; init replaces it with "9999" in release.
    /// </summary>
    public static string SAVE_VERSION = "0";

    /// <summary>
    /// Log output.
    /// </summary>
    public static bool analytics = false;
    public static bool logging = false;
    public static string logfile = "fighting.log";

    public static bool skipOP = false;
    public static int autoSelectSaveSlot = 2;
    public static bool auto = false;
    public static float autoTimeScale = 1.0f;

    /// <summary>
    /// Debug default; in release, init overwrites it from extendIdentifiers at BundleIndex, which
    /// must be 0 to 3 or the lookup throws IndexOutOfRangeException.
    /// </summary>
    public static string BundleIdentifier = "jp.brarovik.fighting_en";
    public static SystemLanguage[] supportLanguages =
    {
        SystemLanguage.Japanese,	// 0:JP
		SystemLanguage.English,		// 1:EN
		SystemLanguage.Korean,		// 2:KR
        SystemLanguage.Chinese // 3:CN
	};
    public static string[] extendIdentifiers = 
	{
		"jp.brarovik.fighting",		// 0:JP
		"jp.brarovik.fighting_en",	// 1:EN
		"jp.brarovik.krfighting",		// 2:KR
		"jp.brarovik.cnfighting"		// 3:CN
	};

    /// <summary>
    /// Only the second entry uses English textures; the other bundles share the base texture set.
    /// </summary>
    public static string[] localizedUITexturePath =
    {
        "Localize/UI_Localized",
        "Localize/UI_Localized_En",
        "Localize/UI_Localized",
        "Localize/UI_Localized"
    };

    public static string[] localizedHelp01TexturePath =
    {
        "Localize/UI_Localized_Help_001",
        "Localize/UI_Localized_Help_001_En",
        "Localize/UI_Localized_Help_001",
        "Localize/UI_Localized_Help_001"
    };

    public static string[] localizedHelp02TexturePath =
    {
        "Localize/UI_Localized_Help_002",
        "Localize/UI_Localized_Help_002_En",
        "Localize/UI_Localized_Help_002",
        "Localize/UI_Localized_Help_002"
    };

    static Property()
    {
        init();
    }

    public static void init()
    {
        if (release)
        {
            SAVE_VERSION = "9999";

            skipOP = false;
            auto = false;
            analytics = true;
            logging = false;

            BundleIdentifier = extendIdentifiers[BundleIndex];
        }

        setLanguage();
    }

    private static void setLanguage()
    {
        if (!release)
        {
            LanguageIndex = 1;
            GameString.SetIndex(LanguageIndex);
            return;
        }

        // For example, bundle 0 on an English device gets 1, bundle 2 always gets 2, and bundle 1
        // gets 1 whatever the system language.
        switch (BundleIndex)
        {
            case 0:
                if (Application.systemLanguage == supportLanguages[0])
                {
                    LanguageIndex = 0;
                }
                else
                {
                    LanguageIndex = 1;
                }
                break;
            case 1:
                if (Application.systemLanguage == supportLanguages[1])
                {
                    LanguageIndex = 1;
                }
                else
                {
                    LanguageIndex = 1;
                }
                break;
            case 2:
                LanguageIndex = 2;
                break;
            case 3:
                if (Application.systemLanguage == supportLanguages[3])
                {
                    LanguageIndex = 3;
                }
                else
                {
                    LanguageIndex = 1;
                }
                break;
            default:
                LanguageIndex = 1;
                break;
        }
        GameString.SetIndex(LanguageIndex);
    }
}
