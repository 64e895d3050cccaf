/*
 * Head parts record with one model id, tagged with the head prefix and type.
 */
using System;

[Serializable]
public class HeadPartsData : AbstractPartsData {
	public string headmodel_id;

    public HeadPartsData()
    {
        prefix = "HeadParts";
        partsType = PARTSTYPE_HEAD;
    }
}
