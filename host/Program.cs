using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scene setups, loads the first scene and runs the game frame by frame,
/// driven by commands read one a line from standard input.
/// </summary>
public static class Program
{
	const float Frame = 1f / 30;

	public static int Main(string[] args)
	{
		string scene = "Home";
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "game-host", "PlayerPrefs.txt");
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--dev") Debug.isDebugBuild = true;
			else if (args[i] == "--prefs") prefs = args[++i];
			else scene = args[i];
		}
		PlayerPrefs.SetFile(prefs);
		RegisterScenes();
		if (!Engine.LoadScene(scene)) return 1;
		Engine.Step(Frame);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (!Command(line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))) break;
		}
		return 0;
	}

	public static void RegisterScenes()
	{
		HomeScenes.Register();
		StageScenes.Register();
	}

	/// <summary>Runs one command; false ends the program.</summary>
	public static bool Command(string[] w)
	{
		float n = 0;
		switch (w[0]) {
		case "wait":
			Engine.Run(w.Length > 1 ? Num(w[1]) : 1, Frame);
			break;
		case "tap":
			if (w.Length == 1 || float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out n)) {
				Vector3 p = w.Length > 2 ? new Vector3(n, Num(w[2]), 0) : new Vector3(Screen.width / 2, Screen.height / 2, 0);
				Input.SetMousePosition(p);
				Input.SetMouseButton(0, true);
				Engine.Step(Frame);
				Input.SetMouseButton(0, false);
			} else {
				Press(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
			}
			Engine.Step(Frame);
			break;
		case "hold":
			Input.SetMousePosition(new Vector3(Num(w[1]), Num(w[2]), 0));
			Input.SetMouseButton(0, true);
			Engine.Run(w.Length > 3 ? Num(w[3]) : 1, Frame);
			Input.SetMouseButton(0, false);
			Engine.Step(Frame);
			break;
		case "type":
			InputField field = Named(w[1]).Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null);
			if (field == null) Console.WriteLine("no active input field named " + w[1]);
			else field.text = string.Join(" ", w.Skip(2));
			break;
		case "touch":
			Touch(w[1]);
			Engine.Step(Frame);
			break;
		case "back":
			Input.SetKey(KeyCode.Escape, true);
			Engine.Step(Frame);
			Input.SetKey(KeyCode.Escape, false);
			Engine.Step(Frame);
			break;
		case "answer":
			if (!DialogManager.Instance.HasOpenDialog) Console.WriteLine("no dialog is open");
			else DialogManager.Instance.Answer(w.Length > 1 && w[1] == "yes");
			Engine.Step(Frame);
			break;
		case "show":
			if (w.Length > 1) ShowObject(w[1]); else ShowTexts();
			break;
		case "prefs":
			foreach (var p in PlayerPrefs.Entries()) Console.WriteLine(p.Key + " = " + p.Value);
			break;
		case "load":
			Engine.LoadScene(w[1]);
			Engine.Step(Frame);
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("commands: wait S | tap [NAME [N] | X Y] | hold X Y S | type NAME TEXT | touch NAME | back | answer yes|no | show [NAME] | prefs | load SCENE | quit");
			break;
		}
		return !Engine.QuitRequested;
	}

	/// <summary>A number as typed (a dot for the decimals, whatever the machine's culture).</summary>
	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject[] Named(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray();
	}

	/// <summary>Presses the UI Button on the n-th active object of that name.</summary>
	static void Press(string name, int nth)
	{
		GameObject[] found = Named(name).Where(g => g.GetComponent<Button>() != null).ToArray();
		if (found.Length < nth) {
			Console.WriteLine("no active button named " + name);
			return;
		}
		Button b = found[nth - 1].GetComponent<Button>();
		if (!b.interactable || !b.enabled) Console.WriteLine(name + " is not interactable");
		else b.onClick.Invoke();
	}

	/// <summary>The Player touches the object: trigger messages, or collision messages for a solid collider.</summary>
	static void Touch(string name)
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		// The first that can still be touched: a collected item keeps its object, not its collider.
		GameObject[] named = Named(name);
		GameObject target = named.FirstOrDefault(g => g.GetComponents<Collider2D>().Any(c => c.enabled)) ?? named.FirstOrDefault();
		if (player == null || target == null) {
			Console.WriteLine(player == null ? "no Player in this scene" : "no active object named " + name);
			return;
		}
		Collider2D c = target.GetComponent<Collider2D>();
		if (c != null && !c.isTrigger) Engine.Collide(target, player);
		else Engine.Trigger(target, player);
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	static void ShowTexts()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) {
			if (t.enabled && t.text.Length > 0) Console.WriteLine("  " + PathOf(t.transform) + ": " + t.text.Replace("\n", " / "));
		}
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>()) {
			if (t.text.Length > 0) Console.WriteLine("  " + PathOf(t.transform) + ": " + t.text.Replace("\n", " / "));
		}
	}

	static void ShowObject(string name)
	{
		foreach (GameObject g in Named(name)) {
			string scale = g.transform.localScale == Vector3.one ? "" : " scale " + g.transform.localScale;
			Console.WriteLine(PathOf(g.transform) + " at " + g.transform.position + scale + ": " + string.Join(", ", g.GetComponents<Component>().Select(State)));
			foreach (Transform c in g.transform) Console.WriteLine("  child " + c.name + (c.gameObject.activeSelf ? "" : " (inactive)"));
		}
	}

	/// <summary>A component's type name and what it shows: off when disabled, its sprite, its alpha.</summary>
	static string State(Component c)
	{
		string s = c.GetType().Name;
		if (c is Behaviour && !((Behaviour)c).enabled || c is Renderer && !((Renderer)c).enabled) s += " (off)";
		Sprite sprite = c is Image ? ((Image)c).sprite : c is SpriteRenderer ? ((SpriteRenderer)c).sprite : null;
		if (sprite != null) s += " " + sprite.name;
		Color? color = c is SpriteRenderer ? ((SpriteRenderer)c).color : c is TextMesh ? ((TextMesh)c).color : (Color?)null;
		if (color != null) s += " alpha " + color.Value.a.ToString("0.00", CultureInfo.InvariantCulture);
		return s;
	}
}
