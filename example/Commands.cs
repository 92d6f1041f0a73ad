using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The player's input, one line each:
//   Type.Method arg...        a tap on the button whose On-Click calls that method with those arguments, on the active
//                             instance of that script; Type[n] is the n-th active one (from 0) when several are. The target
//                             may go on through fields first, e.g. Board.blocks[3,4].OnBtnDown (the block at column 3, row 4:
//                             NGUI's press message reaches that private handler too).
//   tap                       a touch on the screen (mouse button down, then up one frame later): "tap to go on"
//   key K                     a key press (KeyCode K, e.g. Escape: the device's back key), taken in one frame
//   wait S                    S seconds of game time pass
//   show Type.field[.member]  what that label (text), sprite (sprite name) or object (active/inactive) shows, or a plain value
// Arguments are words ("quoted" when they hold spaces), converted to the method's parameter types (string, numbers, bool, enum).
// Lines starting with # are comments.
public static class Commands
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	// Runs one line; returns what it prints (null: nothing).
	public static string Run(string line)
	{
		string[] words = Words(line);
		if (words.Length == 0 || words[0].StartsWith("#")) return null;
		switch (words[0])
		{
			case "wait": EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return null;
			case "tap": TapScreen(); return null;
			case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); EngineHost.Step(); return null;
			case "show": return words[1] + " = " + Show(words[1]);
		}
		Tap(words[0], words.Skip(1).ToArray());
		return null;
	}

	public static void Tap(string target, params string[] args)
	{
		int dot = target.LastIndexOf('.');
		object obj = Resolve(target.Substring(0, dot));
		if (obj is Component c && !c.gameObject.activeInHierarchy) throw new ArgumentException(target.Substring(0, dot) + " is hidden");
		string name = target.Substring(dot + 1);
		MethodInfo m = obj.GetType().GetMethods(All).FirstOrDefault(x => x.Name == name
			&& args.Length <= x.GetParameters().Length && args.Length >= x.GetParameters().Count(p => !p.IsOptional))
			?? throw new ArgumentException("no method " + target + " taking " + args.Length + " argument(s)");
		ParameterInfo[] ps = m.GetParameters();
		object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		try { m.Invoke(obj, values); }
		catch (TargetInvocationException e)
		{
			EngineHost.Errors.Add(e.InnerException);
			Debug.LogError(e.InnerException.ToString());
		}
	}

	public static void TapScreen()
	{
		Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		EngineHost.SetMouse(centre, true);
		EngineHost.Step();
		EngineHost.SetMouse(centre, false);
		EngineHost.Step();
	}

	public static string Show(string path)
	{
		switch (Resolve(path))
		{
			case null: return "null";
			case UILabel label: return label.text;
			case UISprite sprite: return sprite.spriteName;
			case GameObject go: return go.activeInHierarchy ? "active" : "inactive";
			case Component c: return c.gameObject.activeInHierarchy ? "active" : "inactive";
			case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
			case object v: return v.ToString();
		}
	}

	// Type[n].member[i].member... : the script's active instance, then its fields, properties or no-argument methods.
	static object Resolve(string path)
	{
		string[] parts = path.Split('.');
		int n = Index(ref parts[0]).FirstOrDefault();
		Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => t.Name == parts[0] && typeof(Component).IsAssignableFrom(t)) ?? throw new ArgumentException("no script " + parts[0]);
		UnityEngine.Object[] active = UnityEngine.Object.FindObjectsOfType(type);
		object v = n < active.Length ? active[n] : n == 0 ? type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public)?.GetValue(null) : null;
		if (v == null) throw new ArgumentException("no active " + parts[0] + "[" + n + "]");
		foreach (string part in parts.Skip(1))
		{
			string name = part;
			int[] index = Index(ref name);
			v = Member(v, name);
			if (index.Length > 0) v = v is System.Collections.IList list && index.Length == 1 ? list[index[0]] : ((Array)v).GetValue(index);
		}
		return v;
	}

	// "name[i,j]" gives name and the indices.
	static int[] Index(ref string part)
	{
		int open = part.IndexOf('[');
		if (open < 0) return new int[0];
		int[] index = part.Substring(open + 1, part.Length - open - 2).Split(',').Select(int.Parse).ToArray();
		part = part.Substring(0, open);
		return index;
	}

	static object Member(object obj, string name)
	{
		Type t = obj?.GetType() ?? throw new ArgumentException("null has no " + name);
		if (t.GetField(name, All) is FieldInfo f) return f.GetValue(obj);
		if (t.GetProperty(name, All) is PropertyInfo p) return p.GetValue(obj);
		if (t.GetMethod(name, All, Type.EmptyTypes) is MethodInfo m) return m.Invoke(obj, null);
		throw new ArgumentException(t.Name + " has no " + name);
	}

	static object Convert(string s, Type t)
	{
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s, true);
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static string[] Words(string line)
	{
		string[] quoted = line.Trim().Split('"');
		return quoted.SelectMany((part, i) => i % 2 == 1 ? new[] { part } : part.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
	}
}
