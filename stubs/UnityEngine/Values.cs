// Stand-in for Unity: values, assets, time, input, GUI, PlayerPrefs and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
	public static Vector3 operator /(Vector3 a, float k) => new Vector3(a.x / k, a.y / k, a.z / k);
	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

// A rotation kept as its Euler angles in degrees.
public struct Quaternion
{
	public Vector3 eulerAngles;
	public static Quaternion identity => new Quaternion();
	public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color red => new Color(1, 0, 0, 1);
}

public struct Rect
{
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public enum KeyCode { Escape }
public enum ForceMode { Impulse }

public static class Mathf
{
	public const float Infinity = float.PositiveInfinity;
	public static int FloorToInt(float f) => (int)Math.Floor(f);
}

public static class Random
{
	/// <summary>
	/// Seeded with 1 at each Start, so every run repeats, unlike Unity's varying seed.
	/// </summary>
	public static int Range(int min, int max) => Engine.rng.Next(min, max);
}

// A fixed step of 1/60 s; time and deltaTime are scaled by timeScale.
public static class Time
{
	public static float time, deltaTime, realtimeSinceStartup, timeScale = 1;
}

public static class Screen
{
	public static int width, height;
}

public class WaitForSeconds
{
	public float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Texture { public string name; }
public class Texture2D : Texture { }
public class AudioClip { public string name; }
public class Font { public Material material; }
public class GUIStyle { public string name; public Font font; }

public class Material
{
	public Texture mainTexture;
	public Color color = new Color(1, 1, 1, 1);
	public Material() { }
	public Material(Material source) { mainTexture = source.mainTexture; color = source.color; }
	// Only the main colour is kept.
	public void SetColor(int nameID, Color value) => color = value;
}

// The host sets these for the frame; mousePosition has its origin bottom-left.
public static class Input
{
	public static Vector3 mousePosition;
	public static bool down, up;
	public static KeyCode? key;
	/// <summary>
	/// The button name is ignored: any name reports the host's one mouse button.
	/// </summary>
	public static bool GetButtonDown(string buttonName) => down;
	public static bool GetButtonUp(string buttonName) => up;
	public static bool GetKey(KeyCode k) => key == k;
}

// Keeps what the frame drew for the host: label texts, "[style x,y wxh]" for buttons, "<name>" for textures.
public static class GUI
{
	public static List<string> drawn = new();
	static Stack<Rect> groups = new();

	public static void BeginGroup(Rect r) => groups.Push(r);
	public static void EndGroup() => groups.Pop();
	public static void Label(Rect r, string text, GUIStyle style) => drawn.Add(text);
	public static void DrawTexture(Rect r, Texture image) => drawn.Add("<" + image.name + ">");

	// True on the frame the mouse is released inside the rect (top-left origin).
	public static bool Button(Rect r, string text, GUIStyle style)
	{
		float x = r.x + groups.Sum(g => g.x), y = r.y + groups.Sum(g => g.y);
		float mx = Input.mousePosition.x, my = Screen.height - Input.mousePosition.y;
		drawn.Add($"[{style.name} {x:0},{y:0} {r.width:0}x{r.height:0}]");
		return Input.up && mx >= x && mx < x + r.width && my >= y && my < y + r.height;
	}
}

// Kept in a plain text file of key=value lines, or in memory when the host names none.
public static class PlayerPrefs
{
	static Dictionary<string, float> values = new();
	static string file;

	public static void Open(string path)
	{
		file = path;
		values.Clear();
		if (file != null && File.Exists(file))
			foreach (var kv in File.ReadAllLines(file).Select(l => l.Split('=')))
				values[kv[0]] = float.Parse(kv[1]);
	}

	public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
	public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
	public static void SetInt(string key, int value) => SetFloat(key, value);
	/// <summary>
	/// Writes the file on every change, where Unity writes on quit or PlayerPrefs.Save.
	/// </summary>
	public static void SetFloat(string key, float value) { values[key] = value; Save(); }
	public static void DeleteAll() { values.Clear(); Save(); }

	static void Save()
	{
		if (file != null)
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
	}
}

public static class Application
{
	// At the end of the frame the scene's objects go and the host builds the named scene.
	public static void LoadLevel(string name) => Engine.level = name;
	public static void Quit() => Engine.quit = true;
}
