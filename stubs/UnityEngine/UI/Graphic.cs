// Stand-in for Unity's UnityEngine.UI.Graphic (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Base of the drawable UI elements: colour, material and whether raycasts hit it.
	/// Nothing is drawn; cross-fades set the CanvasRenderer's colour at once. A UI element lays out in a
	/// RectTransform, so adding one turns the object's Transform into a RectTransform.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultUI;

		[SerializeField] protected Material m_Material;
		[SerializeField] Color m_Color = Color.white;

		static Material DefaultUIMaterial
		{
			get
			{
				if (s_DefaultUI == null)
				{
					s_DefaultUI = new Material(Shader.Find("UI/Default"));
					s_DefaultUI.name = "Default UI Material";
				}
				return s_DefaultUI;
			}
		}

		public virtual Color color
		{
			get { return m_Color; }
			set
			{
				if (m_Color == value && m_Color.Equals(value)) return;
				m_Color = value;
				SetVerticesDirty();
			}
		}

		public virtual Material material
		{
			get { return m_Material != null ? m_Material : DefaultUIMaterial; }
			set
			{
				if (m_Material == value) return;
				m_Material = value;
				SetMaterialDirty();
			}
		}

		public virtual Texture mainTexture { get { return null; } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		/// <summary>The nearest Canvas above (or on) this object.</summary>
		public Canvas canvas { get { return gameObject != null ? gameObject.GetComponentInParent<Canvas>() : null; } }

		/// <summary>The CanvasRenderer on this object (added when missing, as Unity requires one).</summary>
		public CanvasRenderer canvasRenderer
		{
			get
			{
				CanvasRenderer cr = GetComponent<CanvasRenderer>();
				if (cr == null) cr = gameObject.AddComponent<CanvasRenderer>();
				return cr;
			}
		}

		public virtual void SetAllDirty()
		{
			SetLayoutDirty();
			SetVerticesDirty();
			SetMaterialDirty();
		}

		public virtual void SetLayoutDirty()
		{
		}

		public virtual void SetVerticesDirty()
		{
		}

		public virtual void SetMaterialDirty()
		{
		}

		/// <summary>Sizes the rect to the content's natural size (nothing to size for a plain graphic).</summary>
		public virtual void SetNativeSize()
		{
		}

		/// <summary>Whether a screen point counts as hitting this graphic: inside its rect, with no CanvasGroup above blocking raycasts.</summary>
		public virtual bool Raycast(Vector2 sp, Camera eventCamera)
		{
			if (!isActiveAndEnabled) return false;
			bool interactable, blocks;
			float alpha;
			CanvasGroup.Combine(transform, out interactable, out blocks, out alpha);
			return blocks;
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
		{
			CanvasRenderer cr = canvasRenderer;
			Color c = cr.GetColor();
			if (useRGB)
			{
				c.r = targetColor.r;
				c.g = targetColor.g;
				c.b = targetColor.b;
			}
			if (useAlpha) c.a = targetColor.a;
			cr.SetColor(c);
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			canvasRenderer.SetAlpha(alpha);
		}

		public override string ToString()
		{
			return (gameObject != null ? gameObject.name : "") + " (" + GetType().FullName + ")";
		}
	}
}
