// Stand-in for Unity's UnityEngine.WWW (engine not available here).
// Fetches in the background through .NET: http(s) with HttpClient, file:// (or a plain path) from disk.
// A coroutine can `yield return` it; the engine loop paces frames on the wall clock while it runs.
// texture / audioClip / assetBundle are made from the bytes: a Texture2D sized from a PNG header,
// a silent AudioClip (as long as a WAV header says, else one second), an AssetBundle (see AssetBundle.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_http = new HttpClient();

		readonly string m_url;
		volatile bool m_done;
		string m_error;
		byte[] m_bytes;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();
		string m_localPath;
		AssetBundle m_bundle;
		bool m_bundleMade;

		public WWW(string url)
		{
			m_url = url;
			EngineLoop.BackgroundWorkStarted();
			Task.Run(() => Fetch());
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public string url
		{
			get { return m_url; }
		}

		void Fetch()
		{
			try
			{
				Uri uri;
				bool isHttp = Uri.TryCreate(m_url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https");
				if (isHttp)
					FetchHttp(uri);
				else
					FetchFile();
			}
			catch (Exception e)
			{
				m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally
			{
				m_done = true;
				EngineLoop.BackgroundWorkFinished();
			}
		}

		void FetchHttp(Uri uri)
		{
			using (HttpResponseMessage resp = s_http.GetAsync(uri).GetAwaiter().GetResult())
			{
				Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers)
					headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers)
					headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				headers["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
				m_headers = headers;
				m_bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if ((int)resp.StatusCode >= 400)
					m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
		}

		void FetchFile()
		{
			string path = m_url;
			if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				path = Uri.UnescapeDataString(path.Substring("file://".Length));
			m_localPath = path;
			if (Directory.Exists(path))
			{
				m_bytes = new byte[0];
				return;
			}
			if (!File.Exists(path))
			{
				m_error = "Couldn't open file " + path;
				return;
			}
			m_bytes = File.ReadAllBytes(path);
		}

		public override bool keepWaiting
		{
			get { return !m_done; }
		}

		public bool isDone
		{
			get { return m_done; }
		}

		public float progress
		{
			get { return m_done ? 1f : 0f; }
		}

		public string error
		{
			get { return m_done ? m_error : null; }
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return m_headers; }
		}

		void RequireDone()
		{
			if (!m_done)
				throw new UnityException("WWW is not ready downloading yet");
		}

		public byte[] bytes
		{
			get
			{
				RequireDone();
				return m_bytes ?? new byte[0];
			}
		}

		public string text
		{
			get
			{
				byte[] b = bytes;
				int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(b, start, b.Length - start);
			}
		}

		string FileName
		{
			get
			{
				string p = m_url;
				int q = p.IndexOf('?');
				if (q >= 0)
					p = p.Substring(0, q);
				return Path.GetFileNameWithoutExtension(p.TrimEnd('/'));
			}
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				LoadImageIntoTexture(t);
				t.name = FileName;
				return t;
			}
		}

		// Sizes the texture from the image header; the picture itself is not decoded (nothing is drawn).
		public void LoadImageIntoTexture(Texture2D tex)
		{
			RequireDone();
			if (tex != null)
				tex.LoadImageHeader(m_bytes);
		}

		public AudioClip audioClip
		{
			get
			{
				RequireDone();
				return new AudioClip(FileName, WavLength(m_bytes));
			}
		}

		// Duration from a RIFF/WAVE header; one second for anything else.
		internal static float WavLength(byte[] b)
		{
			if (b == null || b.Length < 44 || b[0] != 'R' || b[1] != 'I' || b[2] != 'F' || b[3] != 'F' || b[8] != 'W')
				return 1f;
			int byteRate = BitConverter.ToInt32(b, 28);
			int pos = 12;
			while (pos + 8 <= b.Length)
			{
				int size = BitConverter.ToInt32(b, pos + 4);
				if (b[pos] == 'd' && b[pos + 1] == 'a' && b[pos + 2] == 't' && b[pos + 3] == 'a')
					return byteRate > 0 ? (float)size / byteRate : 1f;
				pos += 8 + Math.Max(0, size);
			}
			return 1f;
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!m_done || m_error != null)
					return null;
				if (!m_bundleMade)
				{
					m_bundleMade = true;
					m_bundle = m_localPath != null ? AssetBundle.LoadFromFile(m_localPath) : AssetBundle.FromBytes(FileName, m_bytes);
				}
				return m_bundle;
			}
		}

		public void Dispose()
		{
			m_bytes = null;
		}
	}
}
