/*
 * Holds the list of story options that belong to one menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStoryOptionWrapper : MonoBehaviour {

    public List<UIStoryOption> storyOptions;
}
