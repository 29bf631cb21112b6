/*
 * Re-raises Unity's OnRectTransformDimensionsChange callback as a C# event carrying this object's
 * RectTransform, so other components can rebuild when its size changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class OnRectDimensionsChange : MonoBehaviour
{
    public event System.Action<RectTransform> onChange;

    private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void OnRectTransformDimensionsChange()
    {
        // With no subscribers the event is null and nothing is raised.
        if (onChange != null)
        {
            onChange(rectTransform);
        }
    }
}
