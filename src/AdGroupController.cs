/*
 * Treats the current user as in an ad group whenever their ad group code is non-empty.
 */
using UnityEngine;

public class AdGroupController : MonoBehaviour
{
    public static bool InAdGroup()
    {
        string adGroupCode = RalrezoManager.GetInstance().user.adGroupCode;
        if (string.IsNullOrEmpty(adGroupCode))
            return false;
        return true;
    }
}
