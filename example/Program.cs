// The example: the host's part that the Unity engine plays on a device. It registers the scenes and
// prefabs (Scenes.cs), loads scene 0, runs frames and reads typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Maps each name given to touch to a finger id. A new name gets one more than the highest id
	/// held, or 0 when none is held, so held ids never collide: touch a, touch b gives 0 and 1,
	/// then untouch a, touch c gives 2.
	/// </summary>
	static readonly Dictionary<string, int> fingers = new Dictionary<string, int>();
	/// <summary>
	/// The pointer rests off screen between clicks, so it sits over no object while no click is
	/// under way.
	/// </summary>
	static readonly Vector3 away = new Vector3(-1000, -1000, 0);

	static void Main()
	{
		// Registration has to come first, since LoadScene(0) builds scene 0 from what Register put
		// in place.
		Scenes.Register();
		Engine.LoadScene(0);
		Input.mousePosition = away;
		string line;
		// Quit is checked before each read, so a script calling Application.Quit ends the loop;
		// end of input ends it too.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// A bad command (unknown key name, missing number, no such object) only prints an
			// error, and reading goes on.
			try { Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		PlayerPrefs.Save();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame();
	}

	static void Run(string[] words)
	{
		if (words.Length == 0) return;
		// With no argument, arg is empty, so "frames" alone fails in int.Parse and lands in the
		// catch above.
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "frames": Frames(int.Parse(arg)); break;
			// The key is down for one frame and up for the next, so scripts see the press and the
			// release in separate frames.
			case "press":
				Input.SetKey(Key(arg), true);
				Frames(1);
				Input.SetKey(Key(arg), false);
				Frames(1);
				break;
			case "hold": Input.SetKey(Key(arg), true); break;
			case "release": Input.SetKey(Key(arg), false); break;
			case "click":
				Input.mousePosition = ScreenPoint(Named(arg));
				Input.SetMouseButton(0, true);
				Frames(1);
				Input.SetMouseButton(0, false);
				Frames(1);
				Input.mousePosition = away;
				break;
			case "touch":
				Vector3 p = ScreenPoint(Named(arg));
				// Words 2 and 3 are an optional pixel offset from the object's point, parsed with
				// a dot as the decimal sign.
				if (words.Length > 3) p += new Vector3(Num(words[2]), Num(words[3]), 0);
				if (!fingers.ContainsKey(arg)) fingers[arg] = fingers.Count == 0 ? 0 : fingers.Values.Max() + 1;
				Input.SetTouch(fingers[arg], p);
				break;
			case "untouch":
				// Untouching a name that holds no finger does nothing.
				if (fingers.Remove(arg, out int id)) Input.LiftTouch(id);
				break;
			case "look": Look(); break;
			case "where":
				var all = Engine.Objects.Where(o => o.name == arg && o.activeInHierarchy).ToList();
				// With no active match, Named falls back to a hidden object of that name, or
				// throws when there is none.
				foreach (var go in all.Count > 0 ? all : new List<GameObject> { Named(arg) })
				{
					Rect? rect = go.GetComponent<GUIElement>()?.GetScreenRect();
					Console.WriteLine(($"{arg} at {go.transform.position} euler {go.transform.eulerAngles} {(go.renderer?.enabled == false ? "hidden " : "")}{go.renderer?.material?.name}"
						+ (rect is Rect r ? $"rect ({r.x:F0}, {r.y:F0}, {r.width:F0}, {r.height:F0})" : "")).TrimEnd());
				}
				break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	/// <summary>
	/// Key names match case-insensitively, so "space" and "Space" both parse.
	/// </summary>
	static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);
	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>The active object of that name, else a hidden one (a GUI element answers taps while hidden).</summary>
	static GameObject Named(string name) => GameObject.Find(name)
		?? Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);

	/// <summary>
	/// A GUI element answers at the centre of its screen rect; any other object is projected
	/// through the main camera, and its depth is dropped.
	/// </summary>
	static Vector3 ScreenPoint(GameObject go)
	{
		var gui = go.GetComponent<GUIElement>();
		if (gui != null) return gui.GetScreenRect().center;
		if (Camera.main == null) throw new InvalidOperationException("no main camera");
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		return new Vector3(p.x, p.y, 0);
	}

	/// <summary>The GUI elements on screen: active, and for a texture one that has its art.</summary>
	static void Look()
	{
		foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			var text = go.GetComponent<GUIText>();
			var texture = go.GetComponent<GUITexture>();
			if (text != null && text.enabled) Console.WriteLine($"{go.name}: {text.text}");
			else if (texture != null && texture.enabled && texture.texture != null) Console.WriteLine(go.name);
		}
	}
}
