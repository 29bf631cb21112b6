// Stand-in for PlayMaker's built-in "Send Message" action (the PlayMaker plug-in is not available here).
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Sends the function call's message, with its argument if it has one, to the target object's
	/// scripts (Unity's GameObject.SendMessage) when the state is entered, then finishes.
	/// </summary>
	[ActionCategory(ActionCategory.ScriptControl)]
	public class SendMessage : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public FunctionCall functionCall;

		public override void Reset()
		{
			gameObject = null;
			functionCall = new FunctionCall();
		}

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go != null)
			{
				switch (functionCall.ParameterType)
				{
					case "int":
						go.SendMessage(functionCall.FunctionName, functionCall.IntParameter.Value);
						break;
					case "string":
						go.SendMessage(functionCall.FunctionName, functionCall.StringParameter.Value);
						break;
					case "Enum":
						go.SendMessage(functionCall.FunctionName, functionCall.EnumParameter.Value);
						break;
					default:
						go.SendMessage(functionCall.FunctionName);
						break;
				}
			}
			Finish();
		}
	}
}
