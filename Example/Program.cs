// The start: the host's part of the program (what Unity's player does), not game code.
// It sets the data folder, registers the scenes, loads the launcher's scene and runs frames,
// reading one command a line from standard input (see README).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "makepatch")
			return PatchMaker.Run(args.Skip(1).ToArray());
		string data = args.Length > 1 && args[0] == "--data" ? args[1] : "data";
		Directory.CreateDirectory(data);
		Application.persistentDataPath = System.IO.Path.GetFullPath(data);
		Scenes.StartServers();
		Scenes.AddSampleData(Scenes.Address);
		Scenes.RegisterAll();
		Host.LoadScene(Scenes.Launcher);

		var lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.In.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		while (true)
		{
			Host.Frame();
			string line;
			if (!lines.TryTake(out line, 1000 / 30))
			{
				if (lines.IsCompleted) return 0;
				continue;
			}
			if (!Run(line.Trim())) return 0;
		}
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Run(string line)
	{
		string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		Console.WriteLine("> " + line);
		GameObject go = w.Length > 1 ? Find(w[1]) : null;
		switch (w[0])
		{
			case "quit": return false;
			case "wait": Wait(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Host.Frame(); break;
			case "show": Show(go); break;
			case "click":
			case "type":
				if (go == null) { Console.WriteLine("no active object " + w[1]); break; }
				if (w[0] == "type" && go.GetComponent<Dropdown>() != null)
					go.GetComponent<Dropdown>().value = go.GetComponent<Dropdown>().options.FindIndex(o => o.text == w[2]);
				else if (w[0] == "type") go.GetComponent<InputField>().text = w.Length > 2 ? w[2] : "";
				else
				{
					string[] m = w[2].Split(new[] { ' ' }, 2);
					// What a button's inspector wiring can reach: public methods only.
					if (!go.GetComponents<Component>().Any(c => c.GetType().GetMethods().Any(x => x.Name == m[0]))) { Console.WriteLine("no public method " + m[0] + " on " + w[1]); break; }
					int n;
					if (m.Length == 1) go.SendMessage(m[0]);
					else if (int.TryParse(m[1], out n)) go.SendMessage(m[0], n);
					else go.SendMessage(m[0], m[1]);
				}
				Host.Frame();
				break;
			default: Console.WriteLine("unknown command " + w[0]); break;
		}
		return true;
	}

	/// <summary>An active object by name or path; "name#n" is the n-th active object of that name (1 the first).</summary>
	static GameObject Find(string name)
	{
		int at = name.LastIndexOf('#'), n;
		if (at < 0 || !int.TryParse(name.Substring(at + 1), out n)) return GameObject.Find(name);
		return Host.AllGameObjects(false).Where(g => g.name == name.Substring(0, at)).Skip(n - 1).FirstOrDefault();
	}

	/// <summary>Runs frames for that many seconds, in real time, as the player does.</summary>
	static void Wait(float seconds)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (int frame = 1; frame <= seconds / Host.FrameTime; frame++)
		{
			Host.Frame();
			int ahead = (int)(frame * Host.FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
	}

	/// <summary>Prints the screen: every active object with a text or value, or the whole subtree of one object.</summary>
	static void Show(GameObject root)
	{
		foreach (GameObject g in Host.AllGameObjects(false))
		{
			if (root != null && !g.transform.IsChildOf(root.transform)) continue;
			string v = Value(g);
			if (v != null || root != null) Console.WriteLine("  " + PathOf(g.transform) + (v != null ? ": " + v : ""));
		}
	}

	static string Value(GameObject g)
	{
		if (g.GetComponent<InputField>() != null) return "[" + g.GetComponent<InputField>().text + "]";
		if (g.GetComponent<Text>() != null) return "\"" + g.GetComponent<Text>().text + "\"";
		if (g.GetComponent<Slider>() != null) return "slider " + g.GetComponent<Slider>().value;
		if (g.GetComponent<Image>() != null && g.GetComponent<Image>().fillAmount < 1) return "bar " + g.GetComponent<Image>().fillAmount;
		if (g.GetComponent<Button>() != null) return "(button)";
		return null;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}
