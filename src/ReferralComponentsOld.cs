/*
 * On Start, shows the WhatsApp button only when m_manager reports that WhatsApp is installed.
 */
using UnityEngine;

public class ReferralComponentsOld : MonoBehaviour
{
    public ReferralControllerOld m_manager;

    public GameObject _facebookButton;
    public GameObject _whatsappButton;
    public GameObject _otherButton;
    public GameObject _doneButton;

    private void Start()
    {
        _whatsappButton.SetActive(m_manager.IsWhatsappEnabled());
    }
}
