/*
 * Forwards the close and back button events to m_controller, which must be assigned.
 */
using UnityEngine;

public class ZendeskWebViewActions : MonoBehaviour
{
    public ZendeskWebViewController m_controller = null;

    public void OnCloseWebView()
    {
        m_controller.GraphicClosePressed();
    }

    public void OnBackPressed()
    {
        m_controller.GraphicBackPressed();
    }
}
