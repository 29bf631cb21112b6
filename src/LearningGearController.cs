/*
 * Opens and closes the learning gear screen as a single instance registered with UIMgr. Create
 * loads the prefab only when no controller is registered, registers it and raises OnCreate. Awake
 * wires the actions and view back to this controller, and Start registers Destroy as the back
 * handler. Destroy reports the exit, unregisters the back handler, plays a button sound, destroys
 * the registered instance's object, unregisters it and raises OnDestroy.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;
using Analytics = Belsadex.Bravetor.Analytics;

public class LearningGearController : MonoBehaviour {
	
	public delegate void OnCreateDelegate();
	public static event OnCreateDelegate OnCreate;
	
	public delegate void OnDestroyDelegate();
	public static event OnDestroyDelegate OnDestroy;
	
	[Header("Scripts")]
	public LearningGearActions			actions;
	public LearningGearComponents		components;
	public LearningGearView				view;

	void Awake() {
		SetVariables();
	}
	
	// Use this for initialization
	void Start ()
	{
		Setup();
	}
	
	public static void Create()
	{
		LearningGearController instance = UIMgr.GetInstance().GetController<LearningGearController>();
		
		// Ya existe el objeto no se vuelve a crear
		if( instance != null ) return;
		
		GameObject asset = Resources.Load<GameObject>( "Interface/Learning Gear/UI - Learning Gear" );		
		GameObject obj = Object.Instantiate( asset );
		
		LearningGearController controller =  obj.GetComponent<LearningGearController>();
		UIMgr.GetInstance().AddController<LearningGearController>( controller );

		if (OnCreate != null) {
			OnCreate();
		}
	}
	
	public static void Destroy()
	{
		Analytics.Events.LearningGears.SendLearningGearsExit(string.Empty,"parents");
		
		AppController.RemoveBack( Destroy );
		
		AudioEngine.Sound( "LearningGears/Button", "Button", string.Empty ).SetFormat( AudioFormat.aif ).Play();
		
		// Requires a registered controller, since the static method finds the instance through
		// UIMgr rather than through this.
		Destroy( UIMgr.GetInstance().GetController<LearningGearController>().gameObject );
		UIMgr.GetInstance().RemoveController<LearningGearController>();

		if (OnDestroy != null) {
			OnDestroy();
		}
	}
	
	/****************************
	 *********PRIVATE SECTION*********
	 ****************************/
	
	private void SetVariables()
	{
		// Components
		actions.controller			= this;
		actions.view				= view;
		view.controller 			= this;
	}
	
	private void Setup()
	{
		AppController.AddBack(Destroy);
	}
	
	//Controller End
}
