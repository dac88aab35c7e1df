/*
 * Keeps a single persistent music player that chooses a clip set by music type and fades between
 * tracks. Static calls such as Battle or Menu change a shared type, and the live instance swaps
 * its clip array and raises the change flag. Update fades to zero while that flag is set and then
 * stops the source. Its play check then starts a random clip from the new set and fades up to the
 * slider volume times volumeMul.
 */
using UnityEngine;


[System.Serializable]
public class MusicManager : MonoBehaviour {

    public bool

    enableMusicOnStart = false;

    private AudioClip[] clip;

    public AudioClip[] clipExploration, clipBattle, clipMenu;

    [System.NonSerialized]

    public static float volumeMul = 1;

    private bool change = false;

    private AudioSource audios;

    [System.NonSerialized]
    private static MusicManager instance;

    /// <summary>
    /// Static, so a type set before any instance exists is still applied when Start calls
    /// UpdateClip.
    /// </summary>
    [System.NonSerialized] private static MusicType clipType = MusicType.menu;

    /// <summary>
    /// -1 means nothing has played yet, and Play treats it as the first call.
    /// </summary>
    private int lastClip = -1;

    public virtual void Awake()

    {
        // A later copy destroys itself, so the first instance, kept across scene loads, stays the
        // only player.
        if (instance != null)
            Destroy(gameObject);
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            audios = (AudioSource)GetComponent(typeof(AudioSource));
        }
    }

    public virtual void Start()

    {
        if (enableMusicOnStart) MUI_data.SetFloat(
                    eSettingsSlider.audioMusicVol, 0.2f);
        UpdateClip();
        // Starting at zero lets Update fade the music in.
        audios.volume = 0;
    }

/// <summary>
/// With several clips, rerolls until the pick differs from the last one. On the first call previousClip is -1
/// and lastClip becomes 0, so the loop is skipped and clip 0 plays first. An empty array plays
/// nothing.
/// </summary>
public virtual void Play()	{
        int previousClip = lastClip;
        if (lastClip == -1)
            lastClip = 0;
        if (clip.Length < 1)
            return;
        if (clip.Length == 1)
            lastClip = 0;
        else
            while (previousClip == lastClip)
        {
            lastClip = Random.Range(0, clip.Length);
        }

        audios.clip = clip[lastClip];
        audios.Play();
	}

public virtual void Stop()	{
        if (instance)
            instance.audios.Stop();
	}

public virtual void Resume()	{
        if (instance)
            instance.audios.Play();
	}

    public virtual void Update()

    {
        float volume = MUI_data.GetFloat(eSettingsSlider.audioMusicVol) * volumeMul;

        if (change && audios.isPlaying)
        {
            // Each frame closes a share of Time.deltaTime * 4 of the gap, about 7% at 60 fps.
            // Below 0.001 the old track stops and change clears.
            if (audios.volume > 0)
                audios.volume = Mathf.Lerp(audios.volume, 0, Time.deltaTime * 4);
            if (audios.volume < 0.001f)
            {
                audios.Stop();
                change = false;
            }

        }

        // The 0.001 band ends tiny endless lerp steps once the volume is near its target.
        if (!change)
            if (audios.volume < volume - 0.001f || audios.volume > volume + 0.001f)
                audios.volume =
                Mathf.Lerp(audios.volume, volume, Time.deltaTime * 4);

        // A slider under 0.05 silences the music. A stopped source, including one stopped at the
        // end of a fade-out, is restarted here with a new clip.
        if (volume < 0.05f && audios.isPlaying)
            audios.Stop();
        else
        if (volume > 0.05f && !audios.isPlaying)
            Play();

    }

    public static void Menu()

    {
        SetTypeIfDifferent(MusicType.menu);
    }

    public static void Battle()

    {
        SetTypeIfDifferent(MusicType.battle);
    }

    public static void Exploration()

    {
        SetTypeIfDifferent(MusicType.exploration);
    }

    public static void SetTypeIfDifferent(MusicType type)

    {
        // An unchanged type is skipped, so the current track is not faded out and restarted.
        if (clipType != type)
            SetType(type);
    }

    public static void SetType(MusicType type)

    {
        clipType = type;
        if (instance)
            instance.UpdateClip();
    }

    public virtual void UpdateClip()

    {
        change = true;


        switch (clipType)

        {
            case MusicType.menu:
                clip = clipMenu;
                break;
            case MusicType.exploration:
                clip = clipExploration;
                break;
            case MusicType.battle:
                clip = clipBattle;
                break;

        }
    }
}
