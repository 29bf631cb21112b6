// Stand-in for PlayMaker's built-in "Game Object Compare" action (the PlayMaker plug-in is not available here).
namespace HutongGames.PlayMaker.Actions
{
	/// <summary>When the state is entered, sends equalEvent if both variables hold the same object, else notEqualEvent; then finishes.</summary>
	[ActionCategory(ActionCategory.Logic)]
	public class GameObjectCompare : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		public FsmGameObject gameObjectVariable;
		public FsmGameObject compareTo;
		public FsmEvent equalEvent;
		public FsmEvent notEqualEvent;

		public override void OnEnter()
		{
			Finish();
			Fsm.Event(gameObjectVariable.Value == compareTo.Value ? equalEvent : notEqualEvent);
		}
	}
}
