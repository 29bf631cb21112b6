/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

public class DiskItemView : MonoBehaviour {}
