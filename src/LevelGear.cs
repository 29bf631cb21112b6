/*
 * Maps level numbers to a colour and an SVG gear image in the LessonGear resources folder. The
 * six-entry table is built once from hex strings, and levels are 1-based, so level n uses entry n
 * − 1.
 */
using UnityEngine;

public class LevelGear 
{	
	private static string imageFolder = "LessonGear/";
	
	private static ColorLevel[]	levels = new ColorLevel[] { 
			new ColorLevel( "#fd7ffc", "Level1" ), 
			new ColorLevel( "#8f71fb", "Level2" ),
			new ColorLevel( "#1dabfc", "Level3" ),
			new ColorLevel( "#23de28", "Level4" ),
			new ColorLevel( "#fdb92c", "Level5" ),
			new ColorLevel( "#fc4a46", "Level6" )
		};
	
	public static Color GetColor( int level )
	{
		// Levels under 1 use the first entry, but nothing caps the top, so level 7 indexes past
		// the six entries and throws IndexOutOfRangeException.
		int index = Mathf.Max( 0, level - 1);
		return levels[index].color;
	}
	
	public static SVGImporter.SVGAsset GetImage( int level )
	{		
		int index = level - 1;
		
		// Clamped to 0 through 5, so level 0 loads Level1 and level 9 loads Level6.
		index = Mathf.Max( index, 0);
		index = Mathf.Min( index, levels.Length - 1);
		
		return ResourcesMgr.instance.LoadFromResources<SVGImporter.SVGAsset>( levels[index].imagePath );
	}
	
	private struct ColorLevel
	{
		public	string		htmlColor;
		public	string		imageName;
		public	Color		color;
		public	string		imagePath;
		
		public ColorLevel( string color, string image )
		{
			this.htmlColor = color;
			this.imageName = image;
			ColorUtility.TryParseHtmlString( color, out this.color );
			// Resources-relative path such as LessonGear/Level3, loaded through ResourcesMgr in
			// GetImage.
			this.imagePath = LevelGear.imageFolder + image;
		}
	}
}
