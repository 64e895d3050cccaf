/*
 * Arm parts record: three model ids, with the arm prefix and parts type set on construction.
 */
using System;

[Serializable]
public class ArmPartsData : AbstractPartsData
{
	public string shouldermodel_id;
	public string armmodel_id;
	public string handmodel_id;

    public ArmPartsData()
    {
        prefix = "ArmParts";
        partsType = PARTSTYPE_ARM;
    }
}
