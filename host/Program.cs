// The host: plays the engine's part for the game's scripts. It builds the first scene, runs frames in
// real time and reads typed commands from standard input between them:
//   click PATH       sends OnClick to the object at PATH (root name / child / ...), as a touch would
//   type PATH TEXT   sets the value of the UIInput at PATH
//   key NAME         presses a key (a KeyCode name: Escape, Home, ...)
//   gui TEXT         presses the GUI button (drawn in OnGUI) whose text is TEXT
//   wait SECONDS     runs that many seconds of frames
//   show             prints the active objects' paths, with their labels' texts
//   away SECONDS     the player leaves the app for that long (no frames run) and comes back
//   quit             ends (so do Application.Quit and the end of the input)
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using Host;
using UnityEngine;

var lines = new BlockingCollection<string>();
new Thread(() =>
{
	string line;
	while ((line = Console.ReadLine()) != null) lines.Add(line);
	lines.CompleteAdding();
}) { IsBackground = true }.Start();

Scenes.Start();
while (!EngineHost.QuitRequested)
{
	if (lines.TryTake(out var line))
	{
		if (!Run(line.Trim())) break;
		RealTime.Run(5 * EngineHost.FrameTime);
		continue;
	}
	if (lines.IsCompleted) break;
	RealTime.Run(EngineHost.FrameTime);
}

static bool Run(string line)
{
	if (line.Length == 0) return true;
	var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
	string arg = parts.Length > 1 ? parts[1].Trim() : "";
	switch (parts[0])
	{
		case "quit":
			return false;
		case "click":
			if (Find(arg) is GameObject target) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			break;
		case "type":
			int split = arg.IndexOf(' ');
			if (Find(split < 0 ? arg : arg.Substring(0, split)) is GameObject field)
			{
				var inputs = field.GetComponents<UIInput>();
				if (inputs.Length > 0) inputs[0].value = split < 0 ? "" : arg.Substring(split + 1);
				else Console.WriteLine("no UIInput at " + field.name);
			}
			break;
		case "key":
			if (Enum.TryParse<KeyCode>(arg, true, out var key)) EngineHost.PressKey(key);
			else Console.WriteLine("no key " + arg);
			break;
		case "gui":
			if (!EngineHost.PressGuiButton(arg)) Console.WriteLine("no GUI button " + arg);
			break;
		case "wait":
			if (Seconds(arg, out var seconds))
				// paced as the frames run between commands, so the servers' replies come in meanwhile
				RealTime.Run(seconds);
			else Console.WriteLine("wait SECONDS");
			break;
		case "away":
			if (!Seconds(arg, out var away))
				Console.WriteLine("away SECONDS");
			EngineHost.SetPaused(true);
			Thread.Sleep(TimeSpan.FromSeconds(away));
			EngineHost.SetPaused(false);
			RealTime.Resume();
			break;
		case "show":
			foreach (var root in EngineHost.RootObjects()) Show(root.transform, root.name);
			break;
		default:
			Console.WriteLine("commands: click PATH, type PATH TEXT, key NAME, gui TEXT, wait SECONDS, away SECONDS, show, quit");
			break;
	}
	return true;
}

static bool Seconds(string arg, out float seconds) =>
	float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);

// The active object at "Root/Child/...": a root object of that name, then its children by name.
static GameObject Find(string path)
{
	var names = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
	foreach (var root in EngineHost.RootObjects())
	{
		if (names.Length == 0 || root.name != names[0] || !root.activeInHierarchy) continue;
		var t = root.transform;
		for (int i = 1; i < names.Length && t != null; i++)
			t = Child(t, names[i]);
		if (t != null) return t.gameObject;
	}
	Console.WriteLine("no active object at " + path);
	return null;
}

static Transform Child(Transform parent, string name)
{
	for (int i = 0; i < parent.childCount; i++)
	{
		var c = parent.GetChild(i);
		if (c.name == name && c.gameObject.activeSelf) return c;
	}
	return null;
}

static void Show(Transform t, string path)
{
	if (!t.gameObject.activeSelf) return;
	var text = new StringBuilder(path);
	foreach (var label in t.GetComponents<UILabel>()) text.Append(" \"").Append(label.text).Append('"');
	Console.WriteLine(text);
	for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), path + "/" + t.GetChild(i).name);
}
