/*
 * ScriptableObject asset holding one Data entry per standalone app build, with its names, SDK
 * keys, platform settings and media paths, plus the entry currently selected in standalone. The
 * Set methods select an entry from the list by name or code, FindStandaloneData looks one up
 * without selecting it, and UpdateStandaloneData refreshes the selection from the list using the
 * selected entry's code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StandaloneData : ScriptableObject 
{
	[Serializable]
	public class Data
	{

		[Serializable]
		public class AdjustData
		{
			/// <summary>
			/// The foldout fields are serialized flags that nothing in this class reads.
			/// </summary>
			public bool foldout = false;
			public string key;

			public string GetKey()
			{
				return key;
			}
		}

		[Serializable]
		public class OneSignalData
		{
			public bool foldout = false;
			public string productionKey;
			public string developmentKey;
			public string googleProjectID;


			public string GetProductionKey()
			{
				return productionKey;
			}

			public string GetDevelopmentKey()
			{
				return developmentKey;
			}

			public string GetGoogleProjectID()
			{
				return googleProjectID;
			}
		}

		[Serializable]
		public class FacebookData
		{
			public bool foldout = false;
			public string label;
			public string key;

			public string GetLabel()
			{
				return label;
			}

			public string GetKey()
			{
				return key;
			}
		}

		[Serializable]
		public class EditorData
		{
			public bool foldout = false;
			public bool lockData = false;
		}

		[Serializable]
		public class AndroidData
		{
			public bool foldout = false;
			public string googleProductionKey;
			public string googleDevelopmentKey;
			public string androidKeystoreAlias;
		}

		[Serializable]
		public class BundleData
		{
			public bool foldout = false;
			public string bundleUrlName;
			public string bundleUrlScheme;
		}
		
		/// <summary>
		/// Default values a newly added entry starts with.
		/// </summary>
		public string appName = "New Standalone";
		public string appCode = "N/A";
		public string packageName = "en.bravetor.";
		public string visibleAppName = "New Standalone";
		public AdjustData adjustData = new AdjustData();
		public OneSignalData oneSignalData = new OneSignalData();
		public FacebookData facebookData = new FacebookData();
		public EditorData editorData = new EditorData();
		public AndroidData androidData = new AndroidData();
		public BundleData bundleData = new BundleData();
		public List<SplashScreenData> splashScreensData = new List<SplashScreenData>();
		public string logoPath;
        public string logoVideo43Path;
        public string logoVideo169Path;
		public Voices.VoicesLang voiceLang;
		public string[] IAPProductsToCheck;
	}

	public void SetStandalone(string appName)
	{
		// The first entry with an exactly equal appName wins; with no match, standalone keeps its
		// previous value.
		for (int i = 0; i < standalones.Count; ++i)
		{
			if (standalones[i].appName == appName)
			{
				standalone = standalones[i];
				break;
			}
		}
	}

	public void SetStandaloneWithCode(string appCode)
	{
		for (int i = 0; i < standalones.Count; ++i)
		{
			// Unlike FindStandaloneData, this comparison ignores case, so appCode "ABC" matches
			// "abc".
			if (standalones[i].appCode.ToLower() == appCode.ToLower())
			{
				standalone = standalones[i];
				break;
			}
		}
	}

	public Data GetStandaloneData()
	{
		return standalone;
	}

	public Data FindStandaloneData(string appCode)
	{
		for (int i = 0; i < standalones.Count; ++i)
		{
			if (standalones[i].appCode == appCode)
			{
				return standalones[i];
			}
		}
		// Null, not an exception, when no entry has that exact appCode.
		return null;
	}

	public void UpdateStandaloneData()
	{   
		// Re-selects from the list by the current code, so standalone again refers to the matching
		// list entry; standalone must be non-null.
		SetStandaloneWithCode(standalone.appCode);
	}

	/// <summary>
	/// Private and without SerializeField, so Unity does not save it in the asset.
	/// </summary>
	private bool foldout = false;

	public List<Data> standalones = new List<Data>();
	public Data standalone;
}
