/*
 * Holds the three step panels that RateUsController.GoToStep switches between.
 */
using UnityEngine;

public class RateUsComponents : MonoBehaviour
{
	[Header("Objects")]
	public GameObject main;
	public GameObject good;
	public GameObject bad;
}
