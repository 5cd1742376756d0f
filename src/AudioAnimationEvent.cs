/*
 * Plays one clip from a serialized list through AudioHelper.CreatePlayAudioObject_Mod. The new
 * audio object is parented to this transform at zero local offset, so it follows this object. Each
 * play method clamps the selection index into the array's range. PlayAudio_LoopSafe stores the
 * object it creates for each index in cachedClips and will not start that clip again while the
 * entry is non-null.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioAnimationEvent : MonoBehaviour
{
	[SerializeField]
	private AudioClip[] clips;

	private static List<AudioSource> activeSounds;

	/// <summary>
	/// One slot per clip, written only by PlayAudio_LoopSafe.
	/// </summary>
	private GameObject[] cachedClips;

	static AudioAnimationEvent()
	{
		AudioAnimationEvent.activeSounds = new List<AudioSource>();
	}

	private void Awake()
	{
		// Sized from clips in Awake, so the clip array must be assigned before Awake runs.
		this.cachedClips = new GameObject[this.clips.Length];
	}

	private void PlayAudio(int selection)
	{
		if (this.clips.Length == 0)
		{
			Debug.LogError("No Audio Clips loaded!");
			return;
		}
		// Clamping sends out-of-range selections to the nearest end clip: with 3 clips, selection
		// 5 plays clips[2] and -1 plays clips[0].
		GameObject audioObject = AudioHelper.CreatePlayAudioObject_Mod(this.clips[Mathf.Clamp(selection, 0, this.clips.Length - 1)]);
		audioObject.transform.parent = base.transform;
		audioObject.transform.localPosition = Vector3.zero;
	}

	private void PlayAudioOnOwner(int selection)
	{
		if (this.clips.Length == 0)
		{
			Debug.LogError("No Audio Clips loaded!");
			return;
		}
		GameObject audioObject = AudioHelper.CreatePlayAudioObject_Mod(this.clips[Mathf.Clamp(selection, 0, this.clips.Length - 1)]);
		audioObject.transform.parent = base.transform;
		audioObject.transform.localPosition = Vector3.zero;
	}

	private void PlayAudio_LoopSafe(int selection)
	{
		if (this.clips.Length == 0)
		{
			Debug.LogError("No Audio Clips loaded!");
			return;
		}
		selection = Mathf.Clamp(selection, 0, this.clips.Length - 1);
		// Unity's overloaded null check is true again once the stored audio object is destroyed,
		// so the clip can play again after that.
		if (this.cachedClips[selection] != null)
		{
			return;
		}
		GameObject audioObject = AudioHelper.CreatePlayAudioObject_Mod(this.clips[Mathf.Clamp(selection, 0, this.clips.Length - 1)]);
		audioObject.transform.parent = base.transform;
		audioObject.transform.localPosition = Vector3.zero;
		this.cachedClips[selection] = audioObject;
	}

	private void PlayAudio_Single(int selection)
	{
		if (this.clips.Length == 0)
		{
			Debug.LogError("No Audio Clips loaded!");
			return;
		}
		GameObject audioObject = AudioHelper.CreatePlayAudioObject_Mod(this.clips[Mathf.Clamp(selection, 0, this.clips.Length - 1)]);
		audioObject.transform.parent = base.transform;
		audioObject.transform.localPosition = Vector3.zero;
	}
}
