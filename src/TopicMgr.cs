/*
 * Holds the top level of the topic, category and activity tree. instantiate sorts the raw topic
 * JSON by order, fills one TopicMgr per entry (which fills its categories and their activities),
 * and publishes the list on AppController. It then asks AppController to read all activities,
 * starts first-time downloads and runs each activity's CheckAlwaysDownload. Instance lookups walk
 * categories in sorted order. The batch methods layer the icon and tile URLs over category
 * batches, the same way CategoryMgr layers its icon over activity batches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TopicMgr {

	// COMMON

	const int FIRST_ACTIVITIES_UI_DOWNLOAD = 10;

	string _id = null;

	string _iconURL = null;

	string _tileURL = null;

	Color _primaryColor;

	Color _secondaryColor;

	Color _shadowColor;

	string _name = null;

	string _keyTranslate = null;

	int _order = 0;

	/// <summary>
	/// Null until Fill runs, then sorted by category Order.
	/// </summary>
	List<CategoryMgr> _categories = null;

	#region PUBLIC

	public string ID {
		get { return _id; }
	}

	public string IconURL {
		get { return _iconURL; }
	}

	public string TileURL {
		get { return _tileURL; }
	}

	public Color PrimaryColor {
		get { return _primaryColor; }
	}

	public Color SecondaryColor {
		get { return _secondaryColor; }
	}

	public Color ShadowColor {
		get { return _shadowColor; }
	}

	public string Name {
		get { return _name; }
	}

	public string KeyTranslate {
		get { return _keyTranslate; }
	}

	public int Order {
		get { return _order; }
	}

	public List<CategoryMgr> Categories {
		get { return _categories; }
	}

	public static void instantiate(JSON[] js) {

		List <TopicMgr> topics = new List<TopicMgr> ();

		// Sorts the caller's array in place. Entries without an order field compare as
		// int.MaxValue and go last: orders 3, missing and 1 come out as 1, 3, missing. Array.Sort
		// is unstable, so ties have no fixed order.
		Array.Sort (js, delegate(JSON x, JSON y){
			int x_cmp=x.fields.ContainsKey("order")?x.ToInt("order"):int.MaxValue;
			int y_cmp=y.fields.ContainsKey("order")?y.ToInt("order"):int.MaxValue;
			return x_cmp.CompareTo(y_cmp);
		});

		
		for(int i=0;i<js.Length;i++){
			TopicMgr it = new TopicMgr ();
			it.Fill (js [i]);
			topics.Add (it);
		}

		// DownloadFirstTimeAssets reads activities back through AppController, so the list is
		// stored first.
		AppController.GetInstance ()._topics = topics;

		AppController.GetInstance ()._readAllActivities ();

		DownloadFirstTimeAssets (topics);
		CheckAlwaysDownload (topics);
	}

	public static void DownloadFirstTimeAssets(List<TopicMgr> topics) {
		var actvs = AppController.GetInstance ().GetActivities (true, false, true);
		// Only the first min(10, count) activities get their UI batch downloaded: 25 activities
		// start 10 batches, while 4 activities start all 4.
		for (int i = 0, n = Mathf.Min(FIRST_ACTIVITIES_UI_DOWNLOAD, actvs.Count); i < n; i++) {
			actvs [i].GetBatchUI ().Download (null);
		}

		// Every icon is requested before any tile.
		for(int i=0; i < topics.Count; i++){
			topics [i].DownloadIcon ();
		}
		for (int i = 0; i < topics.Count; i++) {
			topics [i].DownloadTile ();
		}
	}

	public static ResourcesMgr.BatchObject GetTopicsBatchAll() {
		var batch = ResourcesMgr.instance.CreateBatch ();
		var topics = AppController.GetInstance ()._topics;
		for (int i = 0; i < topics.Count; i++) {
			batch.AddBatch (topics [i].GetBatchAll ());
		}
		return batch;
	}

	public static ResourcesMgr.BatchObject GetTopicsBatchAllUI() {
		var batch = ResourcesMgr.instance.CreateBatch ();
		var topics = AppController.GetInstance ()._topics;
		for (int i = 0; i < topics.Count; i++) {
			batch.AddBatch (topics [i].GetBatchAllUI ());
		}
		return batch;
	}

	public static ResourcesMgr.BatchObject GetTopicsBatchAllContent() {
		var batch = ResourcesMgr.instance.CreateBatch ();
		var topics = AppController.GetInstance ()._topics;
		for (int i = 0; i < topics.Count; i++) {
			batch.AddBatch (topics [i].GetBatchAllContent ());
		}
		return batch;
	}

	/// <summary>
	/// Walks every activity of every category of every topic. It throws if any topic was never
	/// filled, since its Categories would be null.
	/// </summary>
	public static void CheckAlwaysDownload(List<TopicMgr> topics) {
		for (int i = 0; i < topics.Count; i++) {
			for (int j = 0; j < topics [i].Categories.Count; j++) {
				for (int k = 0; k < topics [i].Categories [j].Activities.Count; k++) {
					topics [i].Categories [j].Activities [k].CheckAlwaysDownload ();
				}
			}
		}
	}

	#endregion

	#region COMMON

	/// <summary>
	/// Three colors are queued onto the main thread and may still be unset when Fill returns.
	/// Categories are filled eagerly, each with this topic as its owner, and their own colors are
	/// queued the same way.
	/// </summary>
	public void Fill(JSON js) {
		_id = js.ToString ("id");
		_order = js.ToInt ("order");
		_iconURL = js.ToString ("iconUrl");
		_tileURL = js.ToString ("tileUrl");

		_name = js.ToString ("name");
		_keyTranslate = js.ToString ("keyToTranslate");

		RalrezoManager.RunOnMainThread (delegate {
			ColorUtility.TryParseHtmlString (js.ToString ("primaryColor"), out _primaryColor);
		});

		RalrezoManager.RunOnMainThread (delegate {
			ColorUtility.TryParseHtmlString (js.ToString ("secondaryColor"), out _secondaryColor);
		});

		RalrezoManager.RunOnMainThread (delegate {
			ColorUtility.TryParseHtmlString (js.ToString ("shadowColor"), out _shadowColor);
		});

		_categories = new List<CategoryMgr> ();
		JSON[] categories = js.ToArray<JSON> ("categories");
		for (int i = 0; i < categories.Length; i ++) {
			CategoryMgr category = new CategoryMgr (this);
			category.Fill (categories [i]);
			_categories.Add (category);
		}

		// List.Sort is unstable, so categories with equal Order have no guaranteed relative order.
		_categories.Sort (delegate (CategoryMgr c1, CategoryMgr c2) {
			return c1.Order.CompareTo (c2.Order);
		});

	}

	public CategoryMgr GetCategory(string id) {
		for (int i = 0; i < _categories.Count; i++) {
			CategoryMgr c = _categories[i];
			if (c.ID == id) {
				return c;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first match, searching categories in Order and then activities within each
	/// category in Order.
	/// </summary>
	public ActivityInterface GetActivity(string activity_id) {
		for (int i = 0; i < _categories.Count; i++) {
			CategoryMgr a = _categories[i];
			ActivityInterface f = a.GetActivity (activity_id);
			if (f != null) {
				return f;
			}
		}
		return null;
	}

	public List<ActivityInterface> GetAllActivities(){
		List<ActivityInterface> ret = new List<ActivityInterface> ();
		for(int i=0;i<Categories.Count;i++){
			for(int j=0;j<Categories[i].Activities.Count;j++){
				ret.Add(Categories[i].Activities[j]);
			}
		}
		return ret;
	}
	public int GetNumber () {
		// Gives the 1-based position in AppController's list, which instantiate ordered by the
		// JSON order field. It returns 0 when this topic is not in the list, because IndexOf gives
		// -1.
		return (AppController.GetInstance ()._topics.IndexOf (this)) + 1;
	}

	public ResourcesMgr.BatchObject GetBatchUI() {
		var batch = ResourcesMgr.instance.CreateBatch ();
		batch.AddURL (_iconURL, DownloaderMgr.TypeResource.IMAGE);
		batch.AddURL (_tileURL, DownloaderMgr.TypeResource.IMAGE);
		return batch;
	}

	public ResourcesMgr.BatchObject GetBatchAll() {
		var batch = GetBatchUI ();
		for (int i = 0; i < Categories.Count; i++) {
			batch.AddBatch (Categories[i].GetBatchAll());
		}
		return batch;
	}

	public ResourcesMgr.BatchObject GetBatchAllUI() {
		var batch = GetBatchUI ();
		for (int i = 0; i < Categories.Count; i++) {
			batch.AddBatch (Categories[i].GetBatchAllUI());
		}
		return batch;
	}

	/// <summary>
	/// Starts from an empty batch, so the icon and tile URLs are left out and only category content
	/// is collected.
	/// </summary>
	public ResourcesMgr.BatchObject GetBatchAllContent() {
		var batch = ResourcesMgr.instance.CreateBatch ();
		for (int i = 0; i < Categories.Count; i++) {
			batch.AddBatch (Categories [i].GetBatchAllContent ());
		}
		return batch;
	}

	public void DownloadIcon() {
		ResourcesMgr.instance.LoadFromURL (_iconURL, DownloaderMgr.TypeResource.IMAGE, null, true);
	}

	public void DownloadTile() {
		ResourcesMgr.instance.LoadFromURL (_tileURL, DownloaderMgr.TypeResource.IMAGE, null, true);
	}

	#endregion

}
