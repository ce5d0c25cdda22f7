/*
 * Spawns obstacle prefabs at a fixed x and a random height on a repeating timer whose period is
 * main.stone_make_rate. Update polls that rate and restarts the timer when set_level changes it.
 * No stone spawns while main.player_state is STATE_0.
 */
using UnityEngine;
public class makeStone : MonoBehaviour {
    public GameObject stone1;
    public GameObject stone2;
    public GameObject stone3;
    public GameObject stone4;
    public GameObject stone5;
    public GameObject stone6;
    private int randomStone;
    private float y;
    //y position
    public static int random;
    //Stone y position random range
    public int randomCount;
    private float stoneRate;
    //control stone rate
    private float x = 2.4f;
    //x position will not change
    public void Start()
    {
        stoneRate = GameObject.Find("MainCamera").GetComponent<main>().stone_make_rate;
        copyStone();
    }


    void Update(){	
		// Comparing against the cached rate means the timer restarts only when a level change sets
		// a new value.
		if (stoneRate != GameObject.Find ("MainCamera").GetComponent<main> ().stone_make_rate) {
			stoneRate = GameObject.Find ("MainCamera").GetComponent<main> ().stone_make_rate;
			init_start ();
		}
	}
	void makeStones(){
		if (main.player_state == main.STATE_0) {
			return;
		}
		// Height bands are rolled again until they differ from the previous stone's band, so two
		// stones in a row never share one, and y comes from the final roll.
		do {
			random = Random.Range (0, 3);
			switch (random) {
			case 0:
				y = Random.Range (5.5f, -2.5f);      
	            break;
			case 1:
				y = Random.Range (4.5f, -2f);
	            break;
			case 2:
				y = Random.Range (5.2f, -1.2f);
	            break;
			}
		} while(random == randomCount);
        

		randomCount = random;
		// Draws 0 to main.random_stone - 1, but only 0 to 5 spawn a prefab; at the default 12,
		// about half of the ticks spawn nothing.
		randomStone = Random.Range (0, main.random_stone);
		switch (randomStone) {
		case 0:
			Instantiate (stone1, new Vector3 (x, y, transform.position.z), Quaternion.identity);
			break;
		case 1:
			Instantiate(stone2, new Vector3(x, y, transform.position.z), Quaternion.identity);
                    break;
		case 2:
			Instantiate(stone3, new Vector3(x, y, transform.position.z), Quaternion.identity);
                    break;
		case 3:
			Instantiate(stone4, new Vector3(x, y, transform.position.z), Quaternion.identity);
                    break;
		case 4:
			Instantiate(stone5, new Vector3(x, y, transform.position.z), Quaternion.identity);
                    break;
		case 5:
			Instantiate(stone6, new Vector3(x, y, transform.position.z), Quaternion.identity);
                    break;
		}
	}
	void copyStone(){
		// The first spawn comes 1 s after start, and the rate is read once, so later changes need
		// init_start.
		InvokeRepeating("makeStones", 1, GameObject.Find("MainCamera").GetComponent<main>().stone_make_rate);
	}
	public void init_start (){
		// The old repeating invoke is cancelled before Start schedules a new one, so only one
		// spawn timer runs.
		CancelInvoke ("makeStones");
		Start ();
	}
}
