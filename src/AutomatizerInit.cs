/*
 * On Awake, constructs an AutomatizerConfigManager without keeping the reference.
 */
using UnityEngine;

public class AutomatizerInit : MonoBehaviour
{
    void Awake()
    {
        new AutomatizerConfigManager();
    }
}
