/*
 * Reads the text resource old_asset_bundles, whose first line is a version and whose other lines
 * are activity IDs. When that version equals the given one, it deletes the stored batch of each
 * listed activity that AppController finds.
 */
using UnityEngine;

public class AutomatedAssetBundleDestroy {

	private static string fileName = "old_asset_bundles";
	
	public static void DeleteOldBundles (string version)
	{
		TextAsset rawBundles = Resources.Load<TextAsset> (fileName);

		if (rawBundles != null)
		{
			string text = rawBundles.text;
			string[] lines = text.Split ('\n');

			if (lines.Length > 0)
			{
				string oldVersion = lines [0];

				if (oldVersion != version)
					return;
				
				for (int i = 1; i < lines.Length; i++)
				{
					string id = lines [i];
					
					ActivityInterface activity = AppController.GetInstance().GetActivity(id);

					if (activity != null)
					{
						DebugSystem.Log ("delete the activity => " + id);
						activity.GetBatch().Delete ();
					}
				}
			}
		}
	}
}
