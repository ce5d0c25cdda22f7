using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Canvas script: the panels' labels, the continue and game-over panels, and the continue
/// button.
/// </summary>
public class starleap : MonoBehaviour {
	public Text scores_text;
	public Text continue_text;
	public Text success_text1;
	public Text fail_text1;
	public Canvas Canvas_Continue;
	public Canvas Canvas_GameOver;
	//Continue button: plays the rewarded video, and on a reward the player is born again
	public void Continue_game(){
		GameObject cam = GameObject.Find ("MainCamera");
		cam.GetComponent<playAdmob> ().ShowRewardBasedVideo ();
		if (main.VideoPlay == 1) {
			Canvas_Continue.gameObject.SetActive (false);
			cam.GetComponent<main> ().player_reborn = true;
			cam.GetComponent<main> ().Game_init ();
		}
	}
}
