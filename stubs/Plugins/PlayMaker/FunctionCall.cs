// Stand-in for PlayMaker's HutongGames.PlayMaker.FunctionCall (the PlayMaker plug-in is not available here).
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// A method name and the one argument to call it with: ParameterType says which of the parameter
	/// fields is passed ("int", "string", "Enum"); "None" (the default) passes nothing.
	/// </summary>
	[Serializable]
	public class FunctionCall
	{
		public string FunctionName = "";
		public string ParameterType = "None";
		public FsmInt IntParameter = new FsmInt();
		public FsmString StringParameter = new FsmString();
		public FsmEnum EnumParameter = new FsmEnum();
	}
}
