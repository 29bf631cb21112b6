// The start: builds the additive scene "DiskManagement" as its scene file would (scene files are not available here).
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The disk manager (DiskMgrController.Open loads it additively): the scroll of downloaded activities
	/// in three categories (games, videos, playlists), the row prefab the controller copies, the
	/// "nothing downloaded" note, Delete all, Back, and the confirm dialog with its three cases.
	/// </summary>
	public static class DiskManagementScene
	{
		public const string Name = "DiskManagement";

		public static void Build()
		{
			GameObject root = new GameObject("DiskManagement");
			root.SetActive(false);
			root.AddComponent<Canvas>();
			DiskMgrController controller = root.AddComponent<DiskMgrController>();
			DiskMgrActions actions = root.AddComponent<DiskMgrActions>();
			DiskMgrComponents components = root.AddComponent<DiskMgrComponents>();
			controller.actions = actions;
			controller.components = components;

			Click(Child(root, "Back"), actions.GO_BACK);
			components.deleteAllButton = Child(root, "Delete All");
			Click(components.deleteAllButton, actions.DELETE_ALL_CONTENT);
			components.noItems = Label(root, "No Items", "Nothing downloaded").gameObject;

			GameObject scroll = Child(root, "Scroll");
			ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
			GameObject viewport = Child(scroll, "Viewport");
			scrollRect.viewport = viewport.AddComponent<RectTransform>();
			scrollRect.viewport.sizeDelta = new Vector2(1920f, 1080f);
			components.scrollNotifyVisible = scroll.AddComponent<ScrollNotifyVisible>();
			DiskMgrComponents.ItemCategories categories;
			categories.games = Category(viewport, "Games");
			categories.videos = Category(viewport, "Videos");
			categories.playlists = Category(viewport, "Playlists");
			components.itemCategories = categories;

			components.itemPrefab = Resources.Load<GameObject>("Interface/DiskManagement/Disk Item");

			GameObject dialog = Child(root, "Dialog");
			components.dialog.go = dialog;
			components.dialog.canvasGroup = dialog.AddComponent<CanvasGroup>();
			components.dialog.caseDeleteItem = Child(dialog, "Delete Item");
			components.dialog.iconForDelete = Child(components.dialog.caseDeleteItem, "Icon").AddComponent<Image>();
			components.dialog.caseCancelItem = Child(dialog, "Cancel Item");
			components.dialog.iconForCancel = Child(components.dialog.caseCancelItem, "Icon").AddComponent<Image>();
			components.dialog.caseDeleteAll = Child(dialog, "Delete All");
			Click(Child(dialog, "Yes"), delegate { actions.CLOSE_DIALOG(true); });
			Click(Child(dialog, "No"), delegate { actions.CLOSE_DIALOG(false); });
			root.SetActive(true);
		}

		static DiskMgrComponents.ItemCategories.ItemCategory Category(GameObject parent, string name)
		{
			DiskMgrComponents.ItemCategories.ItemCategory category;
			category.container = Child(parent, name);
			category.list = Child(category.container, "List").transform;
			category.items = new System.Collections.Generic.List<DiskItemController>();
			return category;
		}
	}
}
