/*
 * Declares a RevMobScript reference alongside empty Awake and OnEnable callbacks.
 */
using UnityEngine;

public class AdInitGameOver : MonoBehaviour {

	RevMobScript revMobRef;

	void Awake(){
	}
	
	void OnEnable () {
	}
	
	
}
