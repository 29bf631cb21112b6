/*
 * Forwards a UI button press to the assigned controller's GoToMenu.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5
{
	public class GoToSceneMH1 : MonoBehaviour {

	    public MH1Controller controller;


	    public void onButton(){
	    	controller.GoToMenu();
	    }
	}
}
