using UnityEngine;

/// <summary>
/// The level's opening animation; its last frame calls StartAnimationFinished.
/// </summary>
public class StartAnimation : MonoBehaviour {

	public delegate void StartAnimationFinish();
	public static event StartAnimationFinish OnStartAnimationFinished;

	void StartAnimationFinished()	//	called from the start animation
	{
		if(OnStartAnimationFinished != null)
			OnStartAnimationFinished();
	}
}
