/*
 * Plays the game end to end. Each test sends commands through Example.Do or steps single frames
 * with Engine.Frame, then checks two things: the one-line Example.Status string and what the stubs
 * printed to Console (sounds, opened URLs, errors and the services' log lines). The stubs keep
 * static state (Console, Time, PlayerPrefs, Input), so tests may not run in parallel. Each test's
 * constructor therefore rebuilds the run from scratch before the test starts.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh through the example's level and plays it.
public class GameTests
{
	/// <summary>
	/// Collects everything the stubs write, so Out and Count can read the game's side effects as
	/// text.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// Console.SetOut replaces the writer for the whole process, so only one test can capture
		// at a time.
		Console.SetOut(output);
		// A new run of the app: the sign-in service starts again.
		typeof(SquirrelGameService).GetField("initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Example.Load(0);
	}

	static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Example.Do(command);
	}

	/// <summary>
	/// A space-separated list of fields in the order t, title, tutorial, score, paused, gameover,
	/// squirrel, pole; tests match substrings, and index 5 is the gameover field.
	/// </summary>
	static string Status { get { return Example.Status(); } }
	static Vector3 Squirrel { get { return PlayerControl.instance.transform.position; } }
	static GameController Game { get { return GameObject.Find("GameController").GetComponent<GameController>(); } }
	/// <summary>
	/// Counts only poles with x above -1000; the rest are not treated as in play.
	/// </summary>
	static Transform[] Poles { get { return UnityEngine.Object.FindObjectsOfType<PoleControl>().Select(p => p.transform).Where(p => p.position.x > -1000f).ToArray(); } }
	string Out { get { return output.ToString(); } }
	void Clear() { output.GetStringBuilder().Clear(); }
	/// <summary>
	/// Counts matching lines, not matches: a line holding the text twice counts once.
	/// </summary>
	int Count(string line) { return Out.Split('\n').Count(l => l.Contains(line)); }

	static void StartRun() { Do("click Play", "wait 0.5", "tap"); }

	// Taps whenever the squirrel falls below the gap ahead plus offset, until done or the run ends.
	static void Fly(Func<bool> done, float offset = -3f)
	{
		// Game time 100 caps the loop, so a squirrel that never dies cannot keep it running
		// forever.
		while (!done() && Status.Contains("gameover=off") && Time.time < 100f)
		{
			// A pole stays the target until the squirrel is 2 units past it, so it is not dropped
			// while still overhead.
			Transform pole = Poles.Where(p => p.position.x > Squirrel.x - 2f).OrderBy(p => p.position.x).FirstOrDefault();
			// Taps only while falling and below the target height, which never goes under -7: a
			// pole at y -6 with offset -3 gives -9, so the target is -7.
			if (PlayerControl.instance.rigidbody.velocity.y <= 0f && Squirrel.y < Math.Max((pole == null ? 0f : pole.position.y) + offset, -7f))
				Do("tap");
			else
				Engine.Frame();
		}
	}

	/// <summary>
	/// Never taps; gives up after 600 frames, then fails if the run has still not ended.
	/// </summary>
	static void Die()
	{
		for (int frame = 0; frame < 600 && Status.Contains("gameover=off"); frame++)
			Engine.Frame();
		Assert.DoesNotContain("gameover=off", Status);
	}

	[Fact]
	public void StartsOnTheTitleScreen()
	{
		Assert.StartsWith("t=0.02 title=on tutorial=off score=off paused=no gameover=off squirrel=0.0,0.0 pole=none", Status);
		Assert.Contains("Play Games: silent sign-in", Out);
		Assert.Contains("PlayHaven: notification opened", Out);
		Assert.Contains("PlayHaven: content requested for placement always", Out);
		float midPole = Game.Background.midPole1.position.x;
		Do("wait 3");
		Assert.Contains("Play Games: no account signed in", Out);
		Assert.Contains("plays Single Flap", Out);
		Assert.Equal(6f, Squirrel.x, 1);
		// The camera leads the squirrel by 2.5 in x.
		Assert.Equal(Squirrel.x + 2.5f, GameObject.Find("Main Camera").transform.position.x, 2);
		Assert.True(Game.Background.midPole1.position.x > midPole + 900f);
	}

	[Fact]
	public void PlayFadesTheTitleOutAndTheTutorialIn()
	{
		Do("click Play");
		// Right after Play the Scores button stops taking clicks and the TAP label starts fully
		// transparent; it reaches full opacity within a second.
		Assert.False(GameObject.Find("Scores").GetComponent<BoxCollider>().enabled);
		Assert.Equal(0f, GameObject.Find("TAP").GetComponent<UILabel>().color.a);
		Do("wait 1");
		Assert.Contains("title=off tutorial=on", Status);
		Assert.Equal(1f, GameObject.Find("TAP").GetComponent<UILabel>().color.a);
	}

	[Fact]
	public void ScoresSignsInThenShowsTheLeaderboard()
	{
		Do("click Scores");
		Assert.Contains("Play Games: sign-in prompt", Out);
		Assert.DoesNotContain("leaderboard", Out);
		Do("wait 0.1");
		Assert.Contains("Play Games: signed in", Out);
		// The first click signs in, then shows the board; a second click shows it again without a
		// second prompt.
		Assert.Equal(1, Count("Play Games: leaderboard YOUR_LEADERBOARD_ID"));
		Do("click Scores");
		Assert.Equal(2, Count("Play Games: leaderboard YOUR_LEADERBOARD_ID"));
		Assert.Equal(1, Count("sign-in prompt"));
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Do("click Rate");
		Assert.Contains("Open URL: market://details?id=com.nordatra.fatsquirrel", Out);
	}

	[Fact]
	public void FirstTouchStartsTheRun()
	{
		StartRun();
		Assert.Contains("tutorial=off score=0", Status);
		Assert.NotNull(GameObject.Find("PauseButton"));
		Transform pole = Assert.Single(Poles);
		// A new pole is placed about 20 units ahead of the squirrel (checked to whole units).
		Assert.Equal(Squirrel.x + 20f, pole.position.x, 0);
		Do("tap", "wait 0.1", "tap");
		// Taps after the first spawn no further pole.
		Assert.Same(pole, Assert.Single(Poles));
	}

	[Fact]
	public void TouchFlapsAndHoldingKeepsFlapping()
	{
		StartRun();
		// Lets the squirrel sink below 0 first, so the upward speed of the flap stands out.
		while (Squirrel.y > 0f)
			Engine.Frame();
		Clear();
		Do("press", "wait 0.1");
		Assert.True(PlayerControl.instance.rigidbody.velocity.y > 10f);
		Assert.Contains("plays Single Flap", Out);
		Do("wait 0.4");
		Assert.Contains("plays Multi Flap", Out);
		Clear();
		Do("release");
		Assert.Contains("plays Idle", Out);
		Clear();
		// Holding for 2 seconds ends in Idle and falling, so a long hold stops flapping.
		Do("press", "wait 2");
		Assert.Contains("plays Idle", Out);
		Assert.True(PlayerControl.instance.rigidbody.velocity.y < 0f);
	}

	[Fact]
	public void PolesKeepComing()
	{
		StartRun();
		int spawns = 1;
		float newest = Poles[0].position.x;
		Fly(() =>
		{
			float ahead = Poles.Max(p => p.position.x);
			// A new largest x counts as a spawn, each one 19.8 to 20 units ahead of the squirrel.
			if (ahead != newest)
			{
				spawns++;
				newest = ahead;
				Assert.InRange(ahead - Squirrel.x, 19.8f, 20f);
			}
			// The newest pole stays at least 12.8 units ahead, and every gap height stays within
			// ±6.2.
			Assert.True(newest - Squirrel.x >= 12.8f);
			Assert.All(Poles, p => Assert.InRange(p.position.y, -6.2f, 6.2f));
			return spawns == 4;
		});
		Assert.Equal(4, spawns);
	}

	[Fact]
	public void PassingAGapScoresAPoint()
	{
		StartRun();
		Fly(() => Status.Contains("score=1"));
		Assert.Contains("Sound: point voice", Out);
		Do("wait 0.2");
		// The score label grows past 1.2 shortly after a point.
		Assert.True(GameObject.Find("Score").transform.localScale.x > 1.2f);
	}

	[Fact]
	public void HittingAPoleEndsTheRun()
	{
		StartRun();
		// Offset 5 keeps the squirrel about five units above each gap, so it runs into a pole.
		Fly(() => false, 5f);
		Assert.Contains("Sound: hit fx", Out);
		Assert.Contains("plays DEAD", Out);
		Assert.Contains("Sound: dead voice", Out);
		Assert.False(Game.Background.enabled);
		Do("wait 1.5");
		// The gameover field reads score, best, medal.
		Assert.Contains("score=off paused=no gameover=0,0,none", Status);
		Assert.True(GameObject.Find("Ok").GetComponent<UIButton>().enabled);
	}

	[Fact]
	public void OnlyABeatenBestIsSavedAndPosted()
	{
		// Signs in first, so the best score can be posted.
		Do("click Scores", "wait 0.1", "click Play", "wait 0.5", "tap");
		Game.AddPoint();
		Game.AddPoint();
		Die();
		Assert.Equal(2, PlayerPrefs.GetInt("topscore", 0));
		Assert.Contains("Play Games: score 2 posted to YOUR_LEADERBOARD_ID", Out);
		Do("wait 2", "click Ok");
		StartRun();
		Game.AddPoint();
		Die();
		// A worse second run keeps the best at 2 and posts nothing new.
		Assert.Contains("gameover=1,2,none", Status);
		Assert.Equal(2, PlayerPrefs.GetInt("topscore", 0));
		Assert.Equal(1, Count("posted"));
	}

	[Fact]
	public void RestartGoesBackToTheTitleWithTheBestKept()
	{
		StartRun();
		Game.AddPoint();
		Die();
		Do("wait 8");
		// Waiting alone does not reach the second placement; only the back key does.
		Assert.DoesNotContain("placement second", Out);
		Do("escape", "wait 0.1");
		Assert.Contains("title=on tutorial=off score=off paused=no gameover=off", Status);
		Assert.Contains("PlayHaven: content requested for placement second", Out);
		Assert.Equal(1, PlayerPrefs.GetInt("topscore", 0));
	}

	[Fact]
	public void PauseAndTheBackKey()
	{
		StartRun();
		Do("click PauseButton");
		Assert.Contains("paused=yes", Status);
		Vector3 paused = Squirrel;
		Do("wait 1");
		Assert.Equal(paused, Squirrel);
		Do("escape");
		Assert.Contains("paused=no", Status);
		Do("escape");
		Assert.Contains("paused=yes", Status);
		Do("click PauseButton");
		Assert.Contains("paused=no", Status);

		// From the title screen the back key quits the app.
		Example.Load(0);
		Do("escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ShareButtonsOpenTheirPages()
	{
		StartRun();
		Die();
		Do("click Twitter", "click Facebook");
		Assert.Contains("Open URL: http://twitter.com/intent/tweet?text=", Out);
		Assert.Contains("Open URL: https://m.facebook.com/dialog/feed?", Out);
	}

	[Theory]
	[InlineData(9, "none")]
	[InlineData(10, "Medal_Bronze")]
	[InlineData(20, "Medal_Silver")]
	[InlineData(50, "Medal_Gold")]
	[InlineData(100, "Medal_Platinum")]
	public void MedalFollowsTheScore(int points, string medal)
	{
		StartRun();
		for (int i = 0; i < points; i++)
			Game.AddPoint();
		Die();
		Assert.Contains("Sound: dead fx", Out);
		Assert.True(Squirrel.y > -11f);
		Assert.Contains("gameover=" + points + "," + points + "," + medal, Status);
	}

	[Fact]
	public void OnePointPerGapAndNoneAfterTheRunEnds()
	{
		StartRun();
		Transform first = Poles[0];
		Fly(() => Squirrel.x > first.position.x + 3f);
		Assert.Contains("score=1 ", Status);
		Die();
		// Takes the gameover field (index 5) to compare it after a late point.
		string gameOver = Status.Split(' ')[5];
		Clear();
		Game.AddPoint();
		Assert.Equal(gameOver, Status.Split(' ')[5]);
		Assert.DoesNotContain("point voice", Out);
	}

	[Fact]
	public void PoolHandsOutTheFarthestBackPole()
	{
		StartRun();
		Transform first = Poles[0];
		// Stops once five poles exist and the first pole is again the farthest ahead, so it has
		// been reused rather than a new one made.
		Fly(() => Poles.Length == 5 && first.position.x == Poles.Max(p => p.position.x));
		Assert.Equal(5, Poles.Length);
		Assert.Equal(Squirrel.x + 20f, first.position.x, 0);
	}

	[Fact]
	public void GameOverButtonsTakeNoClickBeforeTheFade()
	{
		StartRun();
		Die();
		// Half a second after the game ends, Ok is ignored; after another half second it returns
		// to the title.
		Do("wait 0.5", "click Ok");
		Assert.Contains("gameover=0,0", Status);
		Do("wait 0.5", "click Ok");
		Assert.Contains("title=on", Status);
	}

	[Fact]
	public void TouchOnTheTitleOrWhilePausedDoesNothing()
	{
		Do("tap", "wait 1");
		Assert.Contains("score=off", Status);
		Assert.Contains("pole=none", Status);
		StartRun();
		while (Squirrel.y > 0f)
			Engine.Frame();
		Do("escape");
		Clear();
		// While paused, a tap does not flap, nor does it do so once the back key resumes the run.
		Do("tap", "escape", "wait 0.05");
		Assert.DoesNotContain("plays Single Flap", Out);
	}
}
