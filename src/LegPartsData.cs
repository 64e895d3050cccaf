/*
 * Leg parts record with leg, ankle and foot model ids, tagged with the leg prefix and type.
 */
using System;

[Serializable]
public class LegPartsData : AbstractPartsData
{	
	public string legmodel_id;
	public string anklemodel_id;
	public string footmodel_id;
		
    public LegPartsData()
    {
        prefix = "LegParts";
        partsType = PARTSTYPE_LEG;
    }
}
