/*
 * Player loadout and totals. It stores the ids of the equipped head, body, arm, leg and weapon
 * parts, resolves them into parts objects through the list singletons, and sums their hp, atk, def
 * and barrier into the player's own fields. equipPartsData changes one slot according to the
 * part's runtime type and then reloads every slot, so every slot id must already resolve before it
 * is called. The stat fields are derived values and are overwritten on each setEquipments.
 */
using UnityEngine;

public class PlayerData
{			
	public string id = "0";
	public string name = null;
	public string headparts_id = null;
	public string bodyparts_id = null;
	public string armparts_id = null;
	public string legparts_id = null;	
	public string weaponparts_id = null;		
	public int hp = 0;
	public int atk = 0;
	public int def = 0;
    public int barrier = 0;
    public int coins = 0;
	
	public HeadPartsData head = null;
	public BodyPartsData body = null;
	public ArmPartsData arm = null;
	public LegPartsData leg = null;
	
	public WeaponData weapon = null;
    
	public PlayerData() {
		this.id = "0";
	}
        
    public PlayerData(string id) {
        this.id = id;
    }

	/// <summary>
	/// This variant takes the weapon object directly and leaves weaponparts_id as it was.
	/// </summary>
	public void setEquipments (WeaponData weapon) {

		HeadPartsDataList  headDataList  = HeadPartsDataList.GetInstance();
		BodyPartsDataList  bodyDataList  = BodyPartsDataList.GetInstance();
		ArmPartsDataList   armDataList   = ArmPartsDataList.GetInstance();
		LegPartsDataList   legDataList   = LegPartsDataList.GetInstance();

		this.head   = headDataList.getParts(headparts_id);
		this.body   = bodyDataList.getParts(bodyparts_id);
		this.arm    = armDataList.getParts(armparts_id);
		this.leg    = legDataList.getParts(legparts_id);	
		this.weapon = weapon;
		updateStatusPoints();

	}
	
	public void setEquipments () {

		HeadPartsDataList  headDataList  = HeadPartsDataList.GetInstance();
		BodyPartsDataList  bodyDataList  = BodyPartsDataList.GetInstance();
		ArmPartsDataList   armDataList   = ArmPartsDataList.GetInstance();
		LegPartsDataList   legDataList   = LegPartsDataList.GetInstance();
		WeaponDataList     weaponDataList= WeaponDataList.GetInstance();
		
		this.head   = headDataList.getParts(headparts_id);
		this.body   = bodyDataList.getParts(bodyparts_id);
		this.arm    = armDataList.getParts(armparts_id);
		this.leg    = legDataList.getParts(legparts_id);
		this.weapon = weaponDataList.getParts(weaponparts_id);

		updateStatusPoints();
	}
	
	/// <summary>
	/// A part of none of these types changes no id but still triggers the full reload.
	/// </summary>
	public void equipPartsData (AbstractPartsData partsData) {
		if(partsData is HeadPartsData) {
			this.headparts_id = partsData.id;
		} else if(partsData is BodyPartsData) {
			this.bodyparts_id = partsData.id;
		} else if(partsData is ArmPartsData) {
			this.armparts_id = partsData.id;
		} else if(partsData is LegPartsData) {
			this.legparts_id = partsData.id;
		} else if(partsData is WeaponData) {
			this.weaponparts_id = partsData.id;
		}	
		setEquipments();
	}

	public void updateStatusPoints () {
		// Example: parts with hp 10, 20, 5 and 15 and a weapon with hp 0 give hp 50; every slot
		// must be non-null.
		this.hp = head.hp + body.hp + arm.hp + leg.hp + weapon.hp;
		this.atk = head.atk + body.atk + arm.atk + leg.atk + weapon.atk;
		this.def = head.def + body.def + arm.def + leg.def + weapon.def;
        this.barrier = head.barrier + body.barrier + arm.barrier + leg.barrier + weapon.barrier;
	}
	
	/// <summary>
	/// Matches on id alone across all five slots, so a part whose id equals the id held in a
	/// different slot also counts as equipped.
	/// </summary>
	public bool checkForEquipped(AbstractPartsData partsData) {
		if(partsData.id == this.headparts_id || partsData.id == this.bodyparts_id || partsData.id == this.armparts_id || partsData.id == this.legparts_id || partsData.id == this.weaponparts_id) {
			return true;
		}	
		return false;
	}

	/// <summary>
	/// The angle is chosen by weapon type; sword and any unlisted type fall through to 135.
	/// </summary>
	public float getDisplayRotation() {
		if (weapon.type == WeaponData.WEAPON_TYPE_BIGSWORD) {
			return 57.0f;
		} else if (weapon.type == WeaponData.WEAPON_TYPE_HAMMER) {
			return 68.0f;
		} else if (weapon.type == WeaponData.WEAPON_TYPE_CLUB) {
			return 87.0f;
		} else if (weapon.type == WeaponData.WEAPON_TYPE_GLOVE) {
			return 64.0f;
		} else if (weapon.type == WeaponData.WEAPON_TYPE_TWINSWORD) {
			return 70.0f;
		} else {
			return 135.0f;
		}
	}

	public void display(){
		Debug.Log("headparts_id: " + headparts_id + ", bodyparts_id: " + bodyparts_id + ", armparts_id: " + armparts_id + ", legparts_id: " + legparts_id + ", weaponparts_id: " + weaponparts_id);
	}
}
