/*
 * Sets the topic icon back to opaque white.
 */
using UnityEngine;

public class TopicItemView : MonoBehaviour
{
	[HideInInspector]
	public TopicItemController controller;

	public void RefreshUI()
	{
        controller.components.icon.color = new Color(1f, 1f, 1f, 1f);
	}
}
