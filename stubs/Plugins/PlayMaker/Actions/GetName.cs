// Stand-in for PlayMaker's built-in "Get Name" action (the PlayMaker plug-in is not available here).
namespace HutongGames.PlayMaker.Actions
{
	/// <summary>When the state is entered, stores the name of the variable's object in storeName; then finishes.</summary>
	[ActionCategory(ActionCategory.GameObject)]
	public class GetName : FsmStateAction
	{
		public FsmGameObject gameObject;
		[UIHint(UIHint.Variable)]
		public FsmString storeName;

		public override void OnEnter()
		{
			storeName.Value = gameObject.Value != null ? gameObject.Value.name : "";
			Finish();
		}
	}
}
