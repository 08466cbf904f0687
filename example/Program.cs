// The host's part, in place of Unity's player and scene files: builds the scenes with blank
// placeholder art, feeds typed input to the stand-in engine and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	const string Usage = "commands: click X Y, swipe X1 Y1 X2 Y2, escape, wait SECONDS, pause";

	public static void Main(string[] args)
	{
		// Invariant culture makes typed numbers, the prefs file and printed vectors all use a dot
		// for decimals.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.log = Console.WriteLine;
		Begin("Startup", args.Length > 0 ? args[0] : "playerprefs.txt");
		// Begin only builds the scene, so one frame runs first to call Start and fill GUI.drawn
		// through OnGUI before the first Show.
		Engine.Frame();
		Show();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// A missing number (IndexOutOfRangeException) or one that does not parse
			// (FormatException) prints the usage instead of ending the loop, and the screen is
			// still shown after it.
			try
			{
				Do(line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine(Usage);
			}
			Show();
		}
	}

	public static void Begin(string scene, string prefsFile)
	{
		Screen.width = 480;
		Screen.height = 320;
		// Startup, Levels and BombHit share one builder, so each of them brings up the same
		// Startup menu script.
		Engine.scenes["Startup"] = Engine.scenes["Levels"] = Engine.scenes["BombHit"] = Menu;
		Engine.scenes["Main"] = Game;
		Engine.Start(scene, prefsFile);
	}

	// One typed command; X Y are screen pixels from the top-left.
	public static void Do(string line)
	{
		// Runs of spaces are dropped, so an empty line has no first word and falls through to the
		// usage.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float N(int i) => float.Parse(w[i]);
		switch (w.FirstOrDefault())
		{
			// Each Mouse call runs a frame: a click presses and releases at one point, and a swipe
			// releases at its second point.
			case "click": Mouse(N(1), N(2), true); Mouse(N(1), N(2), false); break;
			case "swipe": Mouse(N(1), N(2), true); Mouse(N(3), N(4), false); break;
			case "escape": Input.key = KeyCode.Escape; Engine.Frame(); break;
			// Run turns seconds into whole frames of 1/60 s, so wait 0.6 runs 36 frames.
			case "wait": Engine.Run(N(1)); break;
			case "pause": Engine.Pause(); Engine.Frame(); break;
			default: Console.WriteLine(Usage); break;
		}
	}

	static void Mouse(float x, float y, bool down)
	{
		// Flips y to Input's bottom-left origin: on the 320-high screen a typed y of 50 becomes
		// 270.
		Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		// Down and up hold for this frame only, since Frame resets both.
		Input.down = down;
		Input.up = !down;
		Engine.Frame();
	}

	static void Show()
	{
		foreach (var s in GUI.drawn.Distinct())
			Console.WriteLine("  " + s);
		foreach (var o in Engine.objects)
			Console.WriteLine($"  {o.name} {o.transform.position} {o.renderer?.material.mainTexture?.name}");
	}

	static void Menu()
	{
		var menu = Styled(new GameObject("Menu").AddComponent<Startup>());
		menu.background = Tex("background");
		menu.shieldLevel = 1;
		menu.bombLevel = 1;
		menu.bonusLevelInterval = 2;
	}

	// The camera at the origin looks along +z at five bottles 8 ahead; the ball waits 3 ahead, at the screen's centre.
	static void Game()
	{
		// BottleGame, Camera and an AudioSource share the camera object, so messages sent to
		// Camera.mainCamera reach BottleGame.
		var camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		var game = Styled(camera.AddComponent<BottleGame>());
		game.Bottels = Enumerable.Range(0, 3).Select(i => Tex("bottle" + i)).ToArray();
		game.BrokenBottels = Enumerable.Range(0, 3).Select(i => Tex("broken" + i)).ToArray();
		game.BrokenBottelsAnimation = Enumerable.Range(0, 3).Select(i => new Material { mainTexture = Tex("breaking" + i) }).ToArray();
		game.maxBottle = 5;
		game.BottlePlane = Enumerable.Range(0, game.maxBottle).Select(i =>
		{
			// Bottle i stands at x = 2i - 4, giving -4, -2, 0, 2 and 4; each is 1.5 wide, so the
			// 0.5 gaps between them hold no collider.
			var bottle = Box("Bottle" + i, new Vector3(2 * i - 4, 0, 8), 1.5f, 3, 0.5f);
			bottle.AddComponent<Renderer>();
			bottle.AddComponent<BottleColider>().index = i;
			return bottle;
		}).ToArray();
		game.SpwanPoint = new GameObject("SpawnPoint").transform;
		game.SpwanPoint.position = new Vector3(0, 0, 3);
		game.timeupPos = new GameObject("TimeupPos").transform;
		game.timeupPos.position = new Vector3(0, 1, 6);
		// Prefab takes each template off the scene list, so it runs no Start, Update or triggers
		// until a script clones it with Instantiate.
		game.Player = Prefab(Box("Player", new Vector3(), 0.5f, 0.5f, 0.5f));
		game.Player.AddComponent<Player>();
		game.Player.AddComponent<Rigidbody>();
		game.shield = Prefab(Box("Shield", new Vector3(), 1.5f, 3, 1));
		game.shield.AddComponent<Shield>().reflectSound = new AudioClip { name = "reflect" };
		game.shield.AddComponent<AudioSource>();
		game.bombObj = Prefab(Box("Bomb", new Vector3(), 1.5f, 2.5f, 0.5f));
		game.bombObj.AddComponent<Bomb>();
		game.stars = Prefab(Painted("Stars", "stars"));
		game.stars.AddComponent<Popup>();
		game.BrokeAnimation = Prefab(new GameObject("BrokeAnimation"));
		game.BrokeAnimation.AddComponent<Renderer>();
		game.TimeupObj = Prefab(Painted("TimeUp", "timeup"));
		game.TimeupObj.AddComponent<TimeUP>();
		game.timeAudio = new AudioClip { name = "timeup" };
		game.starSound = new AudioClip { name = "stars" };
		// The walls span z 10 to 11 and z -2 to -1, beyond the bottles and behind the camera.
		Box("Wall", new Vector3(0, 0, 10.5f), 40, 40, 1).AddComponent<PlayerDestroy>();
		Box("Wall", new Vector3(0, 0, -1.5f), 40, 40, 1).AddComponent<PlayerDestroy>();
	}

	// Fills each GUIStyle field with a style named after it.
	static T Styled<T>(T script)
	{
		// Only public fields declared as GUIStyle on T are filled, each with a font that already
		// holds a material.
		foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GUIStyle)))
			f.SetValue(script, new GUIStyle { name = f.Name, font = new Font { material = new Material() } });
		return script;
	}

	static Texture2D Tex(string name) => new Texture2D { name = name };

	static GameObject Box(string name, Vector3 position, float width, float height, float depth)
	{
		var o = new GameObject(name);
		o.transform.position = position;
		o.AddComponent<Collider>().size = new Vector3(width, height, depth);
		return o;
	}

	static GameObject Painted(string name, string texture)
	{
		var o = new GameObject(name);
		o.AddComponent<Renderer>().material = new Material { mainTexture = Tex(texture) };
		return o;
	}

	static GameObject Prefab(GameObject o)
	{
		Engine.objects.Remove(o);
		return o;
	}
}
