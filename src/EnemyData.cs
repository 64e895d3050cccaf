/*
 * Serializable enemy record holding stats and parts ids. setEquipments resolves the four parts ids
 * into data objects through the parts list singletons and stores the given weapon, without
 * changing the enemy's own hp, atk, def or barrier. getName returns the English name when
 * Property.LanguageIndex is 1 and the Japanese name otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyData
{			
	public string id = null;
	public string name = null;
    public string nameEn = null;
	public string headparts_id = null;
	public string bodyparts_id = null;
	public string armparts_id = null;
	public string legparts_id = null;
	public string weapon_encounter = null;
	public int hp = 0;
	public int atk = 0;
	public int def = 0;
    public int barrier = 0;
	public string world_id = null;
	public string aiId = null;
	
	public HeadPartsData head = null;
	public BodyPartsData body = null;
	public ArmPartsData arm = null;
	public LegPartsData leg = null;
	
	public WeaponData weapon = null;
	
	public EnemyData() {

	}
	
	/// <summary>
	/// Call after the parts ids are filled; the weapon is passed in as an object rather than looked
	/// up from an id.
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
	}

    public string getName()
    {
        if (Property.LanguageIndex == 1)
        {
            return nameEn;
        }
        else
        {
            return name;	//日本語
        }
    }

	public void display(){
		Debug.Log("headparts_id: " + headparts_id + ", bodyparts_id: " + bodyparts_id + ", armparts_id: " + armparts_id + ", legparts_id: " + legparts_id);
	}

}
