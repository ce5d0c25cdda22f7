/*
 * Exercises the game scripts through the stub engine. Each test rebuilds the game scene with Load,
 * which first resets the shared statics, the saved best and the UI culture. It then advances time
 * with Engine.Run and checks scores, levels, stones, panels, ads and labels against fixed timings.
 * Reload and Die play the restart button and a collision.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The engine stand-in is shared state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
	static main Game => GameObject.Find("MainCamera").GetComponent<main>();
	static starleap Canvas => GameObject.Find("Canvas").GetComponent<starleap>();
	static playAdmob Ads => GameObject.Find("MainCamera").GetComponent<playAdmob>();
	static GameObject Player => GameObject.FindGameObjectWithTag("Player");
	static int Walls => GameObject.FindGameObjectsWithTag("wall").Length;
	static bool Shown(Canvas panel) => panel.gameObject.activeSelf;
	static Color Floor => GameObject.Find("floor").GetComponent<SpriteRenderer>().material.color;

	// A fresh start: the game scene after its first frame.
	static main Load(string culture = "en-US") {
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		main.game_stage = main.game_over_times = 0;
		// Neither the 1 that Continue_game tests for nor the 0 left by a video closed without
		// reward, so no earlier test's video outcome carries over.
		main.VideoPlay = 2;
		menu.musicPlay = 1;
		menu.gameNumb = 0;
		menu.IntNumb = menu.admobNumb = 1;
		// The best lives in the stub's in-memory prefs, which outlast a scene load, so it is
		// zeroed to make the first death a record.
		PlayerPrefs.SetFloat("bestscores", 0);
		Program.Load(Program.LoadGame);
		return Game;
	}

	// The game-over panel's restart, as the start program does it.
	static main Reload() {
		Game.Game_reload();
		Program.Load(Program.LoadGame);
		return Game;
	}

	static void Die(float then = 1) {
		Game.Player_dead();
		Engine.Run(then);
	}

	[Fact]
	public void Score_grows_while_alive_and_stops_at_death() {
		main game = Load();
		Engine.Run(10);
		Assert.Equal("23.0", game.score.text);
		Die(3);
		Assert.Equal("23.0", game.score.text);
	}

	[Fact]
	public void Levels_come_at_once_then_every_30_seconds_until_death() {
		main game = Load();
		Assert.Equal(new Vector3(-4, 1, 0), Player.transform.position);
		Assert.Equal("LEVEL 1", game.text_stage.text);
		Assert.Equal(game.level_color[0], game.cam.backgroundColor);
		Assert.Equal(game.level_floorcolor[0], Floor);
		// Alpha is still near 1 at 1 s and reaches 0 by 2 s: the level label holds, then fades
		// within the second second.
		Engine.Run(1);
		Assert.InRange(game.text_stage.color.a, 0.9f, 1f);
		Engine.Run(1);
		Assert.Equal(0, game.text_stage.color.a);
		// 1 + 1 + 28.1 s puts this check about 30.1 s after load, just past the step to LEVEL 2;
		// Die(40) then runs well past the next step with no change.
		Engine.Run(28.1f);
		Assert.Equal("LEVEL 2", game.text_stage.text);
		Assert.Equal(game.level_color[1], game.cam.backgroundColor);
		Assert.Equal(game.level_floorcolor[1], Floor);
		Assert.Equal(17, game.danger_time);
		Die(40);
		Assert.Equal("LEVEL 2", game.text_stage.text);
	}

	[Fact]
	public void Stones_spawn_on_about_half_the_ticks_at_the_current_rate_and_not_after_death() {
		main game = Load();
		Engine.Run(0.5f);
		game.stone_make_rate = 0.05f;
		makeStone.random = -1;
		// The old timer's tick at 1 s is cancelled; the new one ticks from 1 s after the change.
		Engine.Run(0.9f);
		Assert.Equal(-1, makeStone.random);
		// At one tick per 0.05 s, 10 s gives about 200 ticks; with about half spawning, that is
		// near 100 walls, checked loosely as 50 to 150.
		Engine.Run(10);
		GameObject[] walls = GameObject.FindGameObjectsWithTag("wall");
		Assert.InRange(walls.Length, 50, 150);
		Assert.All(walls, wall => Assert.Equal(2.4f, wall.transform.position.x));
		Assert.All(walls, wall => Assert.InRange(wall.transform.position.y, -2.5f, 5.5f));
		// A tick each frame: each draws a height band other than the last one's.
		game.stone_make_rate = 1 / 60f;
		Engine.Run(1.1f);
		for (int tick = 0; tick < 60; tick++) {
			int band = makeStone.random;
			Engine.Run(1 / 60f);
			Assert.NotEqual(band, makeStone.random);
		}
		Die(5);
		Assert.Equal(0, Walls);
	}

	[Fact]
	public void Death_blasts_the_player_then_clears_the_stones_and_shows_the_menu() {
		main game = Load();
		starleapAudio audio = game.gameObject.GetComponent<starleapAudio>();
		game.stone_make_rate = 0.1f;
		Engine.Run(5);
		Vector3 at = Player.transform.position;
		int walls = Walls;
		Assert.True(walls > 0);
		Assert.True(audio.bgmusic.isPlaying);
		game.Player_dead();
		Assert.False(audio.bgmusic.isPlaying);
		Assert.True(audio.blast.isPlaying);
		// Frames round per call: 0.28 s is 17 frames and 0.02 s is 1, so the player goes at frame
		// 18 (0.3 s). The next 29 + 1 frames bring the panel at 0.8 s, and the last pair clears
		// the walls at 1.3 s.
		Engine.Run(0.28f);
		Assert.NotNull(Player);
		Engine.Run(0.02f);
		Assert.Null(Player);
		Assert.Equal(new Vector3(at.x - 0.1f, at.y, 0), GameObject.Find("blast(Clone)").transform.position);
		Engine.Run(0.48f);
		Assert.False(Shown(Canvas.Canvas_GameOver));
		Engine.Run(0.02f);
		Assert.True(Shown(Canvas.Canvas_GameOver));
		Engine.Run(0.48f);
		Assert.Equal(walls, Walls);
		Engine.Run(0.02f);
		Assert.Equal(0, Walls);
	}

	[Fact]
	public void Game_over_saves_a_higher_best_and_shows_a_pending_interstitial() {
		main game = Load();
		Engine.Run(10);
		// A death count at the threshold makes this death show the interstitial, which resets the
		// count to 0 and the pending flag to 1.
		menu.gameNumb = menu.advNumb;
		Die();
		Assert.True(Shown(Canvas.Canvas_GameOver));
		Assert.False(Shown(Canvas.Canvas_Continue));
		Assert.Equal("23.0", game.scores.text);
		Assert.Equal(game.total_score, PlayerPrefs.GetFloat("bestscores", 0));
		Assert.Equal("NEW RECORD", game.bestscore_text.text);
		Assert.Equal("23.0", game.bestscore.text);
		Assert.Equal(0, menu.gameNumb);
		Assert.Equal(1, menu.IntNumb);
	}

	[Fact]
	public void A_tie_keeps_the_saved_best() {
		Load();
		Engine.Run(10);
		Die();
		float best = main.bestscores;
		// Both runs last the same 10 s, so the second score equals the saved best and, being no
		// higher, gets the BEST label.
		main game = Reload();
		Engine.Run(10);
		Die();
		Assert.Equal(best, game.total_score);
		Assert.Equal("BEST", game.bestscore_text.text);
	}

	[Fact]
	public void Continue_after_a_rewarded_video_resumes_at_the_level_of_death_once() {
		main game = Load();
		// 65 s passes 60 s into LEVEL 3 and, unlike the 10 s runs, brings up the continue panel.
		Engine.Run(65);
		Die();
		Assert.True(Shown(Canvas.Canvas_Continue));
		Assert.False(Shown(Canvas.Canvas_GameOver));
		Assert.Equal(game.total_score, PlayerPrefs.GetFloat("bestscores", 0));
		// The stub rewards the video before Show returns, so Continue_game sees the reward at once
		// and resumes.
		Canvas.Continue_game();
		Assert.False(Shown(Canvas.Canvas_Continue));
		Assert.NotNull(Player);
		Assert.Equal("LEVEL 3", game.text_stage.text);
		Assert.Equal(game.level_color[2], game.cam.backgroundColor);
		Assert.Equal(game.level_floorcolor[2], Floor);
		float score = game.total_score;
		Engine.Run(2);
		Assert.True(game.total_score > score);
		Die();
		Assert.True(Shown(Canvas.Canvas_GameOver));
		Assert.False(Shown(Canvas.Canvas_Continue));
	}

	[Fact]
	public void Reload_clears_the_deaths_and_keeps_the_best() {
		Load();
		Engine.Run(30);
		Die();
		Assert.True(Shown(Canvas.Canvas_Continue));
		float best = main.bestscores;
		main game = Reload();
		// The video is shared across scenes: only the new scene's handlers stay on it.
		Delegate loaded = (Delegate)typeof(RewardBasedVideoAd).GetField("OnAdLoaded", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(RewardBasedVideoAd.Instance);
		Assert.Equal(new object[] { Ads }, loaded.GetInvocationList().Select(handler => handler.Target));
		Assert.Equal(best, main.bestscores);
		Assert.Equal("LEVEL 1", game.text_stage.text);
		Assert.NotNull(Player);
		Engine.Run(30);
		Die();
		Assert.True(Shown(Canvas.Canvas_Continue));
	}

	[Theory]
	[InlineData("en-US", "SCORE", "CONTINUE?", "SUCCESS", "VIDEO PARSING\nERROR")]
	[InlineData("zh-CN", "得分", "继续?", "成功", "视频解析错误")]
	[InlineData("fr-FR", "Score", "Continue?", "Success", "Video error")]
	public void Labels_follow_the_system_language(string culture, string score, string more, string success, string fail) {
		// In the stub, fr-FR maps to SystemLanguage.Unknown, so the labels keep the texts
		// Program.LoadGame gave them.
		Load(culture);
		Assert.Equal(new[] { score, more, success, fail },
			new[] { Canvas.scores_text.text, Canvas.continue_text.text, Canvas.success_text1.text, Canvas.fail_text1.text });
	}

	[Fact]
	public void Banner_is_replaced_on_each_call_and_removed() {
		Load();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Ads.playBann();
		Ads.playBann();
		Ads.remBann();
		Console.SetOut(console);
		string shown = "[ad] banner 280x40 shown at Bottom", removed = "[ad] banner removed";
		// The second playBann removes the first banner before showing its own.
		Assert.Equal(new[] { shown, removed, shown, removed }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void A_failed_interstitial_load_shows_none() {
		Load();
		Engine.Run(10);
		// With no interstitial pending, a death at the threshold only adds one to the count.
		Ads.HandleInterstitialFailedToLoad(null, null);
		menu.gameNumb = menu.advNumb;
		Die();
		Assert.Equal(menu.advNumb + 1, menu.gameNumb);
	}

	[Fact]
	public void Rewarded_video_closed_without_reward_or_failed_to_load() {
		Load();
		// Loading the scene already requested a rewarded video.
		Assert.Equal(0, menu.admobNumb);
		Ads.HandleRewardBasedVideoOpened(null, EventArgs.Empty);
		Ads.HandleRewardBasedVideoClosed(null, EventArgs.Empty);
		Assert.Equal(0, main.VideoPlay);
		Ads.HandleRewardBasedVideoFailedToLoad(null, null);
		Assert.Equal(1, menu.admobNumb);
	}

	[Fact]
	public void Menu_music_plays_only_when_music_is_on() {
		foreach (int music in new[] { 1, 0 }) {
			menu.musicPlay = music;
			Program.Load(Program.LoadMenu);
			Assert.Equal(music == 1, GameObject.Find("menu").GetComponent<menuAudio>().bgmusic.isPlaying);
		}
	}
}
