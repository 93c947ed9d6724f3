/*
 * Builds the game scene in code and drives it as a text console. Build fills the static Scene,
 * Stage and Man fields and the buttons table, which Run and Status both read, so it must run
 * first. Each input line goes to Run, which turns it into clicks, drags, waits or a back key,
 * advances fixed frames through Engine.Frame and answers with a one-line Status summary. The loop
 * stops on "quit", at end of input or once the application has quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

//启动: 在代码里搭好场景里的对象, 显示标题界面, 再按输入的命令一帧一帧地运行
public class Program
{
	public static GameObject Scene;
	public static StageChangeCtrl Stage;
	public static ManCtrl Man;
	//按钮: 名字 -> 它所在的界面
	static Dictionary<string, GameObject[]> buttons;
	/// <summary>
	/// Fixed step of one sixtieth of a second, so "wait 1" runs Round(1 / 0.01667) = 60 frames.
	/// </summary>
	const float frameTime = 1f / 60f;

	static void Main()
	{
		Build();
		Console.WriteLine(Status());
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			Console.WriteLine(Run(line));
		}
	}

	//场景: 1136x640的屏幕, 一个单位一个像素
	public static void Build()
	{
		Scene = new GameObject("Scene");
		// The scene stays inactive while objects and fields are wired, and is switched on only at
		// the end of Build.
		Scene.SetActive(false);
		Camera camera = Make("Main Camera", Scene, "MainCamera").AddComponent<Camera>();
		camera.pixelWidth = 1136;
		camera.pixelHeight = 640;
		// 568 and 320 are half of 1136 and 640.
		Make("UpperRight", Scene).transform.position = new Vector3(568, 320, 0);
		GameObject anchor = Make("MiddleRightAnchor", Scene);
		anchor.transform.position = new Vector3(568, 0, 0);

		Stage = Add<StageChangeCtrl>(Make("StageChangeCtrl", Scene));
		Stage.TitleBG = Make("TitleBG", Scene);
		Stage.StartBG = Make("StartBG", Scene);
		Stage.HelpBG = Make("HelpBG", Stage.StartBG);
		Stage.GameOverBG = Make("GameOverBG", Scene);
		Stage.PauseBG = Make("PauseBG", Scene);
		Stage.ScreenWall = Make("ScreenWall", Scene).AddComponent<tk2dSprite>();
		Stage.icon = Make("MusicIcon", Stage.TitleBG).AddComponent<tk2dSlicedSprite>();
		Stage.PauseButton = Make("PauseButton", Stage.StartBG);
		// The pause button starts with its collider disabled, so Shown rejects "click GamePause"
		// until something enables the collider.
		Stage.PauseButton.AddComponent<BoxCollider>().enabled = false;

		GameObject knight = Make("Man", Stage.StartBG, "Player");
		knight.AddComponent<tk2dSprite>();
		knight.AddComponent<tk2dSpriteAnimator>();
		knight.AddComponent<Rigidbody2D>();
		knight.AddComponent<PolygonCollider2D>().size = new Vector2(60, 100);
		Man = Add<ManCtrl>(knight);
		Man.DistanceTextmesh = Text("Distance", Stage.StartBG);
		Man.DistanceTextmesh1 = Text("Distance1", Stage.GameOverBG);
		Man.top1Textmesh = Text("Top1", Stage.GameOverBG);
		Man.top2Textmesh = Text("Top2", Stage.GameOverBG);
		Man.top3Textmesh = Text("Top3", Stage.GameOverBG);
		Man.newRecord = Make("NewRecord", Stage.GameOverBG).AddComponent<tk2dSprite>();
		Man.pauseButton = Stage.PauseButton;
		Man.MiddleRightAnchor = anchor;

		ArrowManager arrows = Add<ArrowManager>(Make("ArrowManager", Stage.StartBG));
		arrows.arrow = Prefab("Arrow");
		arrows.arrow.gameObject.AddComponent<PolygonCollider2D>().size = new Vector2(60, 10);
		arrows.arrow.gameObject.AddComponent<ArrowCtrl>();
		arrows.prop = Prefab("Prop");
		arrows.prop.gameObject.AddComponent<tk2dSpriteAnimator>().defaultClip = "Prop";
		arrows.prop.gameObject.AddComponent<CircleCollider2D>().size = new Vector2(40, 40);
		arrows.prop.gameObject.AddComponent<PropCtrl>();
		for (int i = 0; i < 2; i++) {
			BGMove strip = Make("BG" + i, Stage.StartBG).AddComponent<BGMove>();
			strip.speed = 200;
			// Two background strips with speed 200 are placed 1293.1 apart on x: BG0 at 0 and BG1
			// at 1293.1, both at z 1.
			strip.transform.position = new Vector3(1293.1f * i, 0, 1);
		}

		// Only the title screen is left visible at start.
		foreach (GameObject hidden in new[] { Stage.StartBG, Stage.GameOverBG, Stage.PauseBG, Stage.ScreenWall.gameObject, Man.newRecord.gameObject }) {
			hidden.SetActive(false);
		}
		// A click is accepted only while at least one listed object is Shown. For example,
		// ReturnTitle works from the pause or the game-over screen. Each key must match a public
		// StageChangeCtrl method, because Run invokes it by reflection.
		buttons = new Dictionary<string, GameObject[]> {
			{ "TitleToStart", new[] { Stage.TitleBG } },
			{ "PlayTitleMusic", new[] { Stage.TitleBG } },
			{ "StartToPlaying", new[] { Stage.HelpBG } },
			{ "GamePause", new[] { Stage.PauseButton } },
			{ "Continue", new[] { Stage.PauseBG } },
			{ "ReturnTitle", new[] { Stage.PauseBG, Stage.GameOverBG } },
			{ "Restart", new[] { Stage.GameOverBG } },
			{ "ShareButtonClick", new[] { Stage.GameOverBG } },
		};
		Scene.SetActive(true);
	}

	static GameObject Make(string name, GameObject parent, string tag = "Untagged")
	{
		return new GameObject(name) { parent = parent, tag = tag };
	}

	//脚本的每个AudioClip都有一段同名的声音
	static T Add<T>(GameObject target) where T : MonoBehaviour, new()
	{
		T script = target.AddComponent<T>();
		// Naming each clip after its field lets Status report which clip is playing.
		foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
			field.SetValue(script, new AudioClip { name = field.Name });
		}
		return script;
	}

	static tk2dTextMesh Text(string name, GameObject screen)
	{
		tk2dTextMesh text = Make(name, screen).AddComponent<tk2dTextMesh>();
		text.text = "0";
		return text;
	}

	//预制体不在场景里
	static tk2dSprite Prefab(string tag)
	{
		GameObject prefab = Make(tag, Scene, tag);
		prefab.SetActive(false);
		return prefab.AddComponent<tk2dSprite>();
	}

	//一条命令, 返回屏幕上的情况
	public static string Run(string command)
	{
		// Repeated spaces are dropped, and any other word count falls through to the help text.
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float number;
		if (words.Length == 2 && words[0] == "click") {
			// Unknown or hidden buttons return at once without advancing a frame.
			if (!buttons.ContainsKey(words[1]) || !buttons[words[1]].Any(Shown)) {
				return words[1] + " is not there";
			}
			typeof(StageChangeCtrl).GetMethod(words[1]).Invoke(Stage, null);
			Engine.Frame(frameTime);
		} else if (words.Length == 2 && words[0] == "drag" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
			// The drag presses at screen centre (568, 320) for one frame, moves x by DX/10 in each
			// of ten frames, then releases. "drag 100" moves 10 px per frame, ends at x 668 and
			// runs 12 frames in all.
			Input.mousePosition = new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2, 0);
			Input.mouseDown = true;
			Engine.Frame(frameTime);
			for (int i = 0; i < 10; i++) {
				Input.mousePosition.x += number / 10;
				Engine.Frame(frameTime);
			}
			Input.mouseUp = true;
			Engine.Frame(frameTime);
		} else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
			// "wait 0.5" runs 30 frames. Negative values, or values under half a frame that round
			// to 0, run none.
			for (int i = (int)Math.Round(number / frameTime); i > 0; i--) {
				Engine.Frame(frameTime);
			}
		} else if (words.Length == 1 && words[0] == "back") {
			Input.keyUp = KeyCode.Escape;
			Engine.Frame(frameTime);
		} else {
			return "commands: click NAME, drag DX, wait SECONDS, back, quit";
		}
		// Once the game has quit, this message replaces the status line.
		return Application.hasQuit ? "the game has ended" : Status();
	}

	static bool Shown(GameObject button)
	{
		BoxCollider collider = button.GetComponent<BoxCollider>();
		// A screen without a BoxCollider only needs to be active. A button with one also needs the
		// collider enabled.
		return button.activeInHierarchy && (collider == null || collider.enabled);
	}

	public static string Status()
	{
		// Active screens are joined with "+". Because HelpBG is a child of StartBG, both show as
		// "StartBG+HelpBG" when it is up.
		GameObject[] screens = { Stage.TitleBG, Stage.StartBG, Stage.HelpBG, Stage.PauseBG, Stage.GameOverBG };
		AudioSource music = BackgroundMusicController.Instance.GetComponent<AudioSource>();
		AudioSource sound = EffectMusicController.Instance.GetComponent<AudioSource>();
		// Music shows the clip name only while playing and "-" otherwise. The fade value appears
		// only while ScreenWall is active.
		return string.Format(CultureInfo.InvariantCulture,
			"screen={0}{1} distance={2} result={3} HP={4} knight={5}/{6} x={7} arrows={8} props={9} top={10}/{11}/{12}{13} music={14}@{15} sound={16}@{17} icon={18}",
			string.Join("+", screens.Where(s => s.activeInHierarchy).Select(s => s.name)),
			Stage.ScreenWall.gameObject.activeSelf ? " fade=" + Stage.ScreenWall.color.a.ToString(CultureInfo.InvariantCulture) : "",
			Man.DistanceTextmesh.text, Man.DistanceTextmesh1.text, ManCtrl.HP,
			Man.GetComponent<tk2dSprite>().spriteName, Man.GetComponent<tk2dSpriteAnimator>().playing ?? "-", Man.transform.position.x,
			GameObject.FindGameObjectsWithTag("Arrow").Length, GameObject.FindGameObjectsWithTag("Prop").Length,
			Man.top1Textmesh.text, Man.top2Textmesh.text, Man.top3Textmesh.text, Man.newRecord.gameObject.activeInHierarchy ? " new-record" : "",
			music.isPlaying ? music.clip.name : "-", music.volume, sound.oneShot == null ? "-" : sound.oneShot.name, sound.volume, Stage.icon.spriteName);
	}
}
