using System;
using System.IO;
using Server;
using UnityEngine;
using Xunit;

// The game keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the Player hosts it: a fresh data folder, the web stand-in on a free
/// loopback port, the engine's log captured, and (unless told not to) "stage0" loaded and started.
/// </summary>
public sealed class Session : IDisposable
{
	public readonly WebServer server;
	public readonly string data;
	public Host host;
	readonly string www;
	readonly StringWriter log = new StringWriter();

	public Session(bool start = true, string www = null)
	{
		this.www = www;
		data = Path.Combine(Path.GetTempPath(), "parking-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
		server = new WebServer(WebServer.FreePort(), www);
		server.Start();
		Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:" + server.Port);
		Engine.Reset();
		Engine.log = log;
		Screen.SetResolution(1280, 720, false);
		Game.startState = MainGUI.GUIState.Update;
		if (start)
		{
			host = new Host();
			host.Frames(0.5f);
		}
	}

	public string Log { get { return log.ToString(); } }

	/// <summary>Drives ahead into the next parking zone and stops in it.</summary>
	public static readonly string[] Park = { "press Acc", "wait 1.8", "release Acc", "press Brake", "wait 1", "release Brake" };

	/// <summary>Picks the mode and stage on the menu, skips the intro and waits out the countdown.</summary>
	public void Play(string mode = "ClickedNormal", int stage = 1)
	{
		Run("send Main ClickedStart", "send Theme " + mode, "click " + stage, "wait 0.2", "send GameGUI ClickSkip", "wait 3.1");
	}

	public void Run(params string[] lines)
	{
		foreach (string line in lines) host.Run(line, TextWriter.Null);
	}

	public string Show()
	{
		StringWriter output = new StringWriter();
		Host.Show(output);
		return output.ToString();
	}

	/// <summary>A copy of the web stand-in's files with the config's text changed.</summary>
	public static string Www(Func<string, string> editConfig)
	{
		string root = Path.Combine(Path.GetTempPath(), "parking-www-" + Guid.NewGuid().ToString("N"));
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "www"), "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(root, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "www"), file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		string config = Path.Combine(root, "RP3D/Master/Android/Config.txt");
		File.WriteAllText(config, editConfig(File.ReadAllText(config)));
		return root;
	}

	public void Dispose()
	{
		server.Stop();
		Engine.Reset();
		Engine.log = Console.Error;
		try
		{
			Directory.Delete(data, true);
			if (www != null) Directory.Delete(www, true);
		}
		catch (IOException) { }
	}
}
