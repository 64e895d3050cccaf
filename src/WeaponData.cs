/*
 * Weapon parts record with type, attribute and model id; type is compared against the WEAPON_TYPE
 * constants, as in PlayerData.getDisplayRotation.
 */
using System;

[Serializable]
public class WeaponData : AbstractPartsData {
	
	public string type;
	public string attribute;
	public string weaponmodel_id;

	public const string WEAPON_TYPE_SWORD 		= "sword";
	public const string WEAPON_TYPE_BIGSWORD 	= "bigsword";
	public const string WEAPON_TYPE_HAMMER		= "hammer";
	public const string WEAPON_TYPE_CLUB 		= "club";
	public const string WEAPON_TYPE_TWINSWORD 	= "twinsword";
	public const string WEAPON_TYPE_GLOVE 		= "glove";
	
	public WeaponData() {
		prefix = "WeaponData";
		partsType = PARTSTYPE_WEAPON;
	}
}
