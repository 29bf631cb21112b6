// Stand-in for PlayMaker's HutongGames.PlayMaker.VariableType (the PlayMaker plug-in is not available here).
namespace HutongGames.PlayMaker
{
	/// <summary>The kind of value an FSM variable or FsmVar holds.</summary>
	public enum VariableType
	{
		Unknown,
		Float,
		Int,
		Bool,
		String
	}
}
