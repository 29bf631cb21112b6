/*
 * Holds scene references to the panel, collider and buttons that ZendeskWebViewController toggles.
 */
using UnityEngine;

public class ZendeskWebViewComponents : MonoBehaviour
{
    public GameObject ButtonPanel = null;
    public GameObject UICollider = null;
    public GameObject BackButton = null;
    public GameObject CloseButton = null;
}
