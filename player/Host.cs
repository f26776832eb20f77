// The host's input and output: taps buttons by name, presses keys, types into input fields,
// lets game time pass at the engine's fixed step, and tells what changed on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
	readonly Dictionary<Text, string> texts = new Dictionary<Text, string>();
	readonly HashSet<GameObject> panels = new HashSet<GameObject>();

	/// <summary>A fresh engine with its saved data in prefsPath, the scenes registered and the intro loaded.</summary>
	public static Host Start(string prefsPath, int seed)
	{
		Engine.PrefsPath = prefsPath;
		Engine.Reset(seed);
		Scenes.Register();
		Engine.LoadScene(0);
		Host host = new Host();
		host.Changes();
		return host;
	}

	public void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }
	public void Wait(float seconds) { Frames((int)Math.Ceiling(seconds / Engine.Step - 1e-4)); }

	public IEnumerable<Button> Tappable()
	{
		return UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.interactable && b.enabled);
	}

	/// <summary>Taps the nth tappable button of that name (active in the hierarchy and interactable), then runs a frame.</summary>
	public bool Tap(string name, int nth = 1)
	{
		Engine.RunStarts();
		Button button = Tappable().Where(b => b.gameObject.name == name).Skip(nth - 1).FirstOrDefault();
		if (button == null) return false;
		button.onClick.Invoke();
		Engine.Frame();
		return true;
	}

	public void Key(KeyCode key) { Engine.PressKey(key); Engine.Frame(); }

	public bool Type(string field, string text)
	{
		Engine.RunStarts();
		InputField input = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.gameObject.name == field);
		if (input == null) return false;
		input.text = text;
		Engine.Frame();
		return true;
	}

	/// <summary>The text shown by the active Text object of that name, or null.</summary>
	public string Text(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.gameObject.name == name)?.text;
	}
	public bool IsOpen(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<GameObject>().Any(g => g.name == name);
	}

	static bool IsPanel(GameObject g) { return g.name.EndsWith("Panel") || g.name == "AlertView" || g.name == "busy_indicator"; }

	/// <summary>The texts that changed and the panels opened or closed since the last call.</summary>
	public string Changes()
	{
		StringBuilder sb = new StringBuilder();
		HashSet<GameObject> open = new HashSet<GameObject>(UnityEngine.Object.FindObjectsOfType<GameObject>().Where(IsPanel));
		foreach (GameObject g in panels.Where(p => !open.Contains(p))) sb.AppendLine("  closed " + Name(g));
		foreach (GameObject g in open.Where(p => !panels.Contains(p))) sb.AppendLine("  opened " + Name(g));
		panels.Clear();
		panels.UnionWith(open);
		Text[] shown = UnityEngine.Object.FindObjectsOfType<Text>();
		foreach (Text t in shown)
			if (!texts.TryGetValue(t, out string old) || old != t.text)
			{
				texts[t] = t.text;
				if (t.text.Length > 0) sb.AppendLine("  " + t.gameObject.name + ": " + t.text.Replace("\n", " "));
			}
		foreach (Text t in texts.Keys.Where(t => !shown.Contains(t)).ToList()) texts.Remove(t);
		return sb.ToString();
	}
	static string Name(GameObject g) { return g.name; }

	/// <summary>Every text on screen and every button that can be tapped now.</summary>
	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (t.text.Length > 0) sb.AppendLine("  " + t.gameObject.name + ": " + t.text.Replace("\n", " "));
		sb.AppendLine("  buttons: " + string.Join(", ", Tappable().Select(b => b.gameObject.name).Distinct()));
		foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
			sb.AppendLine("  enemy " + e.name + " at x " + e.transform.position.x.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)
				+ (e.GetComponentInChildren<AIBase>().bDie ? " (dying)" : ""));
		Hero hero = UnityEngine.Object.FindObjectOfType<Hero>();
		if (hero != null) sb.AppendLine("  hero: " + hero.status + ", life " + hero.Life);
		if (GUI.lastLabel != null) sb.AppendLine("  fps: " + GUI.lastLabel);
		return sb.ToString();
	}

	/// <summary>Runs one line of the player's input; false to quit.</summary>
	public bool Run(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return true;
		switch (parts[0])
		{
			case "tap":
				if (parts.Length < 2 || !Tap(parts[1], parts.Length > 2 && int.TryParse(parts[2], out int n) ? n : 1))
					Console.WriteLine("  (no such button to tap now)");
				break;
			case "key":
				if (parts.Length > 1 && Enum.TryParse(parts[1], true, out KeyCode key)) Key(key);
				else Console.WriteLine("  (keys: Escape, A, L, K)");
				break;
			case "type":
				if (parts.Length < 3 || !Type(parts[1], parts[2])) Console.WriteLine("  (no such field)");
				break;
			case "wait":
				Wait(parts.Length > 1 && float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s) ? s : 1);
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("  commands: tap <button> [n], key <Escape|A|L|K>, type <field> <text>, wait <seconds>, screen, quit");
				break;
		}
		Console.Write(Changes());
		return true;
	}
}
