/*
 * Counts enables: each OnEnable adds one to the saved gameoverdraw value, and a missing key reads
 * as 0, so the first enable stores 1.
 */
using UnityEngine;

public class AdInitDraw : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	void OnEnable () {
		int i = PlayerPrefs.GetInt("gameoverdraw") + 1;
		PlayerPrefs.SetInt("gameoverdraw", i);
	}


}
