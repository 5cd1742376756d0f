/*
 * Holds references to the stash's suit, mod and song wrapper objects.
 */
using UnityEngine;

public class BuyMoreStashButton : MonoBehaviour {

    public GameObject stashWrapper_suits;
    public GameObject stashWrapper_mods;
    public GameObject stashWrapper_songs;
}
