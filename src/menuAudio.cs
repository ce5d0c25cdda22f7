/*
 * Plays the menu background music only when menu.musicPlay equals 1.
 */
using UnityEngine;

public class menuAudio : MonoBehaviour {
    public AudioSource bgmusic;
    public AudioSource click;
    void Start(){
		if (menu.musicPlay == 1) {
			bgmusic.Play();
		}
	}
}
