// Stand-in for Unity's UnityEngine.SpriteRenderer (engine not available here).
namespace UnityEngine
{
	/// <summary>Holds the sprite, tint and flips of a 2D sprite; its bounds come from the sprite and the transform.</summary>
	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				if (m_Sprite == null || t == null) return base.bounds;
				Bounds local = m_Sprite.bounds;
				Vector3 scale = t.lossyScale;
				Vector3 size = Vector3.Scale(local.size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
				return new Bounds(t.TransformPoint(local.center), size);
			}
		}
	}
}
