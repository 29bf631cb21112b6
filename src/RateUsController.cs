/*
 * Runs a rate-us popup with a first question and two follow-up steps. Create instantiates the
 * prefab once, registers it with UIMgr and the back action, and keeps the source and parental
 * control flag in statics. GoToStep, driven by RateUsActions, switches the visible panel and sends
 * analytics. SelectYes, SelectLater and SelectNo act on the current step and end with Destroy,
 * which undoes each registration that Create made. OnCreate and OnDestroy let outside code react
 * when the popup opens and closes.
 */
using UnityEngine;

public class RateUsController : MonoBehaviour
{
	public delegate void OnCreateDelegate();
	public static event OnCreateDelegate OnCreate;
	public delegate void OnDestroyDelegate();
	public static event OnDestroyDelegate OnDestroy;

	public enum Step
	{
		Main,
		Good,
		Bad
	}

	public RateUsActions actions;
	public RateUsComponents components;
	/// <summary>
	/// Starts at Main, the first enum value; the Select methods have no case for Main, so they do
	/// nothing in that step.
	/// </summary>
	[HideInInspector]
	public Step actualStep;
	/// <summary>
	/// Static, so every step handler uses the values from the latest Create.
	/// </summary>
	private static string _source;
	private static bool _withParentalControl;

	private void Awake()
	{
		SetComponents();
	}

	public static void Create(string source, bool withParentalControl)
	{
		// Does nothing while a controller is already registered, so at most one popup exists.
		if (UIMgr.GetInstance().GetController<RateUsController>() != null)
		{
			return;
		}
		_source = source;
		_withParentalControl = withParentalControl;
		Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsEnter(_source);
		GameObject prefab = ResourcesMgr.instance.LoadFromResources<GameObject>("UI/UI - Rate Us");
		GameObject go = Instantiate(prefab) as GameObject;
		RateUsController controller = go.GetComponent<RateUsController>();
		UIMgr.GetInstance().AddController<RateUsController>(controller);
		AppController.AddBack(Destroy);
		UIMgr.GetInstance().CurrentPopup = UIPopupName.RateUs;
		if (OnCreate != null)
		{
			OnCreate();
		}
	}

	public static void Destroy()
	{
		AppController.RemoveBack(Destroy);
		// The one-argument Destroy call resolves to Object.Destroy, not to this method.
		Destroy(UIMgr.GetInstance().GetController<RateUsController>().gameObject);
		UIMgr.GetInstance().RemoveController<RateUsController>();
		UIMgr.GetInstance().ClosePopup();
		if (OnDestroy != null)
		{
			OnDestroy();
		}
	}

	public void GoToStep(Step step)
	{
		switch (step)
		{
			case Step.Main:
				this.actualStep = Step.Main;
				components.main.SetActive(true);
				components.good.SetActive(false);
				components.bad.SetActive(false);
				break;
			case Step.Good:
				Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsResult("good", _source);
				this.actualStep = Step.Good;
				components.main.SetActive(false);
				components.good.SetActive(true);
				components.bad.SetActive(false);
				Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsThanksEnter(_source);
				break;
			case Step.Bad:
				Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsResult("bad", _source);
				this.actualStep = Step.Bad;
				components.main.SetActive(false);
				components.good.SetActive(false);
				components.bad.SetActive(true);
				Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsFeedbackEnter(_source);
				break;
		}
	}


	public void SelectYes()
	{
		switch (actualStep)
		{
			case Step.Good:
				Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsThanksResult("yes", _source);
				string url = string.Empty;
				// The store link comes from the androidURL entry of the rateUs feature config.
				url = ConfigJSONReader.getFeature("rateUs").ToString("androidURL");
				// With parental control, the store link opens and the popup closes only if the
				// quiz is passed; a failed quiz leaves the popup open.
				if (_withParentalControl)
				{
					ParentalControl.Create((success, parameters) =>
					{
						Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsThanksParentalControl(_source, success);
						if (success)
						{
							Application.OpenURL(url);
							PlayerPrefs.SetString("showRateUs", "False");
							Destroy();
						}
					}, "rateus");
				}
				else
				{
					Application.OpenURL(url);
					PlayerPrefs.SetString("showRateUs", "False");
					Destroy();
				}
				break;
			case Step.Bad:
				Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsFeedbackResult("no", _source);
				// Uses the same gate as the Good step, but opens a feedback mail link instead of
				// the store URL.
				if (_withParentalControl)
				{
					ParentalControl.Create((success, parameters) =>
					{
						Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsFeedbackParentalControl("rateus", success);
						if (success)
						{
							Application.OpenURL("mailto:feedback@support.example");
							PlayerPrefs.SetString("showRateUs", "False");
							Destroy();
						}
					});
				}
				else
				{
					Application.OpenURL("mailto:feedback@support.example");
					PlayerPrefs.SetString("showRateUs", "False");
					Destroy();
				}
				break;
		}
	}

	/// <summary>
	/// Closes without touching showRateUs, unlike Yes and No, which both set it to False.
	/// </summary>
	public void SelectLater()
	{
		switch (actualStep)
		{
			case Step.Good:
				Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsThanksResult("later", _source);
				Destroy();
				break;
			case Step.Bad:
				Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsFeedbackResult("later", _source);
				Destroy();
				break;
		}
	}

	public void SelectNo()
	{
		switch (actualStep)
		{
			case Step.Good:
				Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsThanksResult("no", _source);
				PlayerPrefs.SetString("showRateUs", "False");
				Destroy();
				break;
			case Step.Bad:
				Belsadex.Bravetor.Analytics.Events.RateUs.SendRateUsFeedbackResult("no", _source);
				PlayerPrefs.SetString("showRateUs", "False");
				Destroy();
				break;
		}
	}

	private void SetComponents()
	{
		actions.controller = this;
	}
}
