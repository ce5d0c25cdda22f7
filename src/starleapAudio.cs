using UnityEngine;

/// <summary>
/// The game scene's sound, on the MainCamera: background music and the blast.
/// </summary>
public class starleapAudio : MonoBehaviour {
	public AudioSource bgmusic;
	public AudioSource blast;
	void Start(){
		// Music plays only when menu.musicPlay is 1, as in the menu.
		if (menu.musicPlay == 1) {
			bgmusic.Play();
		}
	}
	public void bgmusicStop(){
		bgmusic.Stop();
	}
	public void blastPlay(){
		blast.Play();
	}
}
