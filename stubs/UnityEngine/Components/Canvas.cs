// Stand-in for Unity's UnityEngine.Canvas (engine not available here).
namespace UnityEngine
{
	/// <summary>Root of a UI tree: keeps its render mode, camera, sorting and scale factor.</summary>
	public sealed class Canvas : Behaviour
	{
		[SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		[SerializeField] Camera m_Camera;
		[SerializeField] float m_PlaneDistance = 100f;
		[SerializeField] int m_SortingOrder;
		[SerializeField] float m_ScaleFactor = 1f;
		[SerializeField] float m_ReferencePixelsPerUnit = 100f;

		public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
		public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }

		/// <summary>Scale of the canvas relative to the screen (set by a CanvasScaler or by hand).</summary>
		public float scaleFactor
		{
			get { return m_ScaleFactor; }
			set { m_ScaleFactor = value > 0f ? value : 0.0001f; }
		}

		/// <summary>True when no canvas above this one in the hierarchy.</summary>
		public bool isRootCanvas
		{
			get
			{
				Transform p = transform != null ? transform.parent : null;
				return p == null || p.GetComponentInParent<Canvas>() == null;
			}
		}

		/// <summary>
		/// A root canvas in a screen-space mode covers the screen, as Unity keeps it: its rect is
		/// the screen size divided by the scale factor and it sits at the screen centre (overlay,
		/// where world units are pixels) or in front of its camera at planeDistance.
		/// </summary>
		internal void DriveRootRect()
		{
			RectTransform rt = transform as RectTransform;
			if (rt == null || !isRootCanvas || m_RenderMode == RenderMode.WorldSpace) return;
			float w = Screen.width, h = Screen.height;
			if (h <= 0f || w <= 0f) return;
			if (m_RenderMode == RenderMode.ScreenSpaceCamera && m_Camera != null)
			{
				Transform cam = m_Camera.transform;
				float unitsPerPixel = 2f * m_Camera.HalfHeight(m_PlaneDistance) / h;
				rt.pivot = new Vector2(0.5f, 0.5f);
				rt.sizeDelta = new Vector2(w / m_ScaleFactor, h / m_ScaleFactor);
				rt.position = cam.position + cam.rotation * new Vector3(0f, 0f, m_PlaneDistance);
				rt.rotation = cam.rotation;
				float s = unitsPerPixel * m_ScaleFactor;
				rt.localScale = new Vector3(s, s, s);
				return;
			}
			rt.pivot = new Vector2(0.5f, 0.5f);
			rt.sizeDelta = new Vector2(w / m_ScaleFactor, h / m_ScaleFactor);
			rt.position = new Vector3(w * 0.5f, h * 0.5f, 0f);
			rt.rotation = Quaternion.identity;
			rt.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
		}

		void OnEnable()
		{
			DriveRootRect();
		}

		void Update()
		{
			DriveRootRect();
		}
	}
}
