using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads an image from a URL into an Image only when asked, and lets LazyloadingMgr unload it
/// again when it has been off screen and memory runs short. memoryUsed is the size of the loaded
/// texture in bytes (4 per pixel).
/// </summary>
public class LazyloadingComponent : MonoBehaviour
{
	[HideInInspector]
	public float memoryUsed;

	private string m_url;
	private Image m_image;
	private Sprite m_sprite;
	private bool m_loading;

	/// <summary>
	/// Counts the loads, so the answer of a load that was cleaned or replaced meanwhile is dropped.
	/// </summary>
	private int m_loadId;

	/// <summary>
	/// A different URL drops the image loaded for the old one.
	/// </summary>
	public void Setup(string url, Image image)
	{
		if (m_url != url)
		{
			Unload();
		}

		m_url = url;
		m_image = image;
		RefreshUI();
	}

	/// <summary>
	/// Starts the download (or the read from disk) unless the image is loaded or loading.
	/// </summary>
	public void Load()
	{
		LazyloadingMgr.instance.SetActive(this);

		if (m_sprite != null || m_loading || string.IsNullOrEmpty(m_url))
		{
			RefreshUI();
			return;
		}

		m_loading = true;
		int loadId = ++m_loadId;
		ResourcesMgr.instance.LoadFromURL(m_url, DownloaderMgr.TypeResource.IMAGE, delegate(DownloadableObject obj)
		{
			if (loadId != m_loadId || this == null)
			{
				return;
			}

			m_loading = false;
			if (obj != null)
			{
				Texture2D texture = obj.GetTexture2D();
				if (texture != null)
				{
					m_sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
					memoryUsed = texture.width * texture.height * 4;
				}
				obj.Dispose();
			}
			RefreshUI();
		}, false);
	}

	/// <summary>
	/// Drops the image at once, through the manager so it stops counting it.
	/// </summary>
	public void Clean()
	{
		LazyloadingMgr.instance.Clean(this);
	}

	/// <summary>
	/// Back on screen: loads the image if it was unloaded meanwhile.
	/// </summary>
	public void Enable()
	{
		Load();
	}

	/// <summary>
	/// Off screen: the image stays loaded until the manager needs the memory.
	/// </summary>
	public void Disable()
	{
		LazyloadingMgr.instance.SetInactive(this);
	}

	public void RefreshUI()
	{
		if (m_image != null)
		{
			m_image.sprite = m_sprite;
			m_image.enabled = m_sprite != null;
		}
	}

	/// <summary>
	/// Called by LazyloadingMgr; a load still running is forgotten.
	/// </summary>
	public void Unload()
	{
		m_loadId++;
		m_loading = false;
		m_sprite = null;
		memoryUsed = 0;
		RefreshUI();
	}
}
