/*
 * Button handlers that forward the Yes and No choices to the popup controller, reached through the
 * components object that assigns itself in Awake.
 */
using UnityEngine;

public class PermissionPopUpActions : MonoBehaviour
{
	[HideInInspector]
	public PermissionPopUpComponents components;

	public void Action_Select_Yes()
	{
		components.controller.SelectYes();
	}

	public void Action_Select_No()
	{
		components.controller.SelectNo();
	}
}
