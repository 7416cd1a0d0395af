// The host: starts the game at a scene, plays the device for it (taps, keys, axes, tilt, typing) and
// runs its frames, and reads back what an object shows. Program.cs feeds it the lines typed on
// standard input; tests call the same methods (Start, then Tap, Hold, Drag, Key, Wait, TextOf ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	/// <summary>Seconds of one frame.</summary>
	public const float FrameTime = 0.02f;

	/// <summary>Set by the quit command.</summary>
	public static bool Done;

	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>The settings folder: PLAYER_DATA, or ~/.cartgame.</summary>
	public static string DataFolder()
	{
		string folder = Environment.GetEnvironmentVariable("PLAYER_DATA");
		if (string.IsNullOrEmpty(folder))
			folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cartgame");
		return folder;
	}

	/// <summary>
	/// Starts the game afresh at the scene (the engine forgotten, the scripts' static state as a new
	/// process has it, the settings folder set) and runs the frame that builds the scene.
	/// </summary>
	public static void Start(string scene = "MainMenu", string dataFolder = null)
	{
		Engine.Reset();
		ResetStatics(typeof(GameMain).Assembly);
		Done = false;
		Application.persistentDataPath = dataFolder ?? DataFolder();
		Directory.CreateDirectory(Application.persistentDataPath);
		Scenes.Register();
		Application.LoadLevel(scene);
		Engine.Frame(FrameTime);
	}

	// The game classes' static fields as a new process has them (taken at the first start); a
	// collection is given afresh each time, as it was: arrays copied, lists empty.
	static Dictionary<FieldInfo, object> firstStatics;

	static void ResetStatics(Assembly game)
	{
		if (firstStatics == null)
		{
			firstStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in game.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						firstStatics[f] = Fresh(f.GetValue(null));
			}
		}
		foreach (KeyValuePair<FieldInfo, object> field in firstStatics)
			field.Key.SetValue(null, Fresh(field.Value));
	}

	static object Fresh(object value)
	{
		if (value is System.Array array)
			return array.Clone();
		if (value is IEnumerable && !(value is string) && value.GetType().GetConstructor(System.Type.EmptyTypes) != null)
			return System.Activator.CreateInstance(value.GetType());
		return value;
	}

	/// <summary>Runs one typed command and returns what it has to say ("" when nothing).</summary>
	public static string Command(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return "";
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		string[] args = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float[] n = args.Select(a => { float v; return float.TryParse(a, NumberStyles.Float, Inv, out v) ? v : float.NaN; }).ToArray();
		int cut = arg.LastIndexOf(' ');
		Func<string> run = null;
		switch (parts[0])
		{
			case "tap" when args.Length > 1 && !float.IsNaN(n[n.Length - 1]):
				run = () => Tap(arg.Substring(0, cut).Trim(), n[n.Length - 1]);
				break;
			case "tap" when args.Length > 0:
				run = () => Tap(arg);
				break;
			case "hold" when args.Length > 1 && !float.IsNaN(n[1]):
				run = () => Hold(args[0], n[1], args.Length > 2 && !float.IsNaN(n[2]) ? n[2] : 0.5f);
				break;
			case "drag" when args.Length > 2 && !float.IsNaN(n[1]) && !float.IsNaN(n[2]):
				run = () => Drag(args[0], n[1], n[2], args.Length > 3 && !float.IsNaN(n[3]) ? n[3] : 0.5f);
				break;
			case "key" when args.Length > 0:
				run = () => Key(arg);
				break;
			case "axis" when args.Length == 2 && !float.IsNaN(n[1]):
				run = () => Axis(args[0], n[1]);
				break;
			case "tilt" when args.Length == 3 && !n.Any(float.IsNaN):
				run = () => Tilt(n[0], n[1], n[2]);
				break;
			case "type":
				run = () => Type(arg);
				break;
			case "wait" when args.Length == 1 && !float.IsNaN(n[0]):
				run = () => Wait(n[0]);
				break;
			case "text" when args.Length > 0:
				run = () => Text(arg);
				break;
			case "show" when args.Length > 0:
				run = () => Show(arg);
				break;
			case "quit":
				run = () => { Done = true; return ""; };
				break;
		}
		if (run == null)
			return "commands: tap NAME [X], hold NAME SECONDS [X], drag NAME DX DY [SECONDS], key NAME, axis NAME VALUE, "
				+ "tilt X Y Z, type TEXT, wait SECONDS, text NAME, show NAME, quit";
		try
		{
			return run();
		}
		catch (Exception e)
		{
			// A script's exception is logged inside the frame, as Unity does; what reaches here is the
			// host's or the stand-in's own.
			Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
			return "exception: " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace;
		}
	}

	/// <summary>
	/// A touch on NAME where the main camera shows it, at X (0 to 1) across its box and at mid
	/// height, for one frame, then one frame without it. Says so when the touch lands elsewhere;
	/// touches nothing when NAME is off the screen.
	/// </summary>
	public static string Tap(string name, float x = 0.5f)
	{
		return Touch(name, x, 0, Vector2.zero);
	}

	/// <summary>A finger held on NAME for the given seconds (as tap, then still), then let go.</summary>
	public static string Hold(string name, float seconds, float x = 0.5f)
	{
		return Touch(name, x, seconds, Vector2.zero);
	}

	/// <summary>A finger put on NAME that moves by (dx, dy) screen pixels over the given seconds, then let go.</summary>
	public static string Drag(string name, float dx, float dy, float seconds = 0.5f)
	{
		return Touch(name, 0.5f, seconds, new Vector2(dx, dy));
	}

	static string Touch(string name, float x, float seconds, Vector2 move)
	{
		Camera cam = Camera.main;
		GameObject go = Find(name);
		if (go == null)
			return "no object " + name;
		if (cam == null)
			return "no main camera";
		Vector3 p = ScreenPoint(go, cam, x);
		if (p.z <= 0 || p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height)
			return name + " is off the screen, at " + F(p.x) + "," + F(p.y);
		string note = "";
		GameObject hit = HitAt(cam, p);
		if (hit != go)
			note = "touch on " + name + " at " + F(p.x) + "," + F(p.y) + " meets " + (hit == null ? "nothing" : Path(hit));
		Vector2 at = new Vector2(p.x, p.y);
		Input.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
		Engine.Frame(FrameTime);
		int frames = Mathf.RoundToInt(seconds / FrameTime);
		for (int i = 0; i < frames; i++)
		{
			Vector2 step = move / frames;
			at += step;
			Input.SetTouches(new Touch { position = at, deltaPosition = step,
				phase = move == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved });
			Engine.Frame(FrameTime);
		}
		Input.SetTouches();
		Engine.Frame(FrameTime);
		return note;
	}

	/// <summary>A key (escape, menu, LeftShift ...) or a button (Cart_Boost ...) for one frame, then the frame it is let go.</summary>
	public static string Key(string name)
	{
		Input.Press(name);
		Engine.Frame(FrameTime);
		Engine.Frame(FrameTime);
		return "";
	}

	/// <summary>Sets an axis (it stays until set again) and runs a frame.</summary>
	public static string Axis(string name, float value)
	{
		Input.SetAxis(name, value);
		Engine.Frame(FrameTime);
		return "";
	}

	/// <summary>Sets the device's tilt (it stays until set again) and runs a frame.</summary>
	public static string Tilt(float x, float y, float z)
	{
		Input.SetAcceleration(new Vector3(x, y, z));
		Engine.Frame(FrameTime);
		return "";
	}

	/// <summary>Types the text on the on-screen keyboard last opened, marks it done and runs a frame.</summary>
	public static string Type(string text)
	{
		TouchScreenKeyboard keyboard = TouchScreenKeyboard.last;
		if (keyboard == null)
			return "no keyboard open";
		keyboard.text = text;
		keyboard.done = true;
		Engine.Frame(FrameTime);
		return "";
	}

	/// <summary>Runs the game for the given seconds.</summary>
	public static string Wait(float seconds)
	{
		Engine.Run(seconds, FrameTime);
		return "";
	}

	/// <summary>The text NAME shows (its TextMesh, or its GUIText when that is empty), or null when it has neither.</summary>
	public static string TextOf(string name)
	{
		GameObject go = Find(name, g => g.GetComponent<TextMesh>() != null || g.GetComponent<GUIText>() != null);
		if (go == null)
			return null;
		TextMesh mesh = go.GetComponent<TextMesh>();
		GUIText gui = go.GetComponent<GUIText>();
		return mesh != null && (mesh.text != "" || gui == null) ? mesh.text : gui.text;
	}

	public static string Text(string name)
	{
		string text = TextOf(name);
		return text ?? "no text " + name;
	}

	/// <summary>NAME's path, position, state and every component with its public fields.</summary>
	public static string Show(string name)
	{
		GameObject go = Find(name);
		if (go == null)
			return "no object " + name;
		Transform t = go.transform;
		List<string> lines = new List<string> {
			Path(go) + (go.activeInHierarchy ? " active" : " inactive") + " tag=" + go.tag,
			"  position=" + V(t.position) + " local=" + V(t.localPosition) + " rotation=" + V(t.eulerAngles) + " scale=" + V(t.localScale) };
		Camera cam = Camera.main;
		if (cam != null)
			lines[1] += " screen=" + V(cam.WorldToScreenPoint(t.position));
		foreach (Component c in go.GetComponents(typeof(Component)).Where(c => !(c is Transform)))
			lines.Add("  " + c.GetType().Name + Fields(c));
		return string.Join("\n", lines);
	}

	// The public fields (and, for the engine's own components, the simple public properties).
	static string Fields(object o)
	{
		List<string> parts = new List<string>();
		Type type = o.GetType();
		if (o is Behaviour b)
			parts.Add("enabled=" + b.enabled);
		foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.DeclaringType != typeof(MonoBehaviour))
				parts.Add(f.Name + "=" + Value(f.GetValue(o), 0));
		if (type.Assembly == typeof(Component).Assembly)
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if (p.CanRead && p.GetIndexParameters().Length == 0 && (p.PropertyType.IsPrimitive || p.PropertyType == typeof(string) || p.PropertyType.IsValueType))
					try { parts.Add(p.Name + "=" + Value(p.GetValue(o), 0)); } catch (Exception) { }
		return parts.Count == 0 ? "" : " " + string.Join(" ", parts);
	}

	static string Value(object v, int depth)
	{
		if (v == null)
			return "null";
		if (v is UnityEngine.Object unityObject)
			return unityObject ? "'" + unityObject.name + "'" : "null";
		if (v is string s)
			return "\"" + s.Replace("\n", "\\n") + "\"";
		if (v is Vector3 v3)
			return V(v3);
		if (v is float fl)
			return F(fl);
		if (v is IEnumerable list && depth < 2)
		{
			List<string> items = new List<string>();
			foreach (object item in list)
				items.Add(items.Count < 12 ? Value(item, depth + 1) : "...");
			return "[" + string.Join(", ", items.Take(13)) + "]";
		}
		if (v.GetType().IsClass && v.GetType().IsSerializable && depth < 2)
			return "{" + string.Join(" ", v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
				.Select(f => f.Name + "=" + Value(f.GetValue(v), depth + 1))) + "}";
		return Convert.ToString(v, Inv);
	}

	static string F(float f)
	{
		return f.ToString("0.###", Inv);
	}

	static string V(Vector3 v)
	{
		return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
	}

	/// <summary>An object's path from its root, A/B/C.</summary>
	public static string Path(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			path = t.name + "/" + path;
		return path;
	}

	/// <summary>
	/// An active scene object by name or by (the end of) its path. Where several match, the one a
	/// tap would reach (on screen, its collider the nearest there) comes first, then one on the
	/// screen, then one with an enabled collider.
	/// </summary>
	public static GameObject Find(string name, Func<GameObject, bool> wanted = null)
	{
		List<GameObject> found = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Select(t => t.gameObject).Where(g => { string p = Path(g); return p == name || p.EndsWith("/" + name); })
			.Where(g => wanted == null || wanted(g)).ToList();
		Camera cam = Camera.main;
		return found.OrderBy(g => Rank(g, cam)).FirstOrDefault();
	}

	// 0: a tap reaches it; 1: on screen with a collider; 2: on screen; 3: a collider; 4: the rest.
	static int Rank(GameObject g, Camera cam)
	{
		bool hasCollider = g.collider != null && g.collider.enabled;
		if (cam == null)
			return hasCollider ? 3 : 4;
		Vector3 p = ScreenPoint(g, cam, 0.5f);
		if (hasCollider && HitAt(cam, p) == g)
			return 0;
		if (p.z > 0 && p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height)
			return hasCollider ? 1 : 2;
		return hasCollider ? 3 : 4;
	}

	// The object whose collider a touch at the screen point meets, if the point is on the screen.
	static GameObject HitAt(Camera cam, Vector3 p)
	{
		RaycastHit hit;
		if (p.z <= 0 || p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height)
			return null;
		return Physics.Raycast(cam.ScreenPointToRay(p), out hit) ? hit.collider.gameObject : null;
	}

	// The screen point of the object's box, on the face the camera sees, at X across it (along its
	// local z for a face seen along x, else along x) and at mid height; its position without a box.
	static Vector3 ScreenPoint(GameObject go, Camera cam, float x)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
			return cam.WorldToScreenPoint(go.transform.position);
		Transform t = go.transform;
		Vector3 toCamera = t.InverseTransformDirection(cam.transform.position - t.TransformPoint(box.center));
		int axis = 0;
		for (int i = 1; i < 3; i++)
			if (Mathf.Abs(toCamera[i]) > Mathf.Abs(toCamera[axis]))
				axis = i;
		int across = axis == 0 ? 2 : 0;
		Vector3 local = box.center;
		local[axis] += Mathf.Sign(toCamera[axis]) * box.size[axis] * 0.49f;
		local[across] += (Mathf.Clamp(x, 0.002f, 0.998f) - 0.5f) * box.size[across];
		return cam.WorldToScreenPoint(t.TransformPoint(local));
	}
}
