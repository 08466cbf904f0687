// Stand-in for Unity: the engine's frame loop, messages, coroutines and trigger physics,
// and the host-facing part (scenes, frames, input, what was drawn and played).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
	public const float step = 1 / 60f;
	public static Dictionary<string, Action> scenes = new();
	public static List<GameObject> objects = new();
	public static string scene;
	public static bool quit;
	public static Action<string> log = s => { };
	internal static string level;
	internal static System.Random rng;
	internal static List<GameObject> doomed = new();
	static List<Routine> routines = new();
	static HashSet<(Collider, Collider)> touching = new();

	class Routine { public MonoBehaviour owner; public IEnumerator e; public float at; }

	// Starts afresh in the named scene; prefs live in prefsFile, or in memory when it is null.
	public static void Start(string name, string prefsFile)
	{
		Time.time = Time.realtimeSinceStartup = 0;
		Time.timeScale = 1;
		rng = new System.Random(1);
		quit = false;
		level = null;
		PlayerPrefs.Open(prefsFile);
		Load(name);
	}

	static void Load(string name)
	{
		objects.Clear();
		doomed.Clear();
		routines.Clear();
		touching.Clear();
		GUI.drawn.Clear();
		scene = name;
		log("load " + name);
		scenes[name]();
	}

	public static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

	public static void Run(float seconds)
	{
		for (int i = (int)Math.Round(seconds / step); i > 0 && !quit; i--)
			Frame();
	}

	// The app went to the background.
	public static void Pause()
	{
		// A pause handler with a bool parameter gets false here, because reflection turns null
		// into a default value; Unity passes true when the app is paused.
		foreach (var o in objects.ToList())
			Send(o, "OnApplicationPause", null);
	}

	public static void Frame()
	{
		Time.deltaTime = step * Time.timeScale;
		Time.time += Time.deltaTime;
		Time.realtimeSinceStartup += step;
		// No gravity acts here, whereas Unity's Rigidbody falls under gravity by default.
		foreach (var body in All<Rigidbody>())
			body.transform.position += body.velocity * Time.deltaTime;
		var colliders = All<Collider>();
		var now = new HashSet<(Collider, Collider)>();
		for (int i = 0; i < colliders.Count; i++)
			for (int j = i + 1; j < colliders.Count; j++)
			{
				Collider a = colliders[i], b = colliders[j];
				// Any overlap with a rigidbody on either side is reported as OnTriggerEnter; Unity
				// also needs one of the two colliders marked isTrigger.
				if ((a.rigidbody == null && b.rigidbody == null) || !a.Overlaps(b))
					continue;
				if (now.Add((a, b)) && !touching.Contains((a, b)))
				{
					Send(a.gameObject, "OnTriggerEnter", b);
					Send(b.gameObject, "OnTriggerEnter", a);
				}
			}
		touching = now;
		var live = All<MonoBehaviour>();
		foreach (var b in live.Where(b => !b.started))
		{
			b.started = true;
			Call(b, "Start", null);
		}
		foreach (var b in live)
			Call(b, "Update", null);
		foreach (var r in routines.ToList())
			if (!objects.Contains(r.owner.gameObject))
				routines.Remove(r);
			else if (Time.time >= r.at)
				Step(r);
		foreach (var b in live)
			Call(b, "LateUpdate", null);
		GUI.drawn.Clear();
		foreach (var b in live)
			Call(b, "OnGUI", null);
		objects.RemoveAll(doomed.Contains);
		doomed.Clear();
		Input.down = Input.up = false;
		Input.key = null;
		if (level != null)
			Load(level);
		level = null;
	}

	internal static void Send(GameObject o, string message, object value)
	{
		foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
			Call(b, message, value);
	}

	static void Call(MonoBehaviour b, string message, object value)
	{
		var m = b.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (m != null && m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator e)
			Begin(b, e);
	}

	internal static void Begin(MonoBehaviour owner, IEnumerator e)
	{
		var r = new Routine { owner = owner, e = e };
		routines.Add(r);
		Step(r);
	}

	static void Step(Routine r)
	{
		if (r.e.MoveNext())
			r.at = Time.time + ((r.e.Current as WaitForSeconds)?.seconds ?? 0);
		else
			routines.Remove(r);
	}
}
