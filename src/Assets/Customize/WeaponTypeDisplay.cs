/*
 * Shows one of two weapon-type badges for a WeaponData and fills both badge labels with localized
 * text.
 */
using UnityEngine;

public class WeaponTypeDisplay : MonoBehaviour
{
    private const string ATTRIBUTE_SLASH = "slash";
    private const string ATTRIBUTE_BEAT = "beat";
    public GameObject typeBlunt;
    public SpriteText typeBluntTxt;
    public GameObject typeSlash;
    public SpriteText typeSlashTxt;

    public void setWeaponType(WeaponData weaponData)
    {
        // Only an exact "slash" match shows the slash badge; every other attribute value shows the
        // blunt one.
        if(weaponData.attribute == ATTRIBUTE_SLASH)
        {
            typeSlash.SetActiveRecursively(true);
            typeBlunt.SetActiveRecursively(false);
        }
        else
        {
            typeSlash.SetActiveRecursively(false);
            typeBlunt.SetActiveRecursively(true);
        }
        // Both labels are refreshed whichever badge is visible.
        localizeTexts();
    }

    public void localizeTexts()
    {
        typeBluntTxt.Text = GameString.GetString("AttributeBlunt");
        typeSlashTxt.Text = GameString.GetString("AttributeSlash");
    }
}
