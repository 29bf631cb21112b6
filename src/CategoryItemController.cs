/*
 * Pooled category tile. Activate reads the category passed under "Category", shows its localized
 * title and makes the tile visible and interactive. Deactivate hides it through the canvas group
 * without deactivating it.
 */
using UnityEngine;

public class CategoryItemController : IPooleableObject
{
    public CategoryItemComponents components;
    public CategoryMgr category;

    public override void Activate(PoolMgr.ParamsObject paramsObj)
    {
        this.category = (CategoryMgr)paramsObj.GetParam("Category");
        Color secondaryColor = this.category._topicManager.ShadowColor;

        this.components.title.text = Localization.GetText(this.category.KeyTranslate);

        this.components.canvasGroup.alpha = 1f;
        this.components.canvasGroup.interactable = true;
    }

    public override void Deactivate()
    {
        base.Deactivate();

        this.components.canvasGroup.alpha = 0f;
        this.components.canvasGroup.interactable = false;
    }
}
