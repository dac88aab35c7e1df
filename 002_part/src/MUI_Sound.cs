using UnityEngine;

/// <summary>
/// The sounds of the menus. One object of the scene carries this with an AudioSource and the
/// clips, in the order of Sound; Play is static so any script can call it. With no such object,
/// or no clip for a sound, nothing plays.
/// </summary>
[System.Serializable]
public class MUI_Sound : MonoBehaviour
{
	public enum Sound
	{
		Click = 0,	// a button pressed
		Open = 1,	// a window or message shown
		Close = 2,	// a window closed
		Accept = 3	// a choice confirmed
	}

	public AudioClip[] clips;

	[System.NonSerialized]
	static protected MUI_Sound instance;
	protected AudioSource audios;

	public virtual void Awake()
	{
		instance = this;
		audios = GetComponent<AudioSource>();
	}

	public virtual void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}

	static public void Play(Sound sound)
	{
		Play((int)sound);
	}

	/// <summary>
	/// Plays clip i at the sound effects volume of the settings.
	/// </summary>
	static public void Play(int i)
	{
		if(!instance || !instance.audios || instance.clips == null)
			return;
		if(i < 0 || i >= instance.clips.Length || !instance.clips[i])
			return;

		instance.audios.volume = MUI_data.GetFloat(eSettingsSlider.sfx);
		instance.audios.clip = instance.clips[i];
		instance.audios.Play();
	}
}
