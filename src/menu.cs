using UnityEngine;

/// <summary>
/// The menu scene's script; its statics are the counters the game shares across scenes.
/// </summary>
public class menu : MonoBehaviour {
	//1 = music on
	public static int musicPlay = 1;
	//Deaths since the last interstitial
	public static int gameNumb = 0;
	//Deaths an interstitial waits for
	public static int advNumb = 3;
	//0 = an interstitial is pending (set by RequestInterstitial)
	public static int IntNumb = 1;
	//0 = a rewarded video is requested
	public static int admobNumb = 1;
}
