/*
 * Pooled view for one topic's content panel. Awake fetches its components. Activate takes the
 * topic passed under "Topic", tints the background with its secondary color, lazily loads the tile
 * image and shows the panel. Deactivate hides the panel and clears the tile.
 */
using UnityEngine;
using DG.Tweening;

public class TopicContentController : IPooleableObject
{

	[HideInInspector]
	public TopicContentComponents components;

	public TopicMgr topic;

    void Awake()
    {
        Setup();
    }

    void Setup()
    {
        this.components = this.GetComponent<TopicContentComponents>();
    }

    /// <summary>
    /// Unlike Activate, Init only sets up the tile without loading it, and skips the tile when
    /// TileURL is null.
    /// </summary>
    public void Init(TopicMgr topic)
    {
        this.topic = topic;

        if(components.background != null)
        {
            this.components.background.color = topic.SecondaryColor;
        }

        if (topic.TileURL != null && this.components.lazyTile != null)
        {
            this.components.lazyTile.Setup(topic.TileURL, this.components.backgroundTile);
        }
    }

    public override void Activate(PoolMgr.ParamsObject paramsObj)
    {
        // Cleaning first drops the previous topic's tile state before the new URL is set and
        // loaded.
        if (this.components.lazyTile != null)
        {
            this.components.lazyTile.Clean();
        }

        TopicMgr topic = (TopicMgr)paramsObj.GetParam("Topic");
        this.topic = topic;

        if (components.background != null)
        {
            this.components.background.color = topic.SecondaryColor;
        }

        if(this.components.lazyTile != null)
        {
            this.components.lazyTile.Setup(topic.TileURL, this.components.backgroundTile);
            this.components.lazyTile.Load();
        }        

        this.components.canvasGroup.interactable = true;
        this.components.canvasGroup.alpha = 1f;
    }

    public override void Deactivate()
    {        
        base.Deactivate();

        this.components.canvasGroup.interactable = false;
        this.components.canvasGroup.alpha = 0f;

        if (this.components.lazyTile != null)
        {
            this.components.lazyTile.Clean();
        }
    }
}
