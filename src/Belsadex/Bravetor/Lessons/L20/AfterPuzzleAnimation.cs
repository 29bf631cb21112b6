/*
 * Runs a one-shot toy animation after a puzzle. setColor picks an SVG asset from toyColor by
 * color: Blue 0, Green 1, Red 2, Yellow 3. Any other color leaves the graphic unchanged.
 * startAnimation turns on the Animator. endAnimation raises m_animationEnded before stopping the
 * sound by its path and destroying the object, so subscribers run while it still exists.
 */
namespace Belsadex.Bravetor.Lessons.L20
{
	using UnityEngine;
	
	public class AfterPuzzleAnimation : MonoBehaviour
	{
		public delegate void animationEnded();
		public event animationEnded m_animationEnded;
		public string animationSoundPath;
		public Core.Audio.AudioFormat format;

		public ColorName color;
		public SVGImporter.SVGAsset[] toyColor;

		public void setColor(){
			switch ( color ) {
			case ColorName.Blue:
				this.GetComponent<SVGImporter.SVGRenderer>().vectorGraphics = toyColor[0];
				break;
			case ColorName.Green:
				this.GetComponent<SVGImporter.SVGRenderer>().vectorGraphics = toyColor[1];
				break;
			case ColorName.Red:
				this.GetComponent<SVGImporter.SVGRenderer>().vectorGraphics = toyColor[2];
				break;
			case ColorName.Yellow:
				this.GetComponent<SVGImporter.SVGRenderer>().vectorGraphics = toyColor[3];
				break;
			}
		}
		public void startAnimation(){
			GetComponent<Animator>().enabled = true;	
		}
		public void playSound(){
			Core.Audio.AudioEngine.Sound (animationSoundPath, animationSoundPath, string.Empty).SetFormat( format ).Play();

		}
		public void endAnimation(){
			if(m_animationEnded != null){
				m_animationEnded();
			}
			Core.Audio.AudioEngine.StopSound(animationSoundPath);
			Object.Destroy(this.gameObject);
		}
	}
}
