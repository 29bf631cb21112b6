// Stand-in for the multi-tag asset's HasTag extension (the asset is not available here).
using UnityEngine;

/// <summary>Tag checks on GameObjects.</summary>
public static class GameObjectTagExtensions
{
	/// <summary>True when the object carries the tag.</summary>
	public static bool HasTag(this GameObject gameObject, string tag)
	{
		return gameObject != null && gameObject.CompareTag(tag);
	}
}
