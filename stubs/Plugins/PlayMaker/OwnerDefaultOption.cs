// Stand-in for PlayMaker's HutongGames.PlayMaker.OwnerDefaultOption (the PlayMaker plug-in is not available here).
namespace HutongGames.PlayMaker
{
	/// <summary>Whether an FsmOwnerDefault means the FSM's own object or a given one.</summary>
	public enum OwnerDefaultOption
	{
		UseOwner,
		SpecifyGameObject
	}
}
