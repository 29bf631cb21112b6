// Stand-in for Unity's UnityEngine.AudioClip (engine not available here): a silent clip.
// Placeholders from Resources / bundles last one second.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float m_length = 1f;

		internal AudioClip(string name, float length)
		{
			this.name = name;
			m_length = length;
		}

		public float length
		{
			get { return m_length; }
		}
	}
}
