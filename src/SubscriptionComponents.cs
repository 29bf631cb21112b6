/*
 * Central holder of inspector references for the subscription screen: scripts, screens, texts,
 * buttons, the PlayMaker FSM and the baseline and experiment button groups. In Awake it hands
 * itself to actions and controller, so both can reach every other part through it; those two
 * references must be assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;


public class SubscriptionComponents : MonoBehaviour
{

    [Header("Scripts")]
    public SubscriptionActions actions;
    public SubscriptionInterfaceMgr controller;
    public SubscriptionOfferController offerController;
    public SubscriptionLocalization localization;
    public SubscriptionShare share;

    [Header("Screens")]
    public GameObject MainScr;
    public GameObject GalrotroScreen;
    public GameObject PaymentErrorScr;
    public GameObject DontWantPayScr;
    public GameObject differentPayment;
    public GameObject offerPaywall;
    public GameObject WelcomeScr;
    public GameObject ShareContactsScr;
    public GameObject thanksScreen;

    [Header("Texts")]

    public Text feature1;
    public Text feature2;
    public Text feature3;
    public Text feature4;
    public Text title;
    public Text price;
    public Text premiumButton;
    public Text freeButton;
    public Text hint;
    public Text termsLink;
    public Text privacyLink;
    public Text termsText;
    public Text restore;


    [Header("Share Buttons")]
    public Text laterText;

    [Header("FSM")]
    public PlayMakerFSM fsm;

    [Header("Buttons")]
    public GameObject button_galrotro;
    public GameObject Free_month;
    public GameObject Main_back;

    [Header("Images")]
    public Sprite qualityContent;

    [Header("Experiments")]
    public GameObject baselineButtons;
    public GameObject experimentButtons;


    /// <summary>
    /// Awake runs before any Start, so actions and controller have components by the time their own
    /// Start methods run.
    /// </summary>
    void Awake()
    {
        actions.components = this;
        controller.components = this;
    }
}
