using UnityEngine;

public static class Sound
{
	/// <summary>
	/// Plays the clip of that name unless sound is off (PlayerPrefs "SOUND" 0, written by the
	/// settings popup).
	/// </summary>
	public static void Play(string name)
	{
		if (PlayerPrefs.GetInt("SOUND", 1) <= 0)
		{
			return;
		}

		AudioClip clip = Resources.Load<AudioClip>(name);
		if (clip != null)
		{
			AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		}
	}
}
