/*
 * Forwards an ads enable/disable flag to Native; Start and Update are empty.
 */
using UnityEngine;
public class EnableDisableAds : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void callNativeEnableDisableAds(bool enableDisable)
    {
        Native.enableDisableAdsTemporary(enableDisable);
    }
}
