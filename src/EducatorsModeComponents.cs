/*
 * Holds the Inspector-set references for educators mode: prefabs, the home canvas, the top bar
 * title, the topic and favorites scroll parts, offline and favorites nodes, and a default
 * background colour. It has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class EducatorsModeComponents : MonoBehaviour {
	[Header("Prefabs")]
	public GameObject topicPrefab;
	
	public GameObject activityPrefab;
	
	[Header("Canvases")]
	public Canvas homeCanvas;

	[Header("Content")]
	public Transform topicsParent;
	
	[Header("Top Bar")]
	public Text topBarTitle;
	
	[Header("Topics Scroll")]
	public ScrollSnap topicScrollSnap;
	
	public Image selectedBackground;
	
	public GameObject selectedMarker;
	
	public ScrollNotifyVisible topicScrollNotifyVisible;
	
	public ActivitiesScrollLayout contentScroll;
	
	public FavoritesScrollLayout favoritesScroll;
	
	[Header("Offline")]
	public GameObject offlineImage;

	[Header("Favorites")]
	public GameObject favoritesIconNode;
	
	public GameObject favoritesParent;

	public Animation favoritesAnimation;

	public GameObject favoritesEmptyIcon;

	/// <summary>
	/// A second header labelled Content, so the Inspector shows two sections with that label.
	/// </summary>
	[Header("Content")]
	public GameObject favoritesNode;
	
	public GameObject contentNode;
	
	[Header("Background")]
	public Color defaultSelectedBackgroundColor;

}
