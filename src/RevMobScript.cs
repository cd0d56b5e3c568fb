/*
 * Keeps its object alive across scene loads, and two seconds after Start it loads the scene at
 * build index 1.
 */
using UnityEngine;
using System.Collections;



public class RevMobScript : MonoBehaviour {

	
	void Awake () {
			DontDestroyOnLoad (this.gameObject);
	}

	void Start () {
		StartCoroutine ("LoadLevel");
	}

	IEnumerator LoadLevel(){

		yield return new WaitForSeconds (2.0f);
		Application.LoadLevel (1);

	}

}
