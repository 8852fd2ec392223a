// Stand-in for the NGUI UI package: only what the game's scripts call.
using UnityEngine;

public static class NGUITools
{
	static AudioSource source;

	// Plays a clip once on a shared audio source that outlives scene loads.
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null || volume < 0.01f) return null;
		if (source == null) {
			GameObject go = new GameObject("NGUITools sound");
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
		}
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}
}
