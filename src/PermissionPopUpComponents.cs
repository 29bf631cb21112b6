/*
 * In Awake, points the actions and controller scripts back to this object so each can reach the
 * other through it.
 */
using UnityEngine;

public class PermissionPopUpComponents : MonoBehaviour
{
	[Header("Scripts")]
	public PermissionPopUpActions actions;
	public PermissionPopUpController controller;

	void Awake()
	{
		actions.components = this;
		controller.components = this;
	}
}
