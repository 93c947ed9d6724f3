/*
 * xUnit tests that play the game through Program.Run text commands such as click, wait, drag and
 * back, and match the one-line status it returns, or Program.Status, against patterns. The
 * constructor puts the static world back to a new start before every test, and most tests then
 * call Program.Build. The helpers chain commands, find the arrow manager, drop an arrow or prop on
 * the knight, poll for a condition, or make the knight untouchable. Some tests set private fields
 * by reflection, and several read back what was saved in the PlayerPrefs text file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

//游戏的状态是静态的: 测试一个一个地跑, 每个都从新的场景开始
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so this reset runs before each one; without it,
	/// objects, singletons and saved scores from one test would leak into the next.
	/// </summary>
	public GameTests()
	{
		// The list is copied first because Destroy removes entries from Engine.objects while this
		// loop walks it.
		foreach (GameObject o in Engine.objects.ToArray()) {
			UnityEngine.Object.Destroy(o);
		}
		// With instance set to null, the next Instance access builds the controller again and
		// reads the cleared prefs, as the PlayerPrefsController test relies on.
		Forget(typeof(EffectMusicController));
		Forget(typeof(BackgroundMusicController));
		Forget(typeof(PlayerPrefsController));
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Application.hasQuit = false;
	}

	static void Forget(Type singleton)
	{
		// A type with no private static field named instance makes GetField return null, and
		// SetValue then throws.
		singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// Only the status after the last command is returned; the earlier ones are dropped.
	/// </summary>
	static string Run(params string[] commands)
	{
		string status = "";
		foreach (string command in commands) {
			status = Program.Run(command);
		}
		return status;
	}

	/// <summary>
	/// FindObjectOfType sees only active objects, so this is null while no active ArrowManager
	/// exists.
	/// </summary>
	static ArrowManager Arrows { get { return (ArrowManager)UnityEngine.Object.FindObjectOfType(typeof(ArrowManager)); } }

	static string Play()
	{
		Program.Build();
		// The 1.2-second wait lets the fade from the title reach the start screen before
		// StartToPlaying is clicked.
		return Run("click TitleToStart", "wait 1.2", "click StartToPlaying");
	}

	//一支箭或一个道具落在骑士身上
	static string HitWith(tk2dSprite prefab)
	{
		// The spawned copy sits exactly on the knight, so the box overlap check finds it once the
		// game runs a little.
		prefab.Spawn().transform.position = Program.Man.transform.position;
		return Run("wait 0.02");
	}

	//至多十秒
	static void Until(Func<bool> done)
	{
		// Until does not fail when time runs out, so callers assert the same condition again
		// afterwards.
		for (int i = 0; i < 100 && !done(); i++) {
			Run("wait 0.1");
		}
	}

	static void Untouchable()
	{
		// This is the flag the knight itself carries while it blinks after a hit, as the hits test
		// checks.
		Program.Man.GetComponent<Rigidbody2D>().isKinematic = true;
	}

	[Fact]
	public void Title_PlaysTitleMusic_IconShowsSavedSetting()
	{
		PlayerPrefs.SetInt(CYVETOPrefs.cyvetoAppid + "_Game_BGMusicState", (int)AudioState.turnOff);
		Program.Build();
		// The saved turnOff shows before any click, as title music at volume 0 and the off icon.
		Assert.Matches("^screen=TitleBG .* music=TitleAudio@0 .* icon=音乐关$", Program.Status());
	}

	[Fact]
	public void TitleToStart_ShowsHelpAndFadesToStandingKnight()
	{
		Program.Build();
		Assert.Matches("fade=.* music=InGameAudio@0.5 sound=EnterAudio", Program.Run("click TitleToStart"));
		Assert.Matches("^screen=StartBG\\+HelpBG distance=0 .* knight=4-1/- ", Run("wait 1.2"));
	}

	[Fact]
	public void StartToPlaying_KnightRuns_ArrowsAndPropsFlyAndLeave()
	{
		Assert.Matches("^screen=StartBG .* knight=4-1/Man .* arrows=1 .* sound=ArrowCilp", Play());
		Untouchable();
		Assert.True(Program.Man.pauseButton.GetComponent<BoxCollider>().enabled);
		GameObject arrow = GameObject.FindGameObjectWithTag("Arrow");
		float heading = arrow.transform.rotation.eulerAngles.z;
		Vector3 from = arrow.transform.position;
		Run("wait 0.5");
		Vector3 moved = arrow.transform.position - from;
		// The heading is read in -180 to 180 degrees, so an arrow aimed down to the right lies
		// near -40.
		Assert.InRange(heading, -50f, -30f);
		Assert.InRange(Math.Atan2(moved.y, moved.x) * 180 / Math.PI, heading - 1, heading + 1);
		// 190 to 210 units in half a second is about 400 units a second along the heading, within
		// one degree.
		Assert.InRange(moved.magnitude, 190f, 210f);
		Assert.True(GameObject.Find("BG0").transform.position.x < 0);
		Assert.NotEqual("0", Program.Man.DistanceTextmesh.text);
		Until(() => !arrow.activeInHierarchy);
		Assert.False(arrow.activeInHierarchy);
		GameObject prop = null;
		Until(() => (prop = GameObject.FindGameObjectWithTag("Prop")) != null);
		Assert.NotNull(prop);
		Until(() => !prop.activeInHierarchy);
		Assert.False(prop.activeInHierarchy);
	}

	//飞完的箭回到池里, 再出场时照样飞
	[Fact]
	public void PooledArrow_FliesAgainWhenSpawnedOnceMore()
	{
		Program.Build();
		Run("click TitleToStart", "wait 1.2");
		Untouchable();
		// An arrow set facing 0 degrees at x=-700 is still active after 3.5 seconds; recycled and
		// spawned again, the pool hands back the same object.
		tk2dSprite arrow = Arrows.arrow.Spawn();
		arrow.transform.position = new Vector3(-700, 0, 0);
		arrow.transform.rotation = Quaternion.Euler(0, 0, 0);
		Run("wait 3.5");
		Assert.True(arrow.gameObject.activeSelf);
		arrow.Recycle();
		Assert.Same(arrow, Arrows.arrow.Spawn());
		Vector3 from = arrow.transform.position;
		Run("wait 0.1");
		// 38 to 42 units in 0.1 s is again about 400 units a second, so the flight starts over on
		// reuse.
		Assert.InRange((arrow.transform.position - from).magnitude, 38f, 42f);
	}

	[Fact]
	public void Drag_KnightFollowsAndStops20PixelsShortOfTheAnchor()
	{
		Play();
		Untouchable();
		// Drags beyond either side stop at x=548 or x=-548.
		Assert.Contains(" x=100 ", Program.Run("drag 100"));
		Assert.Contains(" x=548 ", Program.Run("drag 1000"));
		Assert.Contains(" x=-548 ", Program.Run("drag -2000"));
	}

	[Fact]
	public void Hits_PropsAddHpUpTo4_ArrowTakesOneThenBlinks()
	{
		Program.Build();
		Run("click TitleToStart", "wait 1.2");
		string status = "";
		// The knight starts at HP=1; five props would reach 6, but HP stops at 4.
		for (int i = 0; i < 5; i++) {
			status = HitWith(Arrows.prop);
		}
		Assert.Matches("HP=4 knight=4-1/Man3 .* props=0 .* sound=PropUp", status);
		Assert.Matches("HP=3 knight=4-1/Man2 .* sound=Guard", HitWith(Arrows.arrow));
		// A second arrow right after the first takes nothing, because the knight is still
		// kinematic; one second later that ends.
		Assert.Contains("HP=3 ", HitWith(Arrows.arrow));
		Assert.True(Program.Man.GetComponent<Rigidbody2D>().isKinematic);
		Run("wait 1");
		Assert.False(Program.Man.GetComponent<Rigidbody2D>().isKinematic);
	}

	[Fact]
	public void LastHpLost_KnightDies_GameOverShowsAndSavesTopThree()
	{
		Play();
		CYVETOPrefs.SetInt("top1", 10);
		CYVETOPrefs.SetInt("top2", 5);
		CYVETOPrefs.SetInt("top3", 1);
		// With top three 10/5/1, a distance of 120 shows as 6m and ranks second, giving 10/6/5 and
		// dropping the 1.
		ManCtrl.distance = 120;
		Assert.Matches("HP=0 knight=4-9/- .* sound=DieMusic", HitWith(Arrows.arrow));
		// The in-game music still plays 1.9 seconds after death and has turned to the result music
		// by 2.2.
		Assert.Contains("music=InGameAudio", Run("wait 1.9"));
		Assert.Matches("^screen=StartBG fade=.* music=ResultAudio", Run("wait 0.3"));
		Assert.Matches("^screen=GameOverBG distance=0 result=6m .* top=10/6/5 music", Run("wait 1.2"));
		// CYVETOPrefs keys are written to the file as the app id, an underscore, then the key.
		Assert.Contains("YOUR_PREFS_KEY_top2\t6", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));
	}

	[Fact]
	public void GameOver_StopsTheArrowWaves()
	{
		Play();
		Untouchable();
		Run("wait 1.3");
		GameEventCtrl.TriggerGameOver();
		GameObject[] arrows = GameObject.FindGameObjectsWithTag("Arrow");
		Run("wait 0.4");
		// After game over no new arrow appears; the ones already flying may leave, hence a subset
		// and not equality.
		Assert.Subset(arrows.ToHashSet(), GameObject.FindGameObjectsWithTag("Arrow").ToHashSet());
	}

	/// <summary>
	/// For example, 25 against 30/20/10 slides in second as 30/25/20; only 40, above the old top1,
	/// shows the new record.
	/// </summary>
	[Theory]
	[InlineData(40, "40/30/20", true)]
	[InlineData(25, "30/25/20", false)]
	[InlineData(15, "30/20/15", false)]
	[InlineData(5, "30/20/10", false)]
	public void GameOver_RanksScoreIntoTopThree(int score, string top, bool newRecord)
	{
		Program.Build();
		Run("click TitleToStart", "wait 1.2");
		CYVETOPrefs.SetInt("top1", 30);
		CYVETOPrefs.SetInt("top2", 20);
		CYVETOPrefs.SetInt("top3", 10);
		ManCtrl.Score = score;
		GameEventCtrl.TriggerGameOver();
		Assert.Equal(top, ManCtrl.top1 + "/" + ManCtrl.top2 + "/" + ManCtrl.top3);
		Assert.Equal(top, CYVETOPrefs.GetInt("top1") + "/" + CYVETOPrefs.GetInt("top2") + "/" + CYVETOPrefs.GetInt("top3"));
		Assert.Equal(newRecord, Program.Man.newRecord.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(0f, 0f)]
	[InlineData(10f, 1f)]
	[InlineData(30f, 2f)]
	[InlineData(50f, 0.5f)]
	[InlineData(90f, 0.8f)]
	public void ArrowWaves_FollowGameTime(float gametime, float firstArrow)
	{
		Program.Build();
		Run("click TitleToStart", "wait 1.2");
		// The private game time is set before play starts, and the first arrow must come within
		// -0.05 to +0.1 seconds of firstArrow, looking at most 3 seconds.
		typeof(ArrowManager).GetField("gametime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Arrows, gametime);
		Program.Run("click StartToPlaying");
		float waited = 0;
		while (GameObject.FindGameObjectWithTag("Arrow") == null && waited < 3) {
			Run("wait 0.02");
			waited += 1f / 60;
		}
		Assert.InRange(waited, firstArrow - 0.05f, firstArrow + 0.1f);
	}

	[Fact]
	public void GamePause_StandsTimeStill_ContinueGoesOn()
	{
		Play();
		Untouchable();
		Run("wait 1");
		string paused = Program.Run("click GamePause");
		float[] arrows = GameObject.FindGameObjectsWithTag("Arrow").Select(a => a.transform.position.y).ToArray();
		Assert.StartsWith("screen=StartBG+PauseBG ", paused);
		// While paused, two seconds change nothing in the status or in any arrow's height.
		Assert.Equal(paused, Run("wait 2"));
		Assert.Equal(arrows, GameObject.FindGameObjectsWithTag("Arrow").Select(a => a.transform.position.y));
		// The pause button is gone while paused, so a second click cannot reach it.
		Assert.Equal("GamePause is not there", Program.Run("click GamePause"));
		Assert.StartsWith("screen=StartBG ", Program.Run("click Continue"));
		string distance = Program.Man.DistanceTextmesh.text;
		Run("wait 1");
		Assert.NotEqual(distance, Program.Man.DistanceTextmesh.text);
	}

	[Fact]
	public void RestartAndReturnTitle_ClearThePlay_AndBringAFreshKnight()
	{
		Play();
		// At HP=1 one arrow kills the knight, and 3.5 seconds reach the game-over screen with
		// Restart.
		HitWith(Arrows.arrow);
		Assert.Matches("music=InGameAudio.* sound=EnterAudio", Run("wait 3.5", "click Restart"));
		Assert.Matches("^screen=StartBG\\+HelpBG distance=0 .* HP=1 knight=4-1/- x=0 arrows=0 props=0", Run("wait 1.2"));
		Assert.DoesNotContain("arrows=0 ", Run("click StartToPlaying", "wait 0.5", "click GamePause"));
		Assert.Matches("^screen=TitleBG .* arrows=0 props=0 .* music=TitleAudio", Run("click ReturnTitle", "wait 1.2"));
		// Returning to the title from the pause screen puts time back to normal speed.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PlayTitleMusic_FlipsAndSavesBothSettings()
	{
		Program.Build();
		// One click turns both music and sound off and saves both; the next turns both on again at
		// 0.5.
		Assert.EndsWith("music=TitleAudio@0 sound=EnterAudio@0 icon=音乐关", Program.Run("click PlayTitleMusic"));
		Assert.Equal((int)AudioState.turnOff, PlayerPrefs.GetInt(CYVETOPrefs.cyvetoAppid + "_Game_BGMusicState"));
		Assert.Equal((int)AudioState.turnOff, PlayerPrefs.GetInt(CYVETOPrefs.cyvetoAppid + "_Game_SoundEffectState"));
		Assert.EndsWith("music=TitleAudio@0.5 sound=EnterAudio@0.5 icon=音乐", Program.Run("click PlayTitleMusic"));
	}

	[Fact]
	public void ShareButtonClick_SharesTheSavedTop1()
	{
		Play();
		HitWith(Arrows.arrow);
		Run("wait 3.5");
		CYVETOPrefs.SetInt("top1", 42);
		// The share text goes through Debug.Log to Console.Out, so output is caught here and put
		// back before asserting.
		TextWriter console = Console.Out;
		StringWriter shared = new StringWriter();
		Console.SetOut(shared);
		Program.Run("click ShareButtonClick");
		Console.SetOut(console);
		Assert.Contains("我在骑士大暴走中跑出了42m的成绩", shared.ToString());
	}

	[Fact]
	public void Back_EndsTheGameThroughCallExit()
	{
		Program.Build();
		// back reaches EasySDK.CallExit and so Application.Quit, whose hasQuit the constructor
		// resets.
		Assert.Equal("the game has ended", Program.Run("back"));
	}

	[Fact]
	public void PlayButtonAudio_PlaysTheButtonClickResource()
	{
		Program.Build();
		EffectMusicController.Instance.PlayButtonAudio();
		// The clip exists only if a button_click file lies in the Resources folder beside the
		// program; otherwise Load gives null.
		Assert.Contains(" sound=button_click@", Program.Status());
	}

	[Fact]
	public void PlayerPrefsController_SavesStates_ReviewTurnsOnOnce()
	{
		PlayerPrefsController prefs = PlayerPrefsController.Instance;
		Assert.Equal(ReviewState.Off, prefs.reviewState);
		// Two changes leave the review On: it turns on once and does not turn back.
		prefs.ChangeReviewState();
		prefs.ChangeReviewState();
		prefs.ChangeBgMusicState();
		Forget(typeof(PlayerPrefsController));
		prefs = PlayerPrefsController.Instance;
		Assert.Equal(ReviewState.On, prefs.reviewState);
		Assert.Equal(AudioState.turnOff, prefs.bgMusicState);
		// Only the music setting changed; sound stays on after the controller is built again from
		// the saved values.
		Assert.Equal(AudioState.turnOn, prefs.soundEffectState);
	}

	[Fact]
	public void CYVETOPrefs_RefusesBeforeInit_ThenKeepsValuesUnderTheAppIdInTheFile()
	{
		// hasInited is cleared first so that the calls below run before Init.
		typeof(CYVETOPrefs).GetField("hasInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		CYVETOPrefs.SetInt("top1", 7);
		// Before Init nothing is stored, and GetInt gives 0, not the default 5.
		Assert.Equal(0, CYVETOPrefs.GetInt("top1", 5));
		CYVETOPrefs.Init("YOUR_PREFS_KEY");
		Assert.Equal(5, CYVETOPrefs.GetInt("top1", 5));
		CYVETOPrefs.SetInt("top1", 7);
		Assert.Equal(7, CYVETOPrefs.GetInt("top1"));
		Assert.Contains("YOUR_PREFS_KEY_top1\t7", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));
	}
}
