/*
 * Keeps a reference to the shop item chosen as current mod preview.
 */
using UnityEngine;

public class ShopStatusWrapper : MonoBehaviour {

    public ShopStatusCheck currentModPreview;
}
