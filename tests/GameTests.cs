/*
 * xUnit tests drive the example's scenes with the host's typed commands and check the loaded
 * scene, the PlayerPrefs, what the last frame drew and what was logged. Begin restarts the static
 * engine with in-memory prefs before any frame runs, and each Do command then runs its own frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: every test lives in this one class, so they run one at a time.
public class GameTests
{
	List<string> heard = new();

	// Builds the scene as the example does; the prefs are set before its first frame.
	void Begin(string scene, params (string key, int value)[] prefs)
	{
		// No frame has run yet, so prefs set here are already seen by the scene's first Start.
		Program.Begin(scene, null);
		Engine.log = heard.Add;
		foreach (var (key, value) in prefs)
			PlayerPrefs.SetInt(key, value);
	}

	static void Do(params string[] commands)
	{
		foreach (var c in commands)
			Program.Do(c);
	}

	/// <summary>
	/// -1 stands for a key that is not set.
	/// </summary>
	static int[] Prefs(params string[] keys) => keys.Select(k => PlayerPrefs.GetInt(k, -1)).ToArray();
	static bool Shows(string text) => GUI.drawn.Any(s => s.Contains(text));
	static GameObject Find(string name) => GameObject.Find(name);
	static BottleGame Game => (BottleGame)Camera.main.GetComponent(typeof(BottleGame));
	static string Texture(int bottle) => Game.BottlePlane[bottle].renderer.material.mainTexture.name;
	/// <summary>
	/// Swipes sideways from the screen centre by 50 pixels per world unit of the target's x, so a
	/// target at x 2 gives swipe 240 160 340 160.
	/// </summary>
	static string Aim(GameObject target) => $"swipe 240 160 {240 + target.transform.position.x * 50} 160";

	static GameObject Await(string name)
	{
		// Runs up to 4000 frames, about 67 s at full time scale, and returns null if the object
		// never appears.
		for (int i = 0; i < 4000 && Find(name) == null; i++)
			Engine.Frame();
		return Find(name);
	}

	[Fact]
	public void NewGameLoadsMainWithAFreshScore()
	{
		Begin("Startup", ("Score", 9));
		Do("click 200 230");
		Assert.Equal("Main", Engine.scene);
		Assert.Equal(new[] { 0, 1, 50 }, Prefs("Score", "Level", "Target"));
	}

	[Fact]
	public void QuitFromTheMenuKeepsOnlyLevelScoresAndTarget()
	{
		foreach (var quit in new[] { "click 200 270", "escape" })
		{
			Begin("Startup", ("Score", 9), ("Level", 3), ("LevelEndScore", 8), ("HighScore", 7), ("Target", 50));
			Do(quit);
			Assert.True(Engine.quit);
			// Both the quit button and Escape delete Score and keep the other four keys.
			Assert.Equal(new[] { -1, 3, 8, 7, 50 }, Prefs("Score", "Level", "LevelEndScore", "HighScore", "Target"));
		}
	}

	[Fact]
	public void ATapThrowsTheBallTheNextComesAndTheTimerRuns()
	{
		Begin("Main");
		Do("click 240 160", "wait 0.6");
		// After 0.6 s the ball is past the bottles at z 8; by 0.8 s a new one waits at the spawn
		// point, z 3.
		Assert.True(Find("Player(Clone)").transform.position.z > 8);
		Do("wait 0.2");
		Assert.Equal(3, Find("Player(Clone)").transform.position.z);
		Assert.True(Shows("Time : 59"));
	}

	[Fact]
	public void ABallThroughABottleBreaksItAndScores()
	{
		Begin("Main");
		Do("click 240 160", "wait 1");
		Assert.StartsWith("broken", Texture(2));
		Assert.Equal(new[] { 1 }, Prefs("Score"));
		Assert.True(Shows("Score : 1"));
	}

	[Fact]
	public void EachHitInARowScoresOneMoreAndAMissResets()
	{
		Begin("Main");
		// The throws hit bottle 2 at the centre and then bottle 3 at x 2, scoring 1 and then 2, so
		// Score is 3 and the next hit would be worth 3.
		Do("click 240 160", "wait 1", "swipe 240 160 340 160", "wait 1");
		Assert.Equal(new[] { 3, 3 }, Prefs("Score", "IncrementScore"));
		// The centre bottle is already broken, so this throw misses.
		Do("click 240 160", "wait 1");
		Assert.Equal(new[] { 3, 1 }, Prefs("Score", "IncrementScore"));
	}

	[Fact]
	public void FiveBrokenBottlesBringStarsAndANewSet()
	{
		Begin("Main");
		// The five swipes aim at x 0, 2, -2, 4 and -4, breaking bottles 2, 3, 1, 4 and 0 in that
		// order.
		Do("click 240 160", "wait 1", "swipe 240 160 340 160", "wait 1", "swipe 240 160 140 160", "wait 1");
		Do("swipe 240 160 440 160", "wait 1", "swipe 240 160 40 160", "wait 0.6");
		Assert.NotNull(Find("Stars(Clone)"));
		Assert.Contains("sound stars", heard);
		Assert.StartsWith("broken", Texture(0));
		Do("wait 1");
		Assert.All(Enumerable.Range(0, 5), i => Assert.StartsWith("bottle", Texture(i)));
	}

	[Fact]
	public void PauseFreezesTheTimerResumeGoesOnAndQuitKeepsFourPrefs()
	{
		Begin("Main", ("Score", 4), ("Level", 2), ("Target", 50));
		Do("click 240 160", "wait 1");
		// Pauses three ways in turn: the pause button, Escape and the app going to the background;
		// after each, click 200 147 resumes.
		foreach (var pause in new[] { "click 230 283", "escape", "pause" })
		{
			Do(pause);
			float timer = Game.timer;
			Do("wait 2");
			Assert.Equal(timer, Game.timer);
			Do("click 200 147", "wait 1");
			Assert.True(Game.timer < timer);
		}
		Do("escape", "click 200 199");
		Assert.True(Engine.quit);
		Assert.Equal(new[] { -1, 2, 50 }, Prefs("Score", "Level", "Target"));
	}

	[Fact]
	public void TimeUpAfter60sShowsTheSignThenLoadsLevels()
	{
		Begin("Main");
		Do("click 240 160", "wait 60.6");
		// At 60.6 s after the tap the sign is not out yet; by 60.8 s it is.
		Assert.Null(Find("TimeUp(Clone)"));
		Do("wait 0.2");
		Assert.NotNull(Find("TimeUp(Clone)"));
		Assert.Contains("sound timeup", heard);
		Do("wait 1.5");
		Assert.Equal("Levels", Engine.scene);
	}

	[Fact]
	public void ContinueSetsPowerUpsByLevelAndBringsTheScoreBack()
	{
		foreach (var (level, bonus) in new[] { (1, -1), (2, 1) })
		{
			// Level 1 leaves isBonus unset and Level 2 sets it; both turn on shield and bomb and
			// restore LevelEndScore as Score.
			Begin("Startup", ("Level", level), ("LevelEndScore", 12));
			Do("click 200 190");
			Assert.Equal(new[] { 1, 1, bonus, 12 }, Prefs("isShield", "isBomb", "isBonus", "Score"));
			Do("wait 0.1");
			Assert.True(Shows("Score : 12"));
		}
	}

	[Fact]
	public void AShieldSendsTheBallBack()
	{
		Begin("Main", ("Score", 0), ("isShield", 1));
		Do(Aim(Await("Shield(Clone)")), "wait 0.6");
		Assert.True(Find("Player(Clone)").rigidbody.velocity.z < 0);
		Assert.Contains("sound reflect", heard);
		Assert.Equal(new[] { 0 }, Prefs("Score"));
	}

	[Fact]
	public void TheBonusStageLasts30sAndBrokenBottlesComeBack()
	{
		Begin("Main", ("isBonus", 1));
		// With isBonus set, a broken bottle comes back within half a second, and time runs out
		// between 30.6 and 30.8 s after the tap.
		Do("click 240 160", "wait 0.6");
		Assert.StartsWith("broken", Texture(2));
		Do("wait 0.5");
		Assert.StartsWith("bottle", Texture(2));
		Do("wait 29.5");
		Assert.Null(Find("TimeUp(Clone)"));
		Do("wait 0.2");
		Assert.NotNull(Find("TimeUp(Clone)"));
	}

	[Fact]
	public void TheStarsAndTheTimeUpSignFadeAndGoAfter2s()
	{
		Begin("Main");
		Component.Instantiate(Game.stars, new Vector3(), Quaternion.identity);
		Component.Instantiate(Game.TimeupObj, new Vector3(), Quaternion.identity);
		Do("wait 1");
		Assert.True(Find("Stars(Clone)").renderer.material.color.a < 1);
		Assert.True(Find("TimeUp(Clone)").renderer.material.color.a > 0);
		Do("wait 1.1");
		Assert.Null(Find("Stars(Clone)"));
		Assert.Null(Find("TimeUp(Clone)"));
	}

	[Fact]
	public void ABallIntoABombEndsTheLevelASecondLater()
	{
		Begin("Startup", ("Level", 1), ("LevelEndScore", 5));
		Do("click 200 190");
		// The bomb scene loads between 1.3 and 1.5 s after the throw.
		Do(Aim(Await("Bomb(Clone)")), "wait 1.3");
		Assert.Equal("Main", Engine.scene);
		Do("wait 0.2");
		Assert.Equal("BombHit", Engine.scene);
	}

	[Fact]
	public void AfterAPlayedLevelTheMenuOffersContinueWithItsScore()
	{
		Begin("Startup");
		// A new game and one hit give a Score of 1; the 62.5 s wait then covers the 60 s timer and
		// the sign before the Levels menu appears.
		Do("click 200 230", "click 240 160", "wait 62.5");
		Assert.True(Shows("continueStyle"));
		Do("click 200 190", "wait 0.1");
		Assert.True(Shows("Score : 1"));
	}
}
