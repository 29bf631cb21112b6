// The start: builds the educators-mode home scene as its scene file would (scene files are not available here).
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// "EducatorsMode" (AppController.LoadHomeScene when kids mode is off): the camera and the
	/// EducatorsModeController canvas with its components, view and actions: the top bar (title, kids
	/// mode, favourites, disk manager and parents buttons, offline image), the topic bar (a vertical
	/// ScrollSnap the topics are drawn into), the content scroll the topics' categories and activities
	/// are pooled into, and the favourites panel (active at load, so its scroll wakes; the first topic
	/// change hides it). The topic and activity prefabs the scene refers to are the ones under
	/// src/Resources/Interface/Home.
	/// </summary>
	public static class EducatorsModeScene
	{
		public const string Name = "EducatorsMode";

		public const string TopicPrefab = "Interface/Home/Topic/Topic";
		public const string ActivityPrefab = "Interface/Home/Activities/Activity";

		public static void Build()
		{
			BuildHome(Name);
		}

		/// <summary>The educators home under a root named after its scene (HomeExperiment holds the same one).</summary>
		public static void BuildHome(string rootName)
		{
			KidsModeScene.Basics();

			GameObject root = new GameObject(rootName);
			root.SetActive(false);
			EducatorsModeController controller = root.AddComponent<EducatorsModeController>();
			EducatorsModeComponents components = root.AddComponent<EducatorsModeComponents>();
			controller.components = components;
			controller.view = root.AddComponent<EducatorsModeView>();
			EducatorsModeActions actions = root.AddComponent<EducatorsModeActions>();
			controller.actions = actions;
			controller.canvas = root.AddComponent<Canvas>();
			components.homeCanvas = controller.canvas;
			components.topicPrefab = Resources.Load<GameObject>(TopicPrefab);
			components.activityPrefab = Resources.Load<GameObject>(ActivityPrefab);
			components.defaultSelectedBackgroundColor = Color.white;

			GameObject top = Child(root, "Top Bar");
			components.topBarTitle = Label(top, "Title", "");
			Click(Child(top, "Kids Mode Button"), actions.OnClickKidsMode);
			Click(Child(top, "Disk Manager Button"), actions.OnClickDownloaderMgr);
			Click(Child(top, "For Parents Button"), actions.OnClickForParents);
			components.favoritesIconNode = Child(top, "Favorites Button");
			Click(components.favoritesIconNode, actions.OnClickFavorites);
			components.offlineImage = Child(top, "Offline Image");
			components.offlineImage.AddComponent<Image>();

			BuildTopics(root, components);

			components.contentNode = Child(root, "Content");
			components.contentScroll = BuildContent(components.contentNode);

			components.favoritesNode = Child(root, "Favorites");
			components.favoritesParent = components.favoritesNode;
			components.favoritesAnimation = components.favoritesNode.AddComponent<Animation>();
			Click(Child(components.favoritesNode, "Close Button"), actions.OnCloseFavorites);
			components.favoritesEmptyIcon = Child(components.favoritesNode, "Empty Icon");
			components.favoritesScroll = BuildFavorites(components.favoritesNode, components.activityPrefab);

			KidsModeScene.BuildPlaylistControls(controller);
			root.SetActive(true);
		}

		static void BuildTopics(GameObject root, EducatorsModeComponents components)
		{
			GameObject bar = Child(root, "Topics Scroll");
			bar.SetActive(false);
			ScrollRect scrollRect = Scroll(bar, new Vector2(200f, 1000f), new Vector2(200f, 400f));
			components.topicsParent = scrollRect.content;
			ScrollSnap snap = bar.AddComponent<ScrollSnap>();
			snap.direction = ScrollSnap.ScrollDirection.Vertical;
			snap.containerRectTransform = scrollRect.content;
			components.topicScrollSnap = snap;
			components.topicScrollNotifyVisible = bar.AddComponent<ScrollNotifyVisible>();
			components.selectedBackground = Child(bar, "Selected Background").AddComponent<Image>();
			components.selectedMarker = Child(bar, "Selected Marker");
			bar.SetActive(true);
		}

		static ActivitiesScrollLayout BuildContent(GameObject parent)
		{
			GameObject go = Child(parent, "Content Scroll");
			go.AddComponent<RectTransform>().sizeDelta = new Vector2(1200f, 1000f);
			ActivitiesScrollLayout layout = go.AddComponent<ActivitiesScrollLayout>();
			layout.scroll = go.AddComponent<VerticalScrollListener>();
			layout.viewport = Child(go, "Viewport").AddComponent<RectTransform>();
			layout.viewport.sizeDelta = new Vector2(1200f, 1000f);
			layout.content = Child(layout.viewport.gameObject, "Content").AddComponent<RectTransform>();
			layout.topicsContainer = Child(layout.content.gameObject, "Topics").AddComponent<RectTransform>();
			layout.categoriesContainer = Child(layout.content.gameObject, "Categories").AddComponent<RectTransform>();
			layout.activitiesContainer = Child(layout.content.gameObject, "Activities").AddComponent<RectTransform>();
			return layout;
		}

		static FavoritesScrollLayout BuildFavorites(GameObject parent, GameObject activityPrefab)
		{
			GameObject go = Child(parent, "Favorites Scroll");
			go.SetActive(false);
			ScrollRect scrollRect = Scroll(go, new Vector2(1200f, 1000f), new Vector2(1200f, 1000f));
			FavoritesScrollLayout favorites = go.AddComponent<FavoritesScrollLayout>();
			favorites.container = scrollRect.content;
			favorites.activityPrefab = activityPrefab;
			favorites.notifyVisible = go.AddComponent<ScrollNotifyVisible>();
			go.SetActive(true);
			return favorites;
		}

		/// <summary>A ScrollRect on go with a viewport and a content of the given sizes.</summary>
		static ScrollRect Scroll(GameObject go, Vector2 viewportSize, Vector2 contentSize)
		{
			go.AddComponent<RectTransform>().sizeDelta = viewportSize;
			ScrollRect scrollRect = go.AddComponent<ScrollRect>();
			scrollRect.viewport = Child(go, "Viewport").AddComponent<RectTransform>();
			scrollRect.viewport.sizeDelta = viewportSize;
			scrollRect.content = Child(scrollRect.viewport.gameObject, "Content").AddComponent<RectTransform>();
			scrollRect.content.sizeDelta = contentSize;
			return scrollRect;
		}
	}
}
