using UnityEngine;

public static class AudioHelper
{
	/// <summary>
	/// A new object playing the clip, destroyed when the clip ends.
	/// </summary>
	public static GameObject CreatePlayAudioObject_Mod(AudioClip clip)
	{
		GameObject audioObject = new GameObject(clip.name);
		AudioSource source = audioObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.Play();
		Object.Destroy(audioObject, clip.length);
		return audioObject;
	}
}
