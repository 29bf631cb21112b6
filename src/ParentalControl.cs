/*
 * Presents a picture quiz that gates an action. Create instantiates the prefab and stores a
 * callback and its parameters. Start gives every button a random, distinct option image and writes
 * the target's name into the description. The player must press the button that holds the target;
 * any other button, or the back action, closes with failure. Close always passes the outcome to
 * the callback and destroys the whole prefab. A static flag stops a second quiz from opening while
 * one is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ParentalControl : MonoBehaviour {

	/// <summary>
	/// When set, Create skips the quiz and reports success at once.
	/// </summary>
	public static bool TestMode = false;
	[Header("Components")]
	public Selectable dummySelectable;
    public Transform root;
    public Image top;
	public Text title;
	public Text description;
	public Button[] buttonOptions;
	public OptionImage[] optionImages;
	public string key_description = "parentalControl.imageOption.description";
	/// <summary>
	/// Placeholder in the localized description that SetTitle replaces with the target option's
	/// name.
	/// </summary>
	public string key_objective = "%{fruit}";

	private Button correctButton;
	
	private Callback m_callback;
	private object[] callbackParameters;
	
	/// <summary>
	/// Set by Create and CreateWithText and cleared by Close; while it is true, Create returns
	/// null.
	/// </summary>
	private static bool isVisible;

    public delegate void Callback(bool success, object[] parameters = null);

	private void Awake () {
		// Points the parent canvas at the main camera and enables it, so this component must sit
		// directly under a Canvas.
		this.transform.parent.GetComponent<Canvas> ().worldCamera = Camera.main;
		this.transform.parent.GetComponent<Canvas> ().enabled = true;
	}

    void Start () {
        SetDesign();
        string correct = GenerateFruitCollection ();
		SetTitle (correct);
		
		AppController.AddBack(ForceClose);
    }

    /// <summary>
    /// The top color comes from the parentalControl feature config, and the Thai locale switches
    /// both texts to the normal font.
    /// </summary>
    void SetDesign (){
        Color color = Color.blue;
        ColorUtility.TryParseHtmlString(ConfigJSONReader.getFeature("parentalControl").ToString ("topColor"), out color);
        top.color = color;

		if(Localization.appLocale == "th") {
			title.font = Localization.normalFont;
			description.font = Localization.normalFont;
		}
    }
	
	/// <summary>
	/// Picks the target name and places it on a random button index, count. It then fills the other
	/// indices in order with names not yet used, skipping count. Example with three buttons and
	/// count 1: index 1 gets the target, then index 0, then index 2. optionImages must hold at
	/// least as many distinct names as there are buttons, or the loop never finishes.
	/// </summary>
	string GenerateFruitCollection () {
		string correct = optionImages[Random.Range (0, optionImages.Length)].name;
		int count = Random.Range(0, buttonOptions.Length);
		setButton (count, correct);
		int i = count == 0 ? 1 : 0;
		
		List<string> listOptions = new List<string> {correct};
		while (i < buttonOptions.Length) {
			string randomImage = optionImages[Random.Range (0, optionImages.Length)].name;
			if(!listOptions.Contains(randomImage)) {
				listOptions.Add(randomImage);
				setButton (i, randomImage);
				i++;
				if (i == count) {
					i++;
				}
			}
		}
		correctButton = buttonOptions [count];
		return correct;
	}
	
	/// <summary>
	/// Puts the normal sprite on the button's Image and the pressed sprite in its SpriteState, then
	/// selects dummySelectable.
	/// </summary>
	void setButton(int index, string option) {
		buttonOptions[index].GetComponent<Image> ().sprite = getSprite (option, false);
		SpriteState st = buttonOptions[index].spriteState;
		st.pressedSprite =  getSprite (option, true);
		buttonOptions[index].spriteState = st;
		dummySelectable.Select ();
	}
	
	void SetTitle (string correct) {
		string toReplace = Localization.GetText (key_description);
		// Example: the target Apple uses the key parentalControl.imageOption.option.apple.
		string replacer = Localization.GetText ("parentalControl.imageOption.option."+correct.ToLower ());
		toReplace = toReplace.Replace (key_objective, replacer);
		description.text = toReplace;
	}
	
	Sprite getSprite (string image, bool selected) {
		for (int i=0; i<optionImages.Length; i++) {
			if (optionImages[i].name == image) {
				return selected ? optionImages[i].image_selected : optionImages[i].image_normal;
			}
		}
		
		// A name that matches no option falls back to the first option's sprites.
		return selected ? optionImages[0].image_selected : optionImages[0].image_normal;
	}
	
	public void OnClick (Button touchedButton) {
		if (touchedButton == correctButton) {
			Close (true);
		} else {
			Close (false);
		}
	}
	
	/// <summary>
	/// The order is: release the visibility flag, close the popup, remove the back handler, report
	/// the result with the stored parameters, then destroy root.
	/// </summary>
	public void Close (bool success) {
		isVisible = false;
		UIMgr.GetInstance ().ClosePopup ();
		AppController.RemoveBack (ForceClose);
		if (success) {
			if (m_callback != null) {
				m_callback.Invoke(true, callbackParameters);
			}
		} else {
			if (m_callback != null) {
				m_callback.Invoke(false, callbackParameters);
			}
		}
		GameObject.Destroy (root.gameObject);
	}
	
	private void ForceClose()
	{
		Close (false);
	}
	
	/// <summary>
	/// Returns null in two cases. In test mode it first calls the callback with true. When a quiz
	/// is already visible it returns without calling the callback.
	/// </summary>
	public static ParentalControl Create (Callback callback, params object[] parameters) {
		
		if (TestMode) {
			callback.Invoke(true, parameters);
			return null;
		}

		if (isVisible) { return null; }	

		GameObject go = ResourcesMgr.instance.LoadFromResources<GameObject> ("UI/UI - Parental Control");
		go = GameObject.Instantiate (go) as GameObject;

		ParentalControl controller = go.GetComponentInChildren<ParentalControl> ();

		controller.m_callback = callback;
		controller.callbackParameters = parameters;
		
		isVisible = true;
		
		UIMgr.GetInstance ().CurrentPopup = UIPopupName.ParentalControl;

		return controller;
	}
	
	/// <summary>
	/// Works like Create, then overrides the title and description localization keys when they are
	/// non-empty; when Create returns null, so does this method.
	/// </summary>
	public static ParentalControl CreateWithText (Callback callback, string titleKey = "", string descriptionKey = "", params object[] parameters) {
		ParentalControl controller = ParentalControl.Create (callback, parameters);
		if (controller == null) {
			return null;
		}

		if (!string.IsNullOrEmpty (titleKey)) {
			controller.title.GetComponent<UILocalization> ().key = titleKey;
		}
		if (!string.IsNullOrEmpty (descriptionKey)) {
			controller.description.GetComponent<UILocalization> ().key = descriptionKey;
		}
		
		isVisible = true;
		
		UIMgr.GetInstance ().CurrentPopup = UIPopupName.ParentalControl;
		
		return controller;
	}
	
	/// <summary>
	/// One choice in the quiz. getSprite matches its name, and the name is lowercased into the
	/// option label key.
	/// </summary>
	[System.Serializable]
	public class OptionImage {
		public string name;
		public Sprite image_normal;
		public Sprite image_selected;
	}
}
