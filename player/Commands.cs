// The start: the device's touch screen, keyboard and display as typed commands (no device here).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Bravetor.Player
{
	/// <summary>
	/// Typed commands, one a line, done in order between frames (Step runs before each frame):
	///   tap NAME            a touch on the object (name or path)
	///   drag NAME TO [S]    press on NAME, move over a few frames (or S seconds) to TO (an object, or "x y" screen point), rest there a moment, release
	///   type NAME TEXT      set the InputField's text and end the edit
	///   key KEY             press and release a KeyCode (Escape is the Android back button)
	///   tilt X Y            hold the device tilted: Input.acceleration becomes (X, Y, 0), in g, until the next tilt
	///   wait SECONDS        let the game run
	///   screen              print the active scene and the objects a user sees
	///   quit                end the player
	/// A command that names an object waits until an active object of that name or path exists and is fully
	/// shown (no canvas above it off, no CanvasGroup fading or blocking raycasts, not shrunk to nothing); it gives up after 30 s of game time, or at
	/// once when the name stands for more than one shown object.
	/// </summary>
	public sealed class Commands
	{
		const int DragFrames = 6;
		// How long the finger rests at the end of a drag before it lifts, so a dragged body can follow it.
		const float DragRestSeconds = 1.5f;
		// How long a command waits for the object it names to show before it gives up.
		const float GiveUpSeconds = 30f;

		readonly ConcurrentQueue<string> pending = new ConcurrentQueue<string>();
		readonly TextWriter output;
		IEnumerator<bool> current;

		public Commands(TextWriter output)
		{
			this.output = output;
		}

		/// <summary>Set once "quit" is done.</summary>
		public bool QuitTyped { get; private set; }

		/// <summary>No command running or waiting.</summary>
		public bool Idle
		{
			get { return current == null && pending.IsEmpty; }
		}

		public void Enqueue(string line)
		{
			pending.Enqueue(line);
		}

		/// <summary>Advances the running command by one frame's worth, starting the next ones as they end.</summary>
		public void Step()
		{
			while (!QuitTyped)
			{
				if (current == null)
				{
					string line;
					if (!pending.TryDequeue(out line))
						return;
					current = Parse(line.Trim());
					if (current == null)
						continue;
				}
				bool more;
				try
				{
					more = current.MoveNext();
				}
				catch (Exception e)
				{
					output.WriteLine("  failed: " + e.Message);
					more = false;
				}
				if (more)
					return;
				current = null;
			}
		}

		IEnumerator<bool> Parse(string line)
		{
			if (line.Length == 0 || line.StartsWith("#"))
				return null;
			string[] words = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string rest = words.Length > 1 ? words[1].Trim() : "";
			output.WriteLine("> " + line);
			switch (words[0].ToLowerInvariant())
			{
				case "tap": return Tap(rest);
				case "drag": return Drag(rest);
				case "type": return Type(rest);
				case "key": return Key(rest);
				case "tilt": return Tilt(rest);
				case "wait": return Wait(rest);
				case "screen": Print(); return null;
				case "quit": QuitTyped = true; return null;
			}
			output.WriteLine("  unknown command; use tap, drag, type, key, tilt, wait, screen or quit");
			return null;
		}

		/// <summary>
		/// Waits until an active object of that name or path exists and no canvas above it is off and no
		/// CanvasGroup above it blocks raycasts or is not fully shown (as while a screen fades in); holder[0]
		/// gets it. It stays null when none shows within GiveUpSeconds of game time, or when the name stands
		/// for more than one shown object (their paths are listed).
		/// </summary>
		IEnumerator<bool> Await(string name, GameObject[] holder)
		{
			bool said = false;
			float start = Time.unscaledTime;
			List<Transform> shown;
			while ((shown = Shown(name)).Count == 0)
			{
				if (Time.unscaledTime - start > GiveUpSeconds)
				{
					output.WriteLine("  no \"" + name + "\" shown in " + GiveUpSeconds + " s; skipped");
					yield break;
				}
				if (!said && Time.unscaledTime - start > 5f)
				{
					output.WriteLine("  waiting for \"" + name + "\"...");
					said = true;
				}
				yield return true;
			}
			if (shown.Count > 1)
			{
				output.WriteLine("  \"" + name + "\" stands for " + string.Join(", ", shown.Select(t => Path(t))) + "; skipped (name one by its path)");
				yield break;
			}
			holder[0] = shown[0].gameObject;
		}

		// The active objects of that name or path ("A/B", "/Root/B" from a root) that no canvas or CanvasGroup hides
		// and that are not shrunk to nothing.
		static List<Transform> Shown(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = (rooted ? name.Substring(1) : name).Split('/');
			List<Transform> shown = new List<Transform>();
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (Named(t, parts, rooted) && !Blocked(t))
					shown.Add(t);
			return shown;
		}

		static bool Named(Transform t, string[] parts, bool rooted)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != parts[i])
					return false;
			return !rooted || t == null;
		}

		static string Path(Transform t)
		{
			return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
		}

		static bool Blocked(Transform t)
		{
			if (Shrunk(t))
				return true;
			for (; t != null; t = t.parent)
			{
				Canvas canvas = t.GetComponent<Canvas>();
				if (canvas != null && !canvas.enabled)
					return true;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
					if (g.isActiveAndEnabled && (!g.blocksRaycasts || g.alpha < 1f))
						return true;
			}
			return false;
		}

		// Scaled to (about) nothing across or up in the world, as a balloon shrunk away: not seen. The limit is far
		// under a camera canvas's scale (about 0.01 world units a pixel).
		static bool Shrunk(Transform t)
		{
			Vector3 scale = t.lossyScale;
			return Mathf.Abs(scale.x) < 1e-4f || Mathf.Abs(scale.y) < 1e-4f;
		}

		// The UI object a touch on go lands on: go itself, unless it is a 2D collider in the world.
		static GameObject UiTarget(GameObject go)
		{
			return go.GetComponent<Collider2D>() == null || go.GetComponentInParent<Canvas>() != null ? go : null;
		}

		IEnumerator<bool> Tap(string name)
		{
			GameObject[] target = new GameObject[1];
			IEnumerator<bool> wait = Await(name, target);
			while (wait.MoveNext()) yield return true;
			if (target[0] == null) yield break;
			GameObject ui = UiTarget(target[0]);
			Touchscreen.Press(Touchscreen.ScreenPoint(target[0]), ui);
			yield return true;
			Touchscreen.Release(ui);
			yield return true;
		}

		IEnumerator<bool> Drag(string args)
		{
			// A name with spaces goes in double quotes.
			string[] parts = Regex.Matches(args, "\"([^\"]*)\"|\\S+").Cast<Match>()
				.Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
			if (parts.Length < 2)
			{
				output.WriteLine("  usage: drag NAME TO [SECONDS]   (TO: an object, or x y; \"a name\" with spaces)");
				yield break;
			}
			GameObject[] from = new GameObject[1];
			IEnumerator<bool> wait = Await(parts[0], from);
			while (wait.MoveNext()) yield return true;
			if (from[0] == null) yield break;

			Vector2 end;
			GameObject[] to = new GameObject[1];
			float x = 0f, y = 0f, seconds = 0f;
			bool point = parts.Length >= 3 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
			if (parts.Length == (point ? 4 : 3))
				float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
			int frames = Math.Max(DragFrames, (int)(seconds / Time.unscaledDeltaTime));
			if (point)
			{
				end = new Vector2(x, y);
			}
			else
			{
				wait = Await(parts[1], to);
				while (wait.MoveNext()) yield return true;
				if (to[0] == null) yield break;
				end = Touchscreen.ScreenPoint(to[0]);
			}

			Vector2 start = Touchscreen.ScreenPoint(from[0]);
			Touchscreen.Press(start, UiTarget(from[0]));
			yield return true;
			for (int i = 1; i <= frames; i++)
			{
				Touchscreen.Move(Vector2.Lerp(start, end, (float)i / frames));
				yield return true;
			}
			float rest = Time.unscaledTime + DragRestSeconds;
			while (Time.unscaledTime < rest - 1e-4f)
				yield return true;
			Touchscreen.Release(to[0] != null ? UiTarget(to[0]) : null);
			yield return true;
		}

		IEnumerator<bool> Type(string args)
		{
			string[] parts = args.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			GameObject[] target = new GameObject[1];
			IEnumerator<bool> wait = Await(parts.Length > 0 ? parts[0] : "", target);
			while (wait.MoveNext()) yield return true;
			if (target[0] == null) yield break;
			InputField field = target[0].GetComponent<InputField>();
			if (field == null)
			{
				output.WriteLine("  " + target[0].name + " has no InputField");
				yield break;
			}
			field.ActivateInputField();
			field.text = parts.Length > 1 ? parts[1] : "";
			field.DeactivateInputField();
			yield return true;
		}

		IEnumerator<bool> Key(string name)
		{
			KeyCode key;
			if (!Enum.TryParse(name, true, out key))
			{
				output.WriteLine("  unknown key \"" + name + "\"");
				yield break;
			}
			Input.PressKey(key);
			yield return true;
			Input.ReleaseKey(key);
			yield return true;
		}

		IEnumerator<bool> Tilt(string args)
		{
			string[] parts = args.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			float x = 0f, y = 0f;
			if (parts.Length != 2 || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				|| !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			{
				output.WriteLine("  usage: tilt X Y");
				yield break;
			}
			Input.SetAcceleration(new Vector3(x, y, 0f));
			yield return true;
		}

		IEnumerator<bool> Wait(string seconds)
		{
			float s;
			if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out s))
			{
				output.WriteLine("  usage: wait SECONDS");
				yield break;
			}
			float end = Time.unscaledTime + s;
			while (Time.unscaledTime < end - 1e-4f)
				yield return true;
		}

		/// <summary>
		/// Prints the active scene and, as a tree, the active objects (on a shown canvas, not in a CanvasGroup
		/// faded out, not shrunk to nothing) holding a Text, Button, InputField, Collider2D or a picture, with their texts and pictures' names
		/// and where a dynamic body is.
		/// </summary>
		public void Print()
		{
			output.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
			List<string> lines = new List<string>();
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (t.parent == null)
					Collect(t, 1, lines);
			foreach (string line in lines)
				output.WriteLine(line);
		}

		static void Collect(Transform t, int depth, List<string> lines)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			Canvas canvas = t.GetComponent<Canvas>();
			if (!t.gameObject.activeInHierarchy || (group != null && group.alpha == 0f) || (canvas != null && !canvas.enabled) || Shrunk(t))
				return;
			int at = lines.Count;
			string what = Describe(t.gameObject);
			foreach (Transform child in t)
				Collect(child, depth + 1, lines);
			if (what != null || lines.Count > at)
				lines.Insert(at, new string(' ', depth * 2) + t.name + (what ?? ""));
		}

		static string Describe(GameObject go)
		{
			List<string> parts = new List<string>();
			InputField field = go.GetComponent<InputField>();
			if (field != null) parts.Add("[InputField \"" + field.text + "\"]");
			if (go.GetComponent<Button>() != null) parts.Add("[Button]");
			Image image = go.GetComponent<Image>();
			if (image != null && image.sprite != null) parts.Add("[Image " + image.sprite.name + "]");
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.enabled && sprite.sprite != null) parts.Add("[Sprite " + sprite.sprite.name + "]");
			SVGImporter.SVGRenderer vector = go.GetComponent<SVGImporter.SVGRenderer>();
			if (vector != null && vector.vectorGraphics != null) parts.Add("[Sprite " + vector.vectorGraphics.name + "]");
			if (go.GetComponent<Collider2D>() != null) parts.Add("[Collider2D]");
			Rigidbody2D body = go.GetComponent<Rigidbody2D>();
			if (body != null && body.bodyType == RigidbodyType2D.Dynamic)
				parts.Add(string.Format(CultureInfo.InvariantCulture, "[at {0:0.0} {1:0.0}]", go.transform.position.x, go.transform.position.y));
			Text text = go.GetComponent<Text>();
			if (text != null && field == null) parts.Add("\"" + text.text + "\"");
			TextMesh mesh = go.GetComponent<TextMesh>();
			if (mesh != null) parts.Add("\"" + mesh.text + "\"");
			return parts.Count > 0 ? " " + string.Join(" ", parts) : null;
		}
	}
}
