/*
 * Holds inspector references for the For Parents screen: its main canvas, one object per sub
 * screen, the version label and a ReportsManager, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForParentsComponents : MonoBehaviour {
    [Header("Objects")]
    public Canvas canvasMain;
    public GameObject profile;
    public GameObject progress;
    public GameObject offline;
    public GameObject learningGears;
    public GameObject studyPlan;
    public GameObject ourMethod;
    public GameObject help;
    public GameObject rateUs;
    public GameObject premium;
    public GameObject invite;
    public GameObject galrotroManagement;
    public GameObject printables;
    public Text versionLabel;

    [Header("Other Scripts")]
    public ReportsManager reportsManager;
}
