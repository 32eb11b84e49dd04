// The start: does the engine host's part. It registers the scenes, starts the web stand-in (unless
// WWW_HOST is set), loads "stage0", runs frames of a fixed step and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Server;
using UnityEngine;

public class Host
{
	/// <summary>
	/// Seconds of game time per frame; every frame this host runs advances by exactly this step, so
	/// one second is 50 frames.
	/// </summary>
	public const float Step = 0.02f;

	/// <summary>Registers the scenes and loads "stage0"; the caller then runs frames.</summary>
	public Host()
	{
		Scenes.Register();
		Engine.LoadLevel("stage0");
	}

	public void Frames(float seconds)
	{
		// Rounds the time to a frame count, runs at least one frame and stops early once a quit is
		// requested: 1 second gives 50 frames, 0 gives 1.
		for (int i = Math.Max(1, (int)Math.Round(seconds / Step)); i > 0 && !Engine.quitRequested; i--)
			Engine.Frame(Step);
	}

	/// <summary>
	/// Splits on whitespace outside double quotes and drops the quotes, so send Panel "a b" gives
	/// send, Panel and a b; a bare pair of quotes gives an empty word, since a quote starts a word.
	/// </summary>
	static List<string> Words(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == '"') { quoted = !quoted; word = word ?? new StringBuilder(); }
			else if (char.IsWhiteSpace(c) && !quoted) { if (word != null) words.Add(word.ToString()); word = null; }
			else (word = word ?? new StringBuilder()).Append(c);
		}
		if (word != null) words.Add(word.ToString());
		return words;
	}

	/// <summary>
	/// Tries int, then float, then bool, else keeps the text: "5" gives 5, "1.5" gives 1.5f, "True"
	/// gives true; numbers are read in the invariant culture, so the decimal mark is a dot.
	/// </summary>
	static object Argument(string text)
	{
		int i;
		float f;
		bool b;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (bool.TryParse(text, out b)) return b;
		return text;
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static GameObject Target(string name)
	{
		GameObject go = GameObject.Find(name);
		// On a miss the command logs and does nothing, but Run still runs its frame.
		if (go == null) Debug.LogError("No active object " + name);
		return go;
	}

	/// <summary>Runs one command and then a frame (wait: frames for that long); false on quit.</summary>
	public bool Run(string line, TextWriter output)
	{
		List<string> w = Words(line);
		// A blank line does nothing and runs no frame.
		if (w.Count == 0) return true;
		GameObject go;
		switch (w[0])
		{
			case "quit":
				return false;
			case "show":
				Show(output);
				return true;
			case "wait":
				// wait runs its own frames and returns here, so no extra frame follows them.
				Frames(Number(w[1]));
				return !Engine.quitRequested;
			case "send":
				if ((go = Target(w[1])) != null)
				{
					// A fourth word becomes the message's single argument, typed by Argument;
					// further words are ignored.
					if (w.Count > 3) go.SendMessage(w[2], Argument(w[3]));
					else go.SendMessage(w[2]);
				}
				break;
			case "click":
				if ((go = Target(w[1])) != null) go.SendMessage("OnClick");
				break;
			case "press":
			case "release":
				// Both commands send OnPress: true for press, false for release.
				if ((go = Target(w[1])) != null) go.SendMessage("OnPress", w[0] == "press");
				break;
			case "drag":
				if ((go = Target(w[1])) != null) go.SendMessage("OnDrag", new Vector2(Number(w[2]), Number(w[3])));
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				break;
			case "type":
				// The text is cut from the raw line past the four letters of "type", so its
				// spacing and quotes are kept, not split into words.
				if (!Engine.Type(line.Trim().Substring(4).Trim())) Debug.LogError("No keyboard is open");
				break;
			case "tap":
				Engine.Tap(Number(w[1]), Number(w[2]));
				break;
			default:
				// Like a blank line, an unknown command runs no frame.
				Debug.LogError("Unknown command: " + w[0]);
				return true;
		}
		// Every command that reaches here, target found or not, is followed by one frame of Step.
		Engine.Frame(Step);
		return !Engine.quitRequested;
	}

	static string Path(Transform t)
	{
		// Joins names from the root down with slashes, e.g. MainGUI/Garage/Car1/Lock.
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	/// <summary>The scene's name and every active label's text, sprite's name and texture's name, by path.</summary>
	public static void Show(TextWriter output)
	{
		output.WriteLine("scene " + Application.loadedLevelName);
		foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			// Disabled behaviours are left out; trailing newlines of a label's text are trimmed.
			if (!b.enabled) continue;
			if (b is UILabel) output.WriteLine(Path(b.transform) + " \"" + ((UILabel)b).text.TrimEnd('\n') + "\"");
			else if (b is UISprite) output.WriteLine(Path(b.transform) + " sprite:" + ((UISprite)b).spriteName);
			else if (b is UITexture)
			{
				Texture t = ((UITexture)b).mainTexture;
				output.WriteLine(Path(b.transform) + " texture:" + (t == null ? "none" : t.name + " " + t.width + "x" + t.height));
			}
		}
		foreach (string element in Engine.gui) output.WriteLine("gui " + element);
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		WebServer server = null;
		// The local server starts only when WWW_HOST is unset or empty, and its address is written
		// to WWW_HOST before the Host is built and loads stage0.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_HOST")))
		{
			server = new WebServer(WebServer.FreePort());
			server.Start();
			Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:" + server.Port);
		}
		Host host = new Host();
		host.Frames(1f);
		Host.Show(Console.Out);
		string line;
		// Reads commands until a quit is requested, input ends or Run returns false.
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null && host.Run(line, Console.Out)) { }
		// Only a server started here is stopped.
		if (server != null) server.Stop();
		return 0;
	}
}
