// Stand-in for Unity's UnityEngine.GUIUtility (engine not available here).
namespace UnityEngine
{
	/// <summary>GUI helpers; here only the system clipboard, kept in memory for the run.</summary>
	public class GUIUtility
	{
		static string s_CopyBuffer = "";

		public static string systemCopyBuffer
		{
			get { return s_CopyBuffer; }
			set { s_CopyBuffer = value ?? ""; }
		}
	}
}
