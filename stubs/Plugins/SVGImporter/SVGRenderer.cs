// Stand-in for SVG Importer's SVGImporter.SVGRenderer (the SVG Importer plug-in is not available here).
using UnityEngine;

namespace SVGImporter
{
	/// <summary>Shows a vector graphic in the scene; it keeps the graphic and its sorting order (nothing is drawn).</summary>
	public class SVGRenderer : MonoBehaviour
	{
		public SVGAsset vectorGraphics;
		public int sortingOrder;
	}
}
