/*
 * Drives the level through Program.Tap and Engine frames, then checks what GUI recorded, the saved
 * PlayerPrefs values and the lines printed for sounds, animations, instantiations and opened
 * pages. xUnit makes a new instance per test, whose constructor points Console at a fresh writer,
 * so Count sees only that test's prints. Engine, PlayerPrefs, Input and Time are static and carry
 * over between tests, so Begin resets saved values and inputs, and elapsed time is measured from
 * start, not zero.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test builds TestLevel afresh, as the start does, and plays it with the engine stand-in's frames and taps.
public class LevelTests {

	StringWriter printed = new StringWriter();
	float start;

	public LevelTests () { Console.SetOut(printed); }

	/// <summary>
	/// Every saved value is set, even to 0, after DeleteAll, so each build starts from a known
	/// state; the single frame at the end sends Start to the new behaviours and draws the first
	/// GUI.
	/// </summary>
	void Begin (int score = 0, int wizards = 0, int rating = 0, int repeat = 0) {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Player Score", score);
		PlayerPrefs.SetInt("Wizzard Count", wizards);
		PlayerPrefs.SetInt("Rating", rating);
		PlayerPrefs.SetInt("RatingRepeat", repeat);
		Input.acceleration = new Vector3();
		Input.horizontal = 0;
		TestLevel.Start();
		start = Time.time;
		Engine.Frame();
	}

	static void Win () {
		// Destroyed rings go at the end of the first of the five 0.02 s frames that Run(0.1f)
		// plays; the remaining frames let the level react to having no rings.
		foreach (GameObject ring in Rings()) UnityEngine.Object.Destroy(ring);
		Engine.Run(0.1f);
	}

	static GameObject[] Named (string name) { return Engine.scene.Where(g => g.name == name).ToArray(); }
	static GameObject[] Rings () { return Engine.scene.Where(g => g.name.StartsWith("Ring") && g.rigidbody != null).ToArray(); }
	static string[] Drawn () { return GUI.drawn.Select(d => d.text).ToArray(); }
	/// <summary>
	/// The timer is taken as the item drawn right after the TimerBack texture; if TimerBack is not
	/// drawn, FindIndex gives -1 and this reads the first item.
	/// </summary>
	static GUI.Drawn Timer () { return GUI.drawn[GUI.drawn.FindIndex(d => d.text == "TimerBack") + 1]; }
	static int Pref (string key) { return PlayerPrefs.GetInt(key); }
	/// <summary>
	/// Splitting gives one more piece than there are matches: "a x b x" split on "x" is three
	/// pieces, so two.
	/// </summary>
	int Count (string text) { return printed.ToString().Split(text).Length - 1; }
	/// <summary>
	/// Truncated toward zero: with maxTime 146 and 10.52 s since Begin, 135.48 gives "135".
	/// </summary>
	string TimerAfter (float maxTime) { return ((int)(maxTime - (Time.time - start))).ToString(); }

	[Fact]
	public void LevelStartsWithPushedRingsAndTimerForTheScore () {
		Begin(score: 2);
		Assert.Equal("120", Timer().text);
		Assert.Equal(3, Rings().Length);
		Assert.All(Rings(), r => { Assert.Matches(@"^Ring[123]\(Clone\)$", r.name); Assert.True(r.rigidbody.velocity.z > 0.5f); });
	}

	[Fact]
	public void HudCountsDownFadesToRedAndFillsRingIcons () {
		Begin();
		Engine.Run(0.5f);
		Assert.Contains("-1°C", Drawn());
		// Two rings out in one step give 5 seconds, not 10.
		UnityEngine.Object.Destroy(Rings()[0]);
		UnityEngine.Object.Destroy(Rings()[1]);
		Engine.Run(10);
		Assert.DoesNotContain("-1°C", Drawn());
		Assert.Equal(1, Count("sound Blizzard"));
		Assert.Equal(TimerAfter(146), Timer().text);
		Assert.Equal((146 - (Time.time - start))/146, Timer().color.g, 3);
		Assert.Equal(new[] { "RingFull", "RingFull", "RingEmpty" }, Drawn().Where(t => t.StartsWith("Ring")));
	}

	[Fact]
	public void RingBeyondTheFieldIsPutBackAtTheStart () {
		Begin();
		GameObject ring = Rings()[0];
		ring.transform.position = new Vector3(20, 0, 10);
		Engine.Frame();
		Assert.True(Vector3.Distance(ring.transform.position, Named("StartPt")[0].transform.position) < 0.1f);
	}

	[Fact]
	public void CannonTapPushesEveryRingAwayFromIt () {
		Begin();
		Vector3 cannon = Named("CannonLeft")[0].transform.position;
		// Stopping the rings first means any velocity after the tap comes from the cannon, so its
		// dot product with the offset from the cannon shows the push direction.
		foreach (GameObject ring in Rings()) ring.rigidbody.velocity = new Vector3();
		Program.Tap(10, 85);
		Assert.All(Rings(), r => Assert.True(Vector3.Dot(r.rigidbody.velocity, r.transform.position - cannon) > 0));
		Assert.Equal(1, Count("Instantiate SnowEffect(Clone)"));
		Assert.Equal(1, Count("CannonLeft: animation PUSH"));
		Assert.Equal(1, Count("RingGenerator: sound CannonSound"));
	}

	[Fact]
	public void CannonIgnoresTapsWithinShootSpeedAndWhilePaused () {
		Begin();
		Program.Tap(10, 85);
		// The second tap comes 21 frames (0.42 s) after the first and should be ignored; the
		// third, 32 frames (0.64 s) after, should fire.
		Engine.Run(0.4f);
		Program.Tap(10, 85);
		Assert.Equal(1, Count("PUSH"));
		Engine.Run(0.2f);
		Program.Tap(10, 85);
		Assert.Equal(2, Count("PUSH"));
		Win();
		Engine.Run(1);
		Program.Tap(10, 85);
		Assert.Equal(2, Count("PUSH"));
	}

	[Fact]
	public void RingHeldInTheExitIsDestroyedAndTheTimerGainsFiveSeconds () {
		Begin();
		GameObject ring = Rings()[0];
		ring.rigidbody.velocity = new Vector3();
		ring.transform.position = Named("Exit")[0].transform.position;
		Engine.Run(0.9f);
		// 0.9 s should be too short and 1.1 s enough, either side of MaxEntryTime 1; the ring sits
		// at the exit's centre, well inside the 2 units at which spheres touch.
		Assert.True(ring != null);
		Engine.Run(0.2f);
		Assert.True(ring == null);
		Assert.Equal(1, Count("Instantiate ExitEffect(Clone)"));
		Assert.Equal(TimerAfter(146), Timer().text);
	}

	[Fact]
	public void WinPausesAndNextRaisesTheSavedValuesAndReloads () {
		Begin();
		Win();
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Count("RingGenerator: sound Victory"));
		Program.Tap(50, 75);
		// The reload LoadLevel asks for happens at the end of the tap's frame; this frame runs
		// Start on the new build and draws the GUI that Timer reads.
		Engine.Frame();
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Pref("Player Score"), Pref("RatingRepeat"), Pref("Wizzard Count") });
		Assert.Equal("130", Timer().text);
	}

	[Fact]
	public void NextKeepsWizzardCountAtFive () {
		Begin(wizards: 5);
		Win();
		Program.Tap(50, 75);
		Assert.Equal(5, Pref("Wizzard Count"));
	}

	[Fact]
	public void RatingPromptYesRatesAndOpensTheStore () {
		Begin(score: 3, repeat: 4);
		Win();
		Assert.Contains("RateLabel", Drawn());
		Assert.DoesNotContain("Next", Drawn());
		Program.Tap(62, 55);
		Engine.Frame();
		Assert.Equal(1, Pref("Rating"));
		Assert.Equal(1, Count("open https://"));
		Assert.DoesNotContain("RateLabel", Drawn());
		Assert.Contains("Next", Drawn());
	}

	[Fact]
	public void RatingPromptNoResetsTheRepeatAndComesOnlyAfterThreeWins () {
		Begin(score: 3, repeat: 4);
		Win();
		Program.Tap(38, 55);
		Engine.Frame();
		Assert.Equal(new[] { 0, 0 }, new[] { Pref("Rating"), Pref("RatingRepeat") });
		Assert.Contains("Next", Drawn());
		Begin(score: 2, repeat: 4);
		Win();
		Assert.DoesNotContain("RateLabel", Drawn());
	}

	[Fact]
	public void TimeRunningOutLosesResetsPausesAndReplayReloads () {
		Begin(score: 13, wizards: 2);
		Engine.Run(11);
		Assert.Equal(1, Count("Instantiate FreezeEffect(Clone)"));
		Assert.Empty(Named("Wall"));
		Assert.Equal(new[] { 0, 0 }, new[] { Pref("Player Score"), Pref("Wizzard Count") });
		Assert.DoesNotContain("Merry Christmas and Happy New Year!!!", Drawn());
		Engine.Run(1.4f);
		Assert.Equal(1, Time.timeScale);
		Engine.Run(0.2f);
		Assert.Equal(0, Time.timeScale);
		Program.Tap(50, 50);
		Engine.Frame();
		Assert.Equal("140", Timer().text);
	}

	[Fact]
	public void LosingWithLessThanTenSecondsShowsTheGreeting () {
		Begin(score: 14);
		Engine.Run(1.1f);
		Assert.Contains("Merry Christmas and Happy New Year!!!", Drawn());
		Assert.Equal(1, Count("RingGenerator: sound Victory"));
	}

	[Fact]
	public void WizardTapSpendsABonusToDestroyTheObstacle () {
		Begin(wizards: 1, rating: 1);
		Engine.Frame();
		Assert.Equal(new[] { "Wizard", "Wizard", "NoWizard", "NoWizard", "NoWizard" }, Drawn().Where(t => t.EndsWith("Wizard")));
		Program.Tap(50, 50);
		Assert.Empty(Named("Obstacle"));
		Assert.Equal(1, Count("Instantiate DestroyEffect(Clone)"));
		Assert.Equal(0, Pref("Wizzard Count"));
	}

	[Fact]
	public void WizardTapWithoutABonusLeavesTheObstacle () {
		Begin();
		Engine.Frame();
		Program.Tap(50, 50);
		Assert.Single(Named("Obstacle"));
	}

	[Fact]
	public void CameraTiltsWithTheAccelerometerElseTheKeyboard () {
		Begin();
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Input.horizontal = -1;
		Engine.Run(3);
		// With both inputs set, the accelerometer is expected to win over the key's -1; zeroing it
		// hands control to the key, which turns the roll the other way.
		Assert.True(Camera.main.transform.rotation.z > 0.1f);
		Input.acceleration = new Vector3();
		Engine.Run(3);
		Assert.True(Camera.main.transform.rotation.z < -0.1f);
	}

	[Fact]
	public void VibrationShakesTheCameraThenPutsItBack () {
		Begin();
		Program.Tap(5, 45);
		Program.Tap(5, 45);
		// The shake may show in the tap's frame or the next, so either passes.
		bool shook = Camera.main.transform.position.magnitude > 0;
		Engine.Frame();
		Assert.True(shook || Camera.main.transform.position.magnitude > 0);
		Assert.Equal(2, Count("Camera: sound VibroSound"));
		Engine.Run(0.2f);
		Assert.Equal(new Vector3(), Camera.main.transform.position);
	}

	[Fact]
	public void FreezeComesAfterMinTimeOverScoreFromLevelStartAndClears () {
		Begin(score: 1);
		Engine.Run(16);
		Application.LoadLevel("TestLevel");
		Engine.Frame();
		// With FrozenMinTime 30 and score 1 the wait is 30/(1+1) = 15 s, so no frost is expected
		// about 14.8 s after the reload and one by 15.2 s.
		Engine.Run(14.8f);
		Assert.Empty(Named("Frost(Clone)"));
		Engine.Run(0.4f);
		Assert.Single(Named("Frost(Clone)"));
		Program.Tap(93, 45);
		Assert.Equal(1, Count("Instantiate BlowEffect(Clone)"));
		Engine.Run(0.9f);
		Assert.Single(Named("Frost(Clone)"));
		Engine.Run(0.2f);
		Assert.Empty(Named("Frost(Clone)"));
		Engine.Run(14);
		Assert.Single(Named("Frost(Clone)"));
		Engine.Run(20.5f);
		Assert.Equal(2, Count("Instantiate BlowEffect(Clone)"));
		// Clearing, by itself or by a blow later than FrozenMinTime/(score+1), restarts the wait.
		Engine.Run(1.1f);
		Assert.Empty(Named("Frost(Clone)"));
		Engine.Run(15);
		Assert.Single(Named("Frost(Clone)"));
		Engine.Run(16);
		Program.Tap(93, 45);
		Engine.Run(1.1f);
		Assert.Empty(Named("Frost(Clone)"));
	}

	[Fact]
	public void BubblesBurstAtThePointsAndGoAfterASecond () {
		Begin();
		// Plays frames one at a time, at most 1500 (30 s), until a bubble exists, because its
		// timing is random.
		for (int i = 0; i < 1500 && Named("Bubble(Clone)").Length == 0; i++) Engine.Frame();
		GameObject bubble = Named("Bubble(Clone)")[0];
		// Both bubble points sit at y -4, so either choice gives this height.
		Assert.Equal(-4, bubble.transform.position.y);
		Engine.Run(0.96f);
		Assert.True(bubble != null);
		Engine.Run(0.06f);
		Assert.True(bubble == null);
	}

	[Fact]
	public void FishPlaysMoveAtRandom () {
		Begin();
		Named("Fish")[0].GetComponent<PlayAnimation>().ChancePercent = 100;
		// Clearing drops what Begin printed; with ChancePercent 100 and TimeWait 2, one move is
		// expected in 2.1 s.
		printed.GetStringBuilder().Clear();
		Engine.Run(2.1f);
		Assert.Equal(1, Count("Fish: animation Move"));
	}

	[Fact]
	public void MaterialGetsMinusTheSunsForward () {
		Begin();
		Vector3 forward = Named("Sun")[0].transform.forward;
		Vector4 sun = TestLevel.Water.GetVector("lpSunVector");
		Assert.Equal(new[] { -forward.x, -forward.y, -forward.z }, new[] { sun.x, sun.y, sun.z });
	}
}
