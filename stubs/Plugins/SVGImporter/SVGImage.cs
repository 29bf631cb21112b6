// Stand-in for SVG Importer's SVGImporter.SVGImage (the SVG Importer plug-in is not available here).
using UnityEngine.UI;

namespace SVGImporter
{
	/// <summary>A UI graphic that shows a vector graphic; it keeps the graphic and its colour (nothing is drawn).</summary>
	public class SVGImage : MaskableGraphic
	{
		public SVGAsset vectorGraphics;
	}
}
