/*
 * Declares a static inst field through which one instance can be shared.
 */
using UnityEngine;

public class gameCenterScript : MonoBehaviour {
	public static gameCenterScript inst;

}
