/*
 * Runs one play session: the score is elapsed play time plus star points, levels step up on a
 * timer, and player death leads to a continue screen or a game-over screen. Start loads the saved
 * best score, finds the audio and starleap components, fills the color lists, sets localized
 * labels, then Game_init spawns the player and starts the addlevel coroutine. Each addlevel step
 * calls level_manage, which raises the level values and passes one color pair to set_level to
 * restyle the camera and floor. Player_dead stops the coroutine, player_blow runs 0.3 s later, and
 * Show_menu runs 0.5 s after that. The static player_state is also read by makeStone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class main : MonoBehaviour {
		//Main camera
		public Camera cam;
		//Game player(Flappy)
		public GameObject Game_player;
		//Blow effects
		public GameObject blow;

		//Game state
		public const int STATE_0 = 0;
		public const int STATE_1 = 1;
		public const int STATE_2 = 2;
		public const int STATE_3 = 3;
		public const int STATE_4 = 4;

		/// <summary>
		/// Grows only while player_state is STATE_1, at 2.3 units per real second, and Update
		/// copies it into time_score.
		/// </summary>
		private float timeSpend;
		//
		public float total_score;
		public float star_score;
		public float time_score;
		public Vector2 stone_force;

		/// <summary>
		/// Set by the playAdmob rewarded-video callbacks: 1 after a reward or after leaving the
		/// app, 0 when the ad closes without a reward, 2 for the other events.
		/// </summary>
		public static int VideoPlay = 2;

		//Game state control[manage state , control start , stop , end , pause , resume]
		public static int player_state = STATE_1;

		//Text box control[text stage = Level system , score = Current score , scores = score in final , bestscore = Highest store , bestscore_text = Highest store display]
		public Text text_stage;
		public Text score;
		public Text scores;
		public Text bestscore_text;
		public Text bestscore;
		/// <summary>
		/// Static, so it keeps its value across scene reloads; Start refreshes it from the
		/// PlayerPrefs key "bestscores".
		/// </summary>
		public static float bestscores = 0;
		public Text reward;

		//Game level (3 parameter control) ↓ 
		public const int each_level_add_force = 5;
		public const float each_level_add_rate = 0.1f;
		public const int each_level_add_fireball_time = 1;

		/// <summary>
		/// Each cap is checked before its step is added, so a value can pass the cap by less than
		/// one step; game_force goes 100, 105 … 150 in ten steps and then stays at 150.
		/// </summary>
		public const int max_force = 150;
		public const float max_rate = 0.9f;
		public const int max_fireball_time = 5;
		public const int max_level = 100;
		/// <summary>
		/// Indexed by color_count, and the floor colors use the same index, so the two lists must
		/// stay the same length.
		/// </summary>
		public List<Color> level_color = new List<Color>();
		public List<Color> level_floorcolor = new List<Color>();
		//Game is playdead set
		private bool playdead = false;

		public static int game_stage = 0;
		public int color_count = 0;
		//Audio
		private starleapAudio starleapAudio;
		//Call starleap script
		private starleap starleap;

		//Game parameter[game_force = BlowUp explosive force , game_rate = Fireball make speed , game_level_time = The level passing time , danger_time = Dangerous zone ] 
		public int game_force = 100;
		public float game_rate = 1.5f;
		public float game_level_time = 30;
		public float danger_time = 15;
		public static int game_over_times = 0;
		public float stone_make_rate = 1.5f;
		private int chance_reborn_score = 60;
		public bool player_reborn = false;
	private GameObject[] stones;
	private string language;
	void Awake (){
		// player_state is static, so it is reset here in case a reloaded scene would otherwise
		// inherit STATE_0 from the last death.
		player_state = STATE_1;
	}
	//Game start initial
	void Start () {
		language = Application.systemLanguage.ToString ();
		player_state = STATE_1;
		cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera>();
		bestscores = PlayerPrefs.GetFloat ("bestscores", 0);
		this.starleapAudio = GameObject.Find ("MainCamera").GetComponent<starleapAudio> ();
		//Let main script can call starleap.cs
		this.starleap = GameObject.Find ("Canvas").GetComponent<starleap> ();
		makeColor ();
		make_FloorColor ();
		SetLanguage ();
		//make game start function
		Game_init ();
	}
	
	// Update is called once per frame
	void Update () {
		time_score = timeSpend;
		// Example: 10 s of play gives time_score 23.0, and with 4 star points the display shows
		// "27.0".
		total_score = time_score + star_score;
		score.text = total_score.ToString("f1");

		// Once playdead is set, this forces STATE_0 on every frame, so the timer can't be
		// restarted while it stays true.
		if(playdead == true){
			player_state = STATE_0;
		}

		switch (player_state) {
		case STATE_0:
			break;
		case STATE_1:
			timeSpend = timeSpend + Time.deltaTime * 2.3f;
			break;
		case STATE_2:
			break;
		case STATE_3:
			break;
		case STATE_4:
			break;
		default:
			break;
		}
	}
	//Game over = to show your score
	public void Scores_End(){
		score.gameObject.SetActive(false);
		scores.text = score.text;
		if (total_score > bestscores) {
			PlayerPrefs.SetFloat ("bestscores", total_score);
			bestscore.text = total_score.ToString ("f1");
			bestscores = total_score;
			BestLanguage_New ();
		} else {
			bestscore.text = bestscores.ToString ("f1");
			BestLanguage ();
		}
	}
	private void BestLanguage_New()
	{
		// An unmatched system language leaves the label as set in the scene.
		switch(language){
		case "ChineseSimplified":
			bestscore_text.text = "新纪录";
			break;
		case "Chinese":
			bestscore_text.text = "新纪录";
			break;
		case "English":
			bestscore_text.text = "NEW RECORD";
			break;
		}
	}
	private void BestLanguage()
	{
		switch (language) {
		case "ChineseSimplified":
			bestscore_text.text = "最佳";
			break;
		case "Chinese":
			bestscore_text.text = "最佳";
			break;
		case "English":
			bestscore_text.text = "BEST";
			break;
		}
	}
	private void SetLanguage()
	{
		switch (language) {
		case "ChineseSimplified":
			starleap.scores_text.text = "得分";
			starleap.continue_text.text = "继续?";
			starleap.success_text1.text = "成功";
			starleap.fail_text1.text = "视频解析错误";
			break;
		case "Chinese":
			starleap.scores_text.text = "得分";
			starleap.continue_text.text = "继续?";
			starleap.success_text1.text = "成功";
			starleap.fail_text1.text = "视频解析错误";
			break;
		case "English":
			starleap.scores_text.text = "SCORE";
			starleap.continue_text.text = "CONTINUE?";
			starleap.success_text1.text = "SUCCESS";
			starleap.fail_text1.text = "VIDEO PARSING\nERROR";
			break;
		}
	}
	/// <summary>
	/// When color_count reaches the list length, makeColor and make_FloorColor append another ten
	/// entries, so index 10 repeats index 0 and the lists keep growing.
	/// </summary>
	public void level_manage() {
		game_stage++;
		if (game_force < max_force) {
			game_force += each_level_add_force;
		}
		if (game_rate < max_rate) {
			game_rate += each_level_add_rate;
		}
		// danger_time goes up by one per level and is passed to set_level, which writes it back.
		danger_time++;
		if (color_count >= level_color.Count) {
			makeColor ();
			make_FloorColor ();
		}
		set_level (game_stage, level_color [color_count], level_floorcolor [color_count], stone_force, game_rate, danger_time);
		color_count++;
	}
	//A level step at once, then one every game_level_time
	IEnumerator addlevel() {
		// The first level is applied at once, then one more every game_level_time seconds (30 by
		// default), until game_stage reaches max_level.
		while (game_stage < max_level) {
			level_manage ();
			yield return new WaitForSeconds (game_level_time);
		}
	}
	//Color manage main script will call (color_count = makecolor stop is 10;)
	public void makeColor() {
		// Appends to the list and never clears it, so each call adds ten more colors.
		level_color.Add(new Color(18f/255f,33f/255f,58f/255f));
		level_color.Add(new Color(23f/255f,43f/255f,42f/255f));
		level_color.Add(new Color(29f/255f,34f/255f,43f/255f));
		level_color.Add(new Color(41f/255f,36f/255f,53f/255f));
		level_color.Add(new Color(53f/255f,20f/255f,49f/255f));
		level_color.Add(new Color(44f/255f,21f/255f,53f/255f));
		level_color.Add(new Color(58f/255f,07f/255f,30f/255f));
		level_color.Add(new Color(51f/255f,32f/255f,32f/255f));
		level_color.Add(new Color(38f/255f,36f/255f,35f/255f));
        level_color.Add(new Color(15f / 255f, 15f / 255f, 15f / 255f));
    }
	//the floorc olor 
	public void make_FloorColor() {
		level_floorcolor.Add(new Color(45f/255f,74f/255f,96f/255f));
		level_floorcolor.Add(new Color(40f/255f,79f/255f,81f/255f));
		level_floorcolor.Add(new Color(63f/255f,73f/255f,86f/255f));
		level_floorcolor.Add(new Color(71f/255f,71f/255f,99f/255f));
		level_floorcolor.Add(new Color(91f/255f,47f/255f,83f/255f));
		level_floorcolor.Add(new Color(84f/255f,54f/255f,91f/255f));
		level_floorcolor.Add(new Color(102f/255f,44f/255f,68f/255f));
		level_floorcolor.Add(new Color(102f/255f,61f/255f,61f/255f));
		level_floorcolor.Add(new Color(79f/255f,75f/255f,74f/255f));
		level_floorcolor.Add(new Color(61f/255f,61f/255f,61f/255f));
	}
	//Control level change , texts change(Level 1,level 2 ...), when stage up change backgroundcolor ,set up the main camera backgroudncolor , floor color, stone make rate , dangerous time
	public void set_level(int num , Color c , Color d , Vector2 v , float f , float dt){
		
		text_stage.text = "LEVEL "+num;
        // The level label fades in over 1 s, and the fade-out tween starts after a 1 s delay.
        text_stage.DOFade(1, 1);
        text_stage.DOFade(0, 1).SetDelay(1);
		// This reaches the main component through the MainCamera object instead of using this
		// instance.
		GameObject.Find ("MainCamera").GetComponent<main>().cam.backgroundColor = c;
		GameObject.Find ("MainCamera").GetComponent<main>().stone_force = v;
		GameObject.Find ("MainCamera").GetComponent<main>().stone_make_rate = f;
		GameObject.Find ("floor").GetComponent<SpriteRenderer>().material.color = d;
		danger_time = dt;
	}
//Game Start and player birth
	public void Game_init(){
		player_state = STATE_1;
		// A reborn run undoes one level step first, because addlevel calls level_manage right away
		// on restart, so the stage, values and color index come back to where they were at death.
		if (player_reborn) {
			game_stage--;
			game_force -= each_level_add_force;
			game_rate -= each_level_add_rate;
			danger_time--;
			color_count--;
			Instantiate (Game_player, new Vector2 (-4f, 1f), Quaternion.identity);
		} else {
			game_stage = 0;
			Instantiate (Game_player, new Vector2 (-4f, 1f), Quaternion.identity);
		}
		// The coroutine is started by name so that StopCoroutine("addlevel") in Player_dead can
		// stop it.
		StartCoroutine ("addlevel");
	}
	public void Player_dead(){
		// menu.gameNumb counts deaths since the last interstitial, and Show_menu compares it with
		// menu.advNumb.
		menu.gameNumb++;
		player_state = STATE_0;
		game_over_times++;
		StopCoroutine ("addlevel");
		// The delay lets the blast sound start before the explosion object replaces the player.
		Invoke ("player_blow", 0.3f);
		starleapAudio.bgmusicStop ();
		starleapAudio.blastPlay ();
	}
	private void player_blow(){
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		Instantiate (blow, new Vector2 (player.transform.position.x - each_level_add_rate, player.transform.position.y), Quaternion.identity);
		Destroy (player);
		Invoke ("Show_menu", 0.5f);
		stones = GameObject.FindGameObjectsWithTag ("wall");
		// Each "wall"-tagged object is destroyed one second later, so obstacles linger briefly
		// behind the explosion.
		for(int i = stones.Length ; i > 0 ; i -- ){
			Destroy (stones [i - 1] , 1.0f);
		}
	}
	private void Show_menu(){
		// Continue is offered only on the first death of a run with a score of at least 60 while a
		// rewarded video is loaded; Scores_End is skipped on this path, so the best score is saved
		// here.
		if (total_score >= chance_reborn_score && game_over_times == 1
				&& GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded() == true) {
			starleap.Canvas_Continue.gameObject.SetActive (true);
			if (total_score > bestscores) {
				PlayerPrefs.SetFloat ("bestscores", total_score);
				bestscore.text = total_score.ToString ("f1");
				bestscores = total_score;
			}
		} else {
			// menu.IntNumb is 0 after RequestInterstitial starts a load; ShowInterstitial then
			// sets it to 1 and resets gameNumb.
			if (menu.IntNumb == 0 && menu.gameNumb > menu.advNumb
			) { 
				GameObject.Find("MainCamera").GetComponent<playAdmob>().ShowInterstitial();
			}
			// Resets the count so the next run can offer continue again.
			game_over_times = 0;
			starleap.Canvas_GameOver.gameObject.SetActive(true);
			Scores_End ();
		}
	}
	public void Game_reload(){
		//clear what you done
		game_stage = 0;
		game_over_times = 0;
	}
	/// <summary>
	/// makeStone uses this as the exclusive upper bound when it picks a stone.
	/// </summary>
	public static int random_stone = 12;
}
