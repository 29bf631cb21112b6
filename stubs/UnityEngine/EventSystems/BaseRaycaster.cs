// Stand-in for Unity's UnityEngine.EventSystems.BaseRaycaster (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>A component that finds the UI objects under a pointer; the EventSystem asks every enabled one.</summary>
	public abstract class BaseRaycaster : UIBehaviour
	{
		static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

		internal static BaseRaycaster[] Active
		{
			get { return s_Raycasters.FindAll(r => r != null && r.IsActive()).ToArray(); }
		}

		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

		public abstract Camera eventCamera { get; }

		public virtual int sortOrderPriority { get { return int.MinValue; } }
		public virtual int renderOrderPriority { get { return int.MinValue; } }

		protected override void OnEnable()
		{
			base.OnEnable();
			if (!s_Raycasters.Contains(this)) s_Raycasters.Add(this);
		}

		protected override void OnDisable()
		{
			s_Raycasters.Remove(this);
			base.OnDisable();
		}

		public override string ToString()
		{
			return "Name: " + (gameObject != null ? gameObject.name : "") + "\neventCamera: " + eventCamera;
		}
	}
}
