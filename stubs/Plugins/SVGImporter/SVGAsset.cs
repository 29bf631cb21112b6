// Stand-in for SVG Importer's SVGImporter.SVGAsset (the SVG Importer plug-in is not available here).
using UnityEngine;

namespace SVGImporter
{
	/// <summary>An imported vector graphic. Art is not shipped, so it only carries its name.</summary>
	public class SVGAsset : ScriptableObject
	{
	}
}
