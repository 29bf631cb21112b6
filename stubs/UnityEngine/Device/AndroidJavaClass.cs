// Stand-in for Unity's UnityEngine.AndroidJavaClass (engine not available here).
namespace UnityEngine
{
	/// <summary>A Java class on Android; like AndroidJavaObject, its calls answer default values.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className, true)
		{
		}
	}
}
