/*
 * Offers a static screen-shake hit event that other classes can subscribe to.
 */
using UnityEngine;

public class CavernBossGenerator : MonoBehaviour {

	public delegate void ScreenShakeHit();
	public static event ScreenShakeHit OnScreenShakeHit;
}
