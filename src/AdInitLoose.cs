/*
 * Counts enables: each OnEnable adds one to the saved gameoverloose value, and a missing key reads
 * as 0, so the first enable stores 1.
 */
using UnityEngine;

public class AdInitLoose : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	void OnEnable () {
		int i = PlayerPrefs.GetInt("gameoverloose") + 1;
		PlayerPrefs.SetInt("gameoverloose", i);
	}
	
	
}
