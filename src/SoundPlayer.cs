using UnityEngine;

/// <summary>
/// Plays a sound effect from its Resources path. Mute and the volume setting act through
/// AudioListener.volume, which Preferences sets.
/// </summary>
public class SoundPlayer
{
	public void Play(string resourcePath, float volume)
	{
		AudioClip clip = Resources.Load<AudioClip>(resourcePath);
		AudioSource.PlayClipAtPoint(clip, Vector3.zero, volume);
	}
}
