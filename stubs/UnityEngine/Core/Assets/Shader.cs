// Stand-in for Unity's UnityEngine.Shader (engine not available here): a named shader, nothing compiled.
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		Shader(string name)
		{
			this.name = name;
		}

		public static Shader Find(string name)
		{
			return new Shader(name);
		}
	}
}
