/*
 * Declares only fields: a static instance slot, a root object and a lesson image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumLessonController : MonoBehaviour
{
	public static PremiumLessonController instance;

	public GameObject go;
	public Image lessonImage;

	private string sourceForEvent;
}
