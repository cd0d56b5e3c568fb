/*
 * Counts enables: each OnEnable adds one to the saved gameoverAd value, and a missing key reads as
 * 0, so the first enable stores 1.
 */
using UnityEngine;

public class AdInitWin : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	void OnEnable () {
		int i = PlayerPrefs.GetInt("gameoverAd") + 1;
		PlayerPrefs.SetInt("gameoverAd", i);
	}


}
