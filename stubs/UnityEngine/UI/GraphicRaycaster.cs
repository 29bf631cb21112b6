// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster (engine not available here).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Finds the raycast-target Graphics of its Canvas under a screen point: active, enabled,
	/// the point inside their rect, and no CanvasGroup above blocking raycasts.
	/// </summary>
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		[SerializeField] bool m_IgnoreReversedGraphics = true;

		Canvas Canvas { get { return GetComponent<Canvas>(); } }

		public override Camera eventCamera
		{
			get
			{
				Canvas c = Canvas;
				if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay) return null;
				if (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null) return null;
				return c.worldCamera != null ? c.worldCamera : Camera.main;
			}
		}

		public override int sortOrderPriority
		{
			get
			{
				Canvas c = Canvas;
				return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority;
			}
		}

		public override int renderOrderPriority
		{
			get
			{
				Canvas c = Canvas;
				return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? 0 : base.renderOrderPriority;
			}
		}

		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Canvas canvas = Canvas;
			if (canvas == null || !canvas.isActiveAndEnabled) return;
			canvas.DriveRootRect();
			Camera cam = eventCamera;
			Vector2 pos = eventData.position;
			Graphic[] graphics = canvas.GetComponentsInChildren<Graphic>();
			List<RaycastResult> found = new List<RaycastResult>();
			for (int i = 0; i < graphics.Length; i++)
			{
				Graphic g = graphics[i];
				if (!g.raycastTarget || !g.isActiveAndEnabled) continue;
				CanvasRenderer cr = g.GetComponent<CanvasRenderer>();
				if (cr != null && cr.cull) continue;
				RectTransform rt = g.rectTransform;
				if (rt == null || !RectTransformUtility.RectangleContainsScreenPoint(rt, pos, cam)) continue;
				if (!g.Raycast(pos, cam)) continue;
				Vector3 forward = cam != null ? cam.transform.rotation * Vector3.forward : Vector3.forward;
				if (m_IgnoreReversedGraphics && Vector3.Dot(forward, rt.rotation * Vector3.forward) <= 0f) continue;
				float distance = 0f;
				if (cam != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
					distance = Vector3.Dot(rt.position - cam.transform.position, forward);
				found.Add(new RaycastResult
				{
					gameObject = g.gameObject,
					module = this,
					distance = distance,
					screenPosition = pos,
					index = resultAppendList.Count + found.Count,
					depth = i,
					sortingLayer = 0,
					sortingOrder = canvas.sortingOrder,
					worldPosition = rt.position,
					worldNormal = rt.rotation * Vector3.back
				});
			}
			found.Sort((a, b) => b.depth.CompareTo(a.depth));
			resultAppendList.AddRange(found);
		}
	}
}
