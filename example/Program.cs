// The start: plays the engine's part. It builds the scenes as the editor would have set them (art and
// prefabs are blank placeholders), runs the frames, and passes the player's taps, read as commands
// from standard input, one a line. After each command it prints one status line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input: each line is matched to a command and acted on by calling
/// the script methods a tap would, then one status line is printed unless the command was refused
/// or unknown. Load swaps scenes by clearing the engine, running a scene builder and one first
/// frame. Play advances the shared frame loop. Status reads the live objects back, in a menu or a
/// game form depending on whether a MainCamera object is found.
/// </summary>
public static class Program {
	const string Usage = "commands: play SECONDS | die | continue | reload | banner on | banner off | menu";
	/// <summary>
	/// Counts the seconds asked for since the last Load, not the frames run: Play(0.01) runs
	/// Math.Round(0.6) = 1 frame yet adds only 0.01.
	/// </summary>
	static float played;

	public static void Main() {
		Load(LoadGame);
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Looked up again for each line because reload and menu replace the scene. It is null
			// in the menu scene, so banner commands there throw, as continue does for the missing
			// Canvas, and the catch reports them.
			GameObject cam = GameObject.Find("MainCamera");
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Rejoining with single spaces lets "banner   on" match. A play whose number does not
			// parse stays as typed and falls to the usage line, while a bare play runs Play(0),
			// which advances no frames.
			string command = string.Join(" ", words);
			float seconds = 0;
			if (words.Length == 2 && words[0] == "play"
					&& float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				command = "play";
			try {
				switch (command) {
				case "play":
					Play(seconds);
					break;
				case "die":
					// The player's own script calls this when it hits a stone.
					if (GameObject.FindGameObjectWithTag("Player") == null) {
						Console.WriteLine("no player to die");
						continue;
					}
					cam.GetComponent<main>().Player_dead();
					// A second of frames lets the death's timed steps show; the tests find the
					// player removed at 0.3 s and the game-over panel shown at 0.8 s.
					Play(1);
					break;
				case "continue":
					starleap canvas = GameObject.Find("Canvas").GetComponent<starleap>();
					if (!canvas.Canvas_Continue.gameObject.activeSelf) {
						Console.WriteLine("the continue panel is not shown");
						continue;
					}
					canvas.Continue_game();
					break;
				case "reload":
					cam?.GetComponent<main>().Game_reload();
					Load(LoadGame);
					break;
				case "banner on":
					cam.GetComponent<playAdmob>().playBann();
					break;
				case "banner off":
					cam.GetComponent<playAdmob>().remBann();
					break;
				case "menu":
					Load(LoadMenu);
					break;
				default:
					Console.WriteLine(Usage);
					// Skips the status line, as the refusals above do; a caught exception still
					// falls through to it.
					continue;
				}
			} catch (Exception e) {
				Console.WriteLine($"{line}: {e.Message}");
			}
			Console.WriteLine(Status());
		}
	}

	static void Play(float seconds) {
		Engine.Run(seconds);
		played += seconds;
	}

	/// <summary>A new scene: the old one unloads and the new one runs its first frame.</summary>
	public static void Load(Action scene) {
		Engine.Unload();
		scene();
		played = 0;
		// Reset just before, so a fresh scene reports t=0.0 (1/60 s rounds down in f1), and its
		// scripts have run Start before any command.
		Play(1 / 60f);
	}

	/// <summary>The game scene: the camera with its scripts, the canvas, the floor, the stone spawner
	/// and the prefabs.</summary>
	public static void LoadGame() {
		GameObject cam = new GameObject("MainCamera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		main game = cam.AddComponent<main>();
		starleapAudio audio = cam.AddComponent<starleapAudio>();
		audio.bgmusic = cam.AddComponent<AudioSource>();
		audio.blast = cam.AddComponent<AudioSource>();
		cam.AddComponent<playAdmob>();
		// Prefabs stay out of the scene list, so the wall-tagged stone prefabs are not counted in
		// walls= and Find never returns them.
		game.Game_player = Engine.Prefab("player", "Player");
		game.blow = Engine.Prefab("blast", "Untagged");
		game.text_stage = Label("text_stage", "");
		game.score = Label("score", "0.0");
		game.scores = Label("scores", "0.0");
		game.bestscore_text = Label("bestscore_text", "Best");
		game.bestscore = Label("bestscore", "0.0");
		game.reward = Label("reward", "");

		starleap canvas = new GameObject("Canvas").AddComponent<starleap>();
		canvas.scores_text = Label("scores_text", "Score");
		canvas.continue_text = Label("continue_text", "Continue?");
		canvas.success_text1 = Label("success_text1", "Success");
		canvas.fail_text1 = Label("fail_text1", "Video error");
		// The panels start inactive, so Find skips them; the scripts reach them through these
		// fields, and Status reads their activeSelf.
		canvas.Canvas_Continue = Panel("Canvas_Continue");
		canvas.Canvas_GameOver = Panel("Canvas_GameOver");

		new GameObject("floor").AddComponent<SpriteRenderer>();
		makeStone stones = new GameObject("stone_maker").AddComponent<makeStone>();
		stones.stone1 = Engine.Prefab("stone1", "wall");
		stones.stone2 = Engine.Prefab("stone2", "wall");
		stones.stone3 = Engine.Prefab("stone3", "wall");
		stones.stone4 = Engine.Prefab("stone4", "wall");
		stones.stone5 = Engine.Prefab("stone5", "wall");
		stones.stone6 = Engine.Prefab("stone6", "wall");
	}

	/// <summary>The menu scene: its script and music.</summary>
	public static void LoadMenu() {
		GameObject scene = new GameObject("menu");
		scene.AddComponent<menu>();
		menuAudio audio = scene.AddComponent<menuAudio>();
		audio.bgmusic = scene.AddComponent<AudioSource>();
		audio.click = scene.AddComponent<AudioSource>();
	}

	static Text Label(string name, string text) {
		Text label = new GameObject(name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Canvas Panel(string name) {
		GameObject panel = new GameObject(name);
		panel.SetActive(false);
		return panel.AddComponent<Canvas>();
	}

	static string Status() {
		string shared = $"video={main.VideoPlay} deaths={menu.gameNumb}";
		GameObject cam = GameObject.Find("MainCamera");
		// Find sees only active scene objects, so no MainCamera means the menu scene is loaded,
		// and this form reads the menu's music.
		if (cam == null)
			return $"t={played:f1} menu music={OnOff(GameObject.Find("menu").GetComponent<menuAudio>().bgmusic.isPlaying)} {shared}";
		main game = cam.GetComponent<main>();
		starleap canvas = GameObject.Find("Canvas").GetComponent<starleap>();
		return $"t={played:f1} score={game.score.text} level=\"{game.text_stage.text}\" alpha={game.text_stage.color.a:f2}"
			+ $" camera={Rgb(cam.GetComponent<Camera>().backgroundColor)} floor={Rgb(GameObject.Find("floor").GetComponent<SpriteRenderer>().material.color)}"
			+ $" rate={game.stone_make_rate:0.0#} danger={game.danger_time} walls={GameObject.FindGameObjectsWithTag("wall").Length}"
			+ $" player={OnOff(GameObject.FindGameObjectWithTag("Player") != null)} continue={OnOff(canvas.Canvas_Continue.gameObject.activeSelf)}"
			+ $" gameover={OnOff(canvas.Canvas_GameOver.gameObject.activeSelf)} final={game.scores.text} {game.bestscore_text.text}={game.bestscore.text}"
			+ $" music={OnOff(cam.GetComponent<starleapAudio>().bgmusic.isPlaying)} {shared}";
	}

	static string OnOff(bool on) => on ? "on" : "off";

	/// <summary>
	/// Each channel is scaled to 0-255, rounded and written as two hex digits, with alpha dropped:
	/// (1, 0.5, 0) gives 255, 128 (Math.Round sends 127.5 to the even 128) and 0, so #ff8000.
	/// </summary>
	static string Rgb(Color c) => $"#{(int)Math.Round(c.r * 255):x2}{(int)Math.Round(c.g * 255):x2}{(int)Math.Round(c.b * 255):x2}";
}
