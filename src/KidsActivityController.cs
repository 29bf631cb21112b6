/*
 * Pooled view for one activity in the kids carousel. Activate fills it from pool parameters,
 * starts loading the icon, applies the selection scale without animation and shows a particle
 * effect for new activities. Deactivate hides it through its canvas group and clears the icon.
 * Running the item passes the activity to the shared KidsModeController.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Belsadex.Bravetor.Analytics;

public class KidsActivityController : IPooleableObject {

    private const float SCALE_SELECTED = 1.1f;
    private const float SCALE_DURATION = 0.5f;

    [HideInInspector]
    public KidsActivityActions actions;

    public Image background;
    public Image icon;
    public CanvasGroup canvasGroup;
    public LazyloadingComponent lazyIcon;
    public Image selectedImage;
    public RectTransform wrapper;
    public ParticleSystem giftParticles;

    public ActivityInterface activity;

    private bool m_selected;

    private KidsModeController m_kidsModeController;

    /// <summary>
    /// Links the sibling actions component back to this controller so its click handler can call
    /// Run.
    /// </summary>
    private void Awake(){
        actions = GetComponent<KidsActivityActions>();
        actions.controller = this;
    }

    /// <summary>
    /// Expects the pool parameters to hold an ActivityInterface under "Activity" and a bool under
    /// "Selected"; the casts throw if either is missing or of another type.
    /// </summary>
    public override void Activate(PoolMgr.ParamsObject paramsObj){
        lazyIcon.Clean();

        ActivityInterface activity = (ActivityInterface)paramsObj.GetParam("Activity");
        this.activity = activity;
        lazyIcon.Setup(activity.IconURL, icon);
        lazyIcon.Load();

        canvasGroup.interactable = true;
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;

        // Resets the stored selection before applying the new one, since a reused pooled object
        // may still hold the previous item's state.
        m_selected = false;
        bool selected = (bool)paramsObj.GetParam("Selected");
        this.SetSelected(selected, false);

        background.color = activity.ColorBackground;

        activity.UpdateDownloadStatus();

        lazyIcon.RefreshUI();

        this.RefreshUI();
    }

    /// <summary>
    /// The object is hidden through the canvas group (alpha 0, no input, no raycasts) rather than
    /// disabled.
    /// </summary>
    public override void Deactivate(){
        base.Deactivate();

        canvasGroup.interactable = false;
        canvasGroup.alpha = 0f;
        canvasGroup.blocksRaycasts = false;

        lazyIcon.Clean();

        giftParticles.Stop();
    }

    /// <summary>
    /// The KidsModeController is looked up on first use and cached for later runs.
    /// </summary>
    public void Run(bool userAction = false){
        if (m_kidsModeController == null)
            m_kidsModeController = UIMgr.GetInstance().GetController<KidsModeController>();

        m_kidsModeController.SelectActivity(activity, userAction);
    }

    /// <summary>
    /// The selected image is always updated, but a scale tween starts only when the selection
    /// actually changes; any running scale tween is killed first. Example: selecting an unselected
    /// item scales the wrapper to 1.1 over 0.5 s. The non-animated path sets the scale directly.
    /// </summary>
    public void SetSelected(bool selected, bool animated = true)
    {
        this.selectedImage.gameObject.SetActive(selected);

        bool changed = !(m_selected == selected);

        if (animated) {
            if (changed) {
                this.wrapper.DOKill(false);
                if (selected) {
                    this.wrapper.DOScale(SCALE_SELECTED, SCALE_DURATION);
                } else {
                    this.wrapper.DOScale(1f, SCALE_DURATION);
                }
            }
        } else {
            if (selected) {
                this.wrapper.localScale = Vector3.one * SCALE_SELECTED;
            } else {
                this.wrapper.localScale = Vector3.one;
            }
        }
        m_selected = selected;
    }

    public void RefreshUI(){
        if(this.activity.IsNew())
        {
            this.giftParticles.gameObject.SetActive(true);
            // Fast-forwards the effect by 4 seconds so it appears already running instead of
            // starting empty.
            this.giftParticles.Simulate(4f);
            this.giftParticles.Play();
        }
        else
        {
            this.giftParticles.gameObject.SetActive(false);
            this.giftParticles.Stop();
            this.giftParticles.Clear();
        }
    }
}
