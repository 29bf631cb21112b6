// Stand-in for Unity's UnityEngine.Events.UnityAction delegates (engine not available here).
namespace UnityEngine.Events
{
	/// <summary>A listener with no argument.</summary>
	public delegate void UnityAction();

	/// <summary>A listener with one argument.</summary>
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A listener with two arguments.</summary>
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
