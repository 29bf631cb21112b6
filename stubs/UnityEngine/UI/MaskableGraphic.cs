// Stand-in for Unity's UnityEngine.UI.MaskableGraphic (engine not available here).
namespace UnityEngine.UI
{
	/// <summary>A Graphic that masks can clip.</summary>
	public abstract class MaskableGraphic : Graphic
	{
	}
}
