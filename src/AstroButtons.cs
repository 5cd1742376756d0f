/*
 * Unity component exposing four inspector-assigned category objects and two parameterless
 * handlers.
 */
using UnityEngine;

public class AstroButtons : MonoBehaviour {

    public GameObject modsCategory;
    public GameObject suitsCategory;
    public GameObject starmapCategory;
    public GameObject musicCategory;

    public void Back()
    {
    }

    public void ButtonBackClick()
	{
    }
}
