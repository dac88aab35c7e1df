using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays voice lines. A line is one or more clip keys, each starting "u " (the ship's voice) or
/// "p " (the pilot), e.g. "u Enemy Aproach u Destroyer ahead"; its clips play in turn, loaded
/// from Resources under "Voice/". The static calls reach the last Voice that woke.
/// </summary>
[System.Serializable]
public class Voice : MonoBehaviour
{
	/// <summary>
	/// Set while the console speaks: voice lines are then not played at all.
	/// </summary>
	[System.NonSerialized]
	public static bool toggleVoice = false;
	[System.NonSerialized]
	static Voice instance;

	private AudioSource audios;
	private Queue<string> queue = new Queue<string>();

	public virtual void Awake () {
		instance = this;
		audios = (AudioSource)GetComponent(typeof(AudioSource));
	}

	/// <summary>
	/// Queues every clip of the line.
	/// </summary>
	public static void Play (string line) {
		if (toggleVoice || !instance)
			return;
		string key = null;
		foreach (string word in line.Split(' ')) {
			if (word == "u" || word == "p") {
				if (key != null) instance.queue.Enqueue(key);
				key = word;
			}
			else if (key != null && word.Length > 0)
				key += " " + word;
		}
		if (key != null) instance.queue.Enqueue(key);
	}

	/// <summary>
	/// Plays one clip, but only when no voice is playing or waiting, so repeated status lines
	/// do not pile up.
	/// </summary>
	public static void PlayOne (string key) {
		if (toggleVoice || !instance || instance.queue.Count > 0 || instance.audios.isPlaying)
			return;
		instance.queue.Enqueue(key);
	}

	public virtual void Update () {
		if (audios.isPlaying || queue.Count == 0)
			return;
		string key = queue.Dequeue();
		AudioClip clip = Resources.Load<AudioClip>("Voice/" + key);
		if (clip == null) {
			Debug.LogWarning("Voice: no clip " + key);
			return;
		}
		audios.clip = clip;
		audios.Play();
	}
}
