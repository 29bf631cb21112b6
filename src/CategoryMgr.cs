/*
 * Represents one category inside a topic, built from a JSON object. Fill reads the scalar fields,
 * queues both color parses onto the main thread, and builds activities through
 * ActivityInterface.Factory, filtering and sorting them by Order. The batch methods combine the
 * category icon with each activity's batches. Fill must run before GetActivity or any batch
 * method, because _activities stays null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CategoryMgr {

	public TopicMgr _topicManager;

	string _id = null;

	string _iconURL = null;

	Color _bgColor;

	Color _textColor;

	string _name = null;

	string _keyTranslate = null;

	int _order = 0;

	/// <summary>
	/// Null until Fill runs. Afterwards it holds only the activities the factory recognised that
	/// also passed the printable filter, in ascending Order.
	/// </summary>
	List<ActivityInterface> _activities = null;

	public CategoryMgr(TopicMgr t) {
		_topicManager = t;
	}

	public string ID {
		get { return _id; }
	}

	public string IconURL {
		get { return _iconURL; }
	}

	public Color ColorBackground {
		get { return _bgColor; }
	}

	public Color ColorText {
		get { return _textColor; }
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

	public List<ActivityInterface> Activities {
		get { return _activities; }
	}

	public void Fill(JSON js) {
		_id = js.ToString ("id");
		_order = js.ToInt ("order");
		_iconURL = js.ToString ("iconUrl");
		_name = js.ToString ("name");
		_keyTranslate = js.ToString ("keyToTranslate");

		// The colors are assigned only when the queued delegates run, so ColorBackground and
		// ColorText may still hold default values right after Fill returns.
		RalrezoManager.RunOnMainThread (delegate {
			ColorUtility.TryParseHtmlString (js.ToString ("bgColor"), out _bgColor);
		});

		RalrezoManager.RunOnMainThread (delegate {
			ColorUtility.TryParseHtmlString (js.ToString ("textColor"), out _textColor);
		});

		_activities = new List<ActivityInterface> ();
		JSON[] activities = js.ToArray<JSON> ("activities");
		// When the printables feature's hideActivities flag is true, activities whose Type is
		// "printable" in any letter case are dropped.
		bool no_printables = ConfigJSONReader.getFeature("printables").ToBoolean ("hideActivities");
		for (int i = 0; i < activities.Length; i ++) {
			ActivityInterface act = ActivityInterface.Factory (activities [i].ToString ("type"),this);
			// The factory returns null for a type it does not recognise, and that entry is
			// skipped.
			if (act == null) {
				continue;
			}
			// The printable check runs after Fill, so a hidden printable is still built and filled
			// before it is discarded.
			act.Fill (activities [i]);
			if (act.Type.ToLower () == "printable" && no_printables) {
				continue;
			}
			_activities.Add (act);
		}
		// List.Sort is not stable, so activities with equal Order can come out in any relative
		// order.
		_activities.Sort (delegate (ActivityInterface a1, ActivityInterface a2) {
			return a1.Order.CompareTo (a2.Order);
		});


	}

	/// <summary>
	/// Linear search that returns the first activity with a matching ID, or null if none matches.
	/// It throws if called before Fill.
	/// </summary>
	public ActivityInterface GetActivity(string id) {
		for (int i = 0; i < _activities.Count; i++) {
			ActivityInterface c = _activities[i];
			if (c.ID == id) {
				return c;
			}
		}
		return null;
	}

	public ResourcesMgr.BatchObject GetBatchUI() {
		var batch = ResourcesMgr.instance.CreateBatch ();
		batch.AddURL (_iconURL, DownloaderMgr.TypeResource.IMAGE);
		return batch;
	}

	public ResourcesMgr.BatchObject GetBatchAll() {
		var batch = GetBatchUI ();
		for (int i = 0; i < _activities.Count; i++) {
			batch.AddBatch (_activities [i].GetBatchAll());
		}
		return batch;
	}

	public ResourcesMgr.BatchObject GetBatchAllUI() {
		var batch = GetBatchUI ();
		for (int i = 0; i < _activities.Count; i++) {
			batch.AddBatch (_activities [i].GetBatchUI());
		}
		return batch;
	}
		
	/// <summary>
	/// Unlike the other batch methods, this starts from an empty batch, so the category icon is
	/// left out.
	/// </summary>
	public ResourcesMgr.BatchObject GetBatchAllContent() {
		var batch = ResourcesMgr.instance.CreateBatch ();
		for (int i = 0; i < _activities.Count; i++) {
			batch.AddBatch (_activities [i].GetBatch ());
		}
		return batch;
	}

}
