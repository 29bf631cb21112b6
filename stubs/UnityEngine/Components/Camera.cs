// Stand-in for Unity's UnityEngine.Camera (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds a camera's settings and converts between screen, viewport and world points with
	/// the camera's transform and Screen's size (orthographic: a box of height
	/// 2 x orthographicSize; perspective: fieldOfView). Nothing is drawn on the screen; a camera
	/// with a target texture paints the sprites it sees into it each frame (see RenderToTextures).
	/// <see cref="main"/> is the first enabled camera tagged "MainCamera".
	/// </summary>
	public class Camera : Behaviour
	{
		static readonly List<Camera> s_Enabled = new List<Camera>();

		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 5f;
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] float m_NearClipPlane = 0.3f;
		[SerializeField] float m_FarClipPlane = 1000f;
		[SerializeField] Color m_BackGroundColor = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);
		[SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		[SerializeField] Rect m_NormalizedViewPortRect = new Rect(0f, 0f, 1f, 1f);
		[SerializeField] RenderTexture m_TargetTexture;
		[SerializeField] int m_CullingMask = -1;

		public static Camera main
		{
			get
			{
				foreach (Camera c in s_Enabled.ToArray())
				{
					if (c != null && c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public static Camera current { get { return null; } }

		void OnEnable()
		{
			if (!s_Enabled.Contains(this)) s_Enabled.Add(this);
		}

		void OnDisable()
		{
			s_Enabled.Remove(this);
		}

		void OnDestroy()
		{
			s_Enabled.Remove(this);
		}
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public Color backgroundColor { get { return m_BackGroundColor; } set { m_BackGroundColor = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public Rect rect { get { return m_NormalizedViewPortRect; } set { m_NormalizedViewPortRect = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

		/// <summary>
		/// Run by the engine loop once a frame, before the end of frame: each enabled camera with a target
		/// texture clears it to its background colour (solid colour or skybox clear; depth-only keeps what
		/// is there), then paints each shown sprite on a layer it sees over the sprite's bounds, in the
		/// sprite's colour.
		/// </summary>
		internal static void RenderToTextures()
		{
			foreach (Camera c in s_Enabled.ToArray())
			{
				RenderTexture rt = c != null && c.isActiveAndEnabled ? c.m_TargetTexture : null;
				if (rt == null) continue;
				if (c.m_ClearFlags == CameraClearFlags.SolidColor || c.m_ClearFlags == CameraClearFlags.Skybox)
					rt.Fill(c.m_BackGroundColor);
				foreach (SpriteRenderer sr in FindObjectsOfType<SpriteRenderer>())
				{
					if (!sr.enabled || sr.sprite == null || (c.m_CullingMask & (1 << sr.gameObject.layer)) == 0) continue;
					Bounds b = sr.bounds;
					Vector3 lo = c.WorldToViewportPoint(b.min), hi = c.WorldToViewportPoint(b.max);
					rt.Paint(lo.x * rt.width, lo.y * rt.height, hi.x * rt.width, hi.y * rt.height, sr.color);
				}
			}
		}

		public Rect pixelRect
		{
			get
			{
				float w = TargetWidth, h = TargetHeight;
				return new Rect(m_NormalizedViewPortRect.x * w, m_NormalizedViewPortRect.y * h, m_NormalizedViewPortRect.width * w, m_NormalizedViewPortRect.height * h);
			}
		}

		float TargetWidth
		{
			get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; }
		}

		float TargetHeight
		{
			get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; }
		}

		public float aspect
		{
			get
			{
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
		}

		/// <summary>Half the view's height at a distance in front of the camera.</summary>
		internal float HalfHeight(float distance)
		{
			if (m_Orthographic) return m_OrthographicSize;
			return distance * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		Vector3 CameraPosition { get { return transform != null ? transform.position : Vector3.zero; } }
		Quaternion CameraRotation { get { return transform != null ? transform.rotation : Quaternion.identity; } }

		/// <summary>Viewport (0..1, z = distance in front) to world.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeight(position.z);
			float halfW = halfH * aspect;
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
			return CameraPosition + CameraRotation * local;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		/// <summary>Screen pixels (z = distance in front of the camera) to world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		/// <summary>World to viewport (0..1, z = distance in front of the camera).</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(CameraRotation) * (position - CameraPosition);
			float halfH = HalfHeight(local.z);
			float halfW = halfH * aspect;
			return new Vector3(halfW != 0f ? local.x / halfW * 0.5f + 0.5f : 0.5f, halfH != 0f ? local.y / halfH * 0.5f + 0.5f : 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 forward = CameraRotation * Vector3.forward;
			if (m_Orthographic)
			{
				Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
				return new Ray(origin, forward);
			}
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
			return new Ray(near, near - CameraPosition);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
