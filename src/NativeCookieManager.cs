using System.Net;

/// <summary>
/// The cookie store that the app's web views share with the API session. RalrezoAPI hands it the
/// cookies of each response and clears it when the session cookie file is deleted. On a device this
/// store belongs to the platform; here the manager keeps the cookies itself.
/// </summary>
public class NativeCookieManager
{
	private static NativeCookieManager m_instance = null;

	private CookieCollection m_cookies = new CookieCollection();

	public static NativeCookieManager GetInstance()
	{
		if (m_instance == null) m_instance = new NativeCookieManager();
		return m_instance;
	}

	/// <summary>
	/// Adds the given cookies, replacing kept ones of the same name, domain and path, as a browser's
	/// store does. Null adds nothing.
	/// </summary>
	public void UpdateCookies(CookieCollection cookies)
	{
		if (cookies != null) m_cookies.Add(cookies);
	}

	public void ClearCookies()
	{
		m_cookies = new CookieCollection();
	}
}
