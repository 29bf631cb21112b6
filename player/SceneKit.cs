// The start: small helpers the scene builders share to lay out objects as a scene file would (scene files are not available here).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Bravetor.Player
{
	public static class SceneKit
	{
		/// <summary>A new object under parent.</summary>
		public static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		/// <summary>A Button on go whose onClick runs action, as a scene file's persistent listener would.</summary>
		public static Button Click(GameObject go, UnityAction action)
		{
			Button button = go.AddComponent<Button>();
			button.onClick.AddListener(action);
			return button;
		}

		/// <summary>A child object holding a Text with the given text.</summary>
		public static Text Label(GameObject parent, string name, string text)
		{
			Text label = Child(parent, name).AddComponent<Text>();
			label.text = text;
			return label;
		}

		/// <summary>A spring joint that holds go's body at a point of the world (a rope, a hung shower).</summary>
		public static void Hold(GameObject go, Vector2 at)
		{
			SpringJoint2D joint = go.AddComponent<SpringJoint2D>();
			joint.connectedAnchor = at;
			joint.autoConfigureDistance = false;
			joint.distance = 0f;
			joint.frequency = 2f;
			joint.dampingRatio = 0.7f;
		}

		/// <summary>A picture under parent: a sprite renderer showing the art at path.</summary>
		public static SpriteRenderer Picture(GameObject parent, string name, string path)
		{
			SpriteRenderer picture = Child(parent, name).AddComponent<SpriteRenderer>();
			picture.sprite = Resources.Load<Sprite>(path);
			return picture;
		}
	}
}
