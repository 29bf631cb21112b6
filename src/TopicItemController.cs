/*
 * Drives one topic item in a scrolling list. Awake finds the sibling view, components and actions
 * and links them back to this controller. Init downloads the topic icon and fades it in, and
 * SetSelected scales the icon. The scroll visibility callbacks hide or show the item through its
 * canvas group.
 */
using UnityEngine;
using DG.Tweening;

public class TopicItemController : MonoBehaviour, ScrollNotifyVisible.ScrollChild
{	
	[HideInInspector]
	public TopicItemView view;
	[HideInInspector]
	public TopicItemComponents components;
	[HideInInspector]
	public TopicItemActions actions;

	public TopicMgr topic;
    private bool m_destroyed;
    private bool m_selected;

    void Awake()
    {
        Setup();
    }

    void OnDestroy()
    {
        m_destroyed = true;
    }

    #region SETUP
    void Setup()
    {
        this.view = this.GetComponent<TopicItemView>();
        this.components = this.GetComponent<TopicItemComponents>();
        this.actions = this.GetComponent<TopicItemActions>();

        this.view.controller = this;
        this.actions.controller = this;
    }
    #endregion

    #region INIT
    public void Init(TopicMgr topic)
    {       
        this.topic = topic;

        // Kills any icon fade left under this topic ID and makes the icon transparent, so it stays
        // hidden until its texture arrives.
        DG.Tweening.DOTween.Kill(topic.ID, false);

        this.components.icon.color = new Color(1f, 1f, 1f, 0f);
        ResourcesMgr.instance.LoadFromURL(topic.IconURL, DownloaderMgr.TypeResource.IMAGE, delegate (DownloadableObject obj)
        {
            // The download can finish after this object is destroyed. m_destroyed, set in
            // OnDestroy, keeps the callback from touching it then.
            if(obj != null && !m_destroyed)
            {
                Texture2D tex1 = obj.GetTexture2D();

                if (tex1 != null)
                {
                    // The sprite covers the whole texture with a centered pivot at 100 pixels per
                    // unit. The one second fade uses the topic ID as its id, matching the Kill
                    // above.
                    Sprite spr = Sprite.Create(tex1, new Rect(0.0f, 0.0f, tex1.width, tex1.height), new Vector2(0.5f, 0.5f), 100f);
                    components.icon.sprite = spr;

                    DOTween.ToAlpha(() => components.icon.color, x => components.icon.color = x, 1f, 1f).SetId(topic.ID);

                    tex1 = null;
                    obj.Dispose();
                }
            }
        }, false);
    }
    #endregion

    #region ACTIONS
    public void SetSelected(bool selected)
    {
        m_selected = selected;
        // DOKill stops any running scale so quick toggles do not stack. A selected icon scales to
        // 1.1, otherwise back to 1, over half a second.
        components.iconRect.DOKill();
        components.iconRect.DOScale((selected) ? 1.1f : 1f, 0.5f);
    }

    #endregion

    #region ScrollNotifyVisible.ScrollChild
    public void OnInvisible()
    {
        components.canvasGroup.alpha = 0f;
        components.canvasGroup.blocksRaycasts = false;
    }

    public void OnVisible()
    {
        components.canvasGroup.alpha = 1f;
        components.canvasGroup.blocksRaycasts = true;
    }

    public RectTransform GetRectTransform()
    {
        return components.itemRect;
    }
    #endregion
}
