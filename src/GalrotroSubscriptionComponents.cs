/*
 * Holds the UI text references the subscription controller fills in. Each array is indexed by
 * product option, so all four need an entry per main product.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalrotroSubscriptionComponents : MonoBehaviour 
{
	public GalrotroSubscriptionController _controller;

	[SerializeField] public Text[] prices;
	[SerializeField] public Text[] time_totals;
	[SerializeField] public Text[] trials;
	[SerializeField] public Text[] buttonTexts;
}
