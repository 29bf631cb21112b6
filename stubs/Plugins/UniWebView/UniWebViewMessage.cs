// Stand-in for UniWebView 2's UniWebViewMessage (plug-in not available here): a message a page sends
// by opening a "uniwebview://path?key=value&..." URL.
using System;
using System.Collections.Generic;

public struct UniWebViewMessage
{
	private readonly string _rawMessage;
	private readonly string _path;
	private readonly Dictionary<string, string> _args;

	public UniWebViewMessage(string rawMessage)
	{
		_rawMessage = rawMessage ?? string.Empty;
		_args = new Dictionary<string, string>();

		string rest = _rawMessage;
		int schemeEnd = rest.IndexOf("://", StringComparison.Ordinal);
		if (schemeEnd >= 0)
		{
			rest = rest.Substring(schemeEnd + 3);
		}

		string query = string.Empty;
		int queryStart = rest.IndexOf('?');
		if (queryStart >= 0)
		{
			query = rest.Substring(queryStart + 1);
			rest = rest.Substring(0, queryStart);
		}
		_path = Uri.UnescapeDataString(rest.TrimEnd('/'));

		foreach (string pair in query.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int equals = pair.IndexOf('=');
			string key = equals >= 0 ? pair.Substring(0, equals) : pair;
			string value = equals >= 0 ? pair.Substring(equals + 1) : string.Empty;
			_args[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
		}
	}

	/// <summary>The part between "://" and "?" (e.g. "close" for "uniwebview://close").</summary>
	public string path
	{
		get { return _path; }
	}
}
