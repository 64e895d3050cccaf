/*
 * Holds the stats, names and icon data shared by every equippable part, plus its save state: a
 * collect status and a flag for whether it came from a drop. Subclasses set prefix and partsType
 * in their constructors. getTextureDirectory maps a part type to an icon folder, and
 * getPartsIconName gives the icon name inside it. getName picks the English or Japanese name from
 * the global language index.
 */
using System;

[Serializable]
public abstract class AbstractPartsData {

    public const int PARTSTYPE_HEAD   = 0;
	public const int PARTSTYPE_BODY   = 1;		
	public const int PARTSTYPE_ARM    = 2;
	public const int PARTSTYPE_LEG    = 3;	
	public const int PARTSTYPE_WEAPON = 4;
	
	public string id;
	public string name;
    public string nameEn;
	public int hp;
	public int atk;
	public int def;
    public int barrier;
    public int def_slash;
    public int def_blunt;    
	public string texture_id;
	public string compatWith;
    public int display = 0;
	
	private const string TEXTUREPATH_HEAD   = "parts_icons/head/";
	private const string TEXTUREPATH_BODY   = "parts_icons/body/";		
	private const string TEXTUREPATH_ARM    = "parts_icons/arm/";
	private const string TEXTUREPATH_LEG    = "parts_icons/leg/";
	private const string TEXTUREPATH_WEAPON = "parts_icons/weapon/";	
	
	//セーブデータ
	public const int IS_LOCKED 		= 0;	//パーツロック(初期状態)
	public const int IS_NEWLYOPEN 	= 1; 	//パーツ最初に手に入れた時
	public const int IS_OPENED	 	= 2;	//パーツ確認済みの時
	public const int IS_EQUIPPED    = 3;    //パーツ使用状態の時
	/// <summary>
	/// The COLLECTSTATUS_ and COLLECT_STATUS_NEW names are aliases of the IS_ values, so both sets
	/// compare equal.
	/// </summary>
	public const int COLLECTSTATUS_LOCKED   = IS_LOCKED;
	public const int COLLECTSTATUS_NEW      = IS_NEWLYOPEN;
	public const int COLLECTSTATUS_OPENED   = IS_OPENED;
	public const int COLLECTSTATUS_EQUIPPED = IS_EQUIPPED;
	public const int COLLECT_STATUS_NEW     = IS_NEWLYOPEN;
	/// <summary>
	/// Starts at 0, which is IS_LOCKED. setCollectStatus stores any int without a range check.
	/// </summary>
	private int collectStatus = 0;
	
	protected int partsType;

	protected string prefix = string.Empty;
	
    private bool givenByDropItem = false;

    protected AbstractPartsData()
    {
    }

	public int getCollectStatus () {
		return collectStatus;
	}

	public void setCollectStatus(int status) {
		collectStatus = status;
	}

	public string getPrefix () {
		// For example, prefix "BodyParts" with id "12" gives "BodyParts_12". Without a subclass
		// prefix the result is "_" + id.
		return prefix + "_" + id;
	}

	public int getPartsType() {
		return partsType;
	}

	public string getPartsIconName () {

		string name = id;

		// A compatWith that is null, empty or "0" means no redirect, so the part's own id names
		// the icon.
		if(compatWith != null && compatWith != string.Empty && compatWith != "0")
        {
			name = compatWith;//パーツアイコンのIDが別物を指しているとき
		}

		return name;
	}

	public static string getTextureDirectory (int partsType) {
		
	    switch (partsType) {
		case PARTSTYPE_HEAD:
			return TEXTUREPATH_HEAD;
		case PARTSTYPE_BODY:
			return TEXTUREPATH_BODY;
		case PARTSTYPE_ARM:
			return TEXTUREPATH_ARM;
		case PARTSTYPE_LEG:
			return TEXTUREPATH_LEG;
		// Any value outside 0 to 3, not just PARTSTYPE_WEAPON, falls back to the weapon folder.
		default:
			return TEXTUREPATH_WEAPON;
	    }
	}

    public string getName()
    {
        // Only index 1 selects nameEn, and every other index returns the Japanese name.
        if (Property.LanguageIndex == 1)
        {
            return nameEn;
        }
        else
        {
            return name;	//日本語
        }
    }

    public bool getGivenByDropItem()
    {
        return givenByDropItem;
    }

    public void setGivenByDropItem(bool given)
    {
        givenByDropItem = given;
    }
}

//PlayerManager.mPartsの添字(当たり判定: 上段/下段、カメラ注視点)とパーツ種別
public class PartsType {
	public const int BODY   = Consts.PART_HIGH;
	public const int HEAD   = Consts.PART_LOW;
	public const int C1     = 2;
}
