/*
 * Plays pilot radio lines through Voice, with a cooldown per category and a shared busy flag that
 * lets only one line sequence run at a time. Play and PlaySingle index seven-entry arrays by
 * ePilotVoiceType, so any value passed must be below seven. Both run the line as a coroutine on
 * instance, which Awake sets. _Play waits while busy, speaks, and for some categories chains a
 * reply through ResponsePositive, which clears busy afterwards. ResetDelay sets each category's
 * next allowed time to now plus its start delay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PilotVoiceManager : MonoBehaviour
{
	private static bool busy;
	public static PilotVoiceManager instance;
	/// <summary>
	/// Next allowed time for each category; these start at zero, so every category is open until
	/// the first play or ResetDelay.
	/// </summary>
	private static float[] lastTimeArray = new float[7];
	private static float[] delayTimeArray = new float[]{
		5f,
		30f,
		10f,
		3f,
		25f,
		10f,
		30f
	};
	private static float[] startDelayTimeArray = new float[]{
		0f,
		10f,
		5f,
		0f,
		5f,
		0f,
		0f
	};
	private static int[] lastVoice = new int[]{
		-1,
		-1,
		-1,
		-1,
		-1,
		-1,
		-1
	};
	private static string[][] voicesArray = new string[][]{
		new string[] {"After you captain", "Captain", "Ready for orders"},
		new string[] {"Attacking target", "Take them down", "Enemy spotted"},
		new string[] {"Enemy down", "Target down"},
		new string[] {"Im out", "Mayday man down"},
		new string[] {
			"Cover me",
			"Need help",
			"Need backup",
			"Watch out"
		},
		new string[] {"Roger", "Lets do it"},
		new string[] {"Im in position", "Regroup team", "Stick together"}
	};
	
	public virtual void  Awake ()
	{
		instance = this;
		// A line cut off by a scene load never cleared the flag, which belongs to all managers.
		busy = false;
	}
	
	
	public static void  Play (ePilotVoiceType idx)
	{
		// Calls made during the cooldown are dropped, not queued: category 1 has a 30 s delay, so
		// after a play at t = 100 it stays silent until t = 130.
		if (((lastTimeArray[(int)idx] - Time.time) <= 0)) {
			lastTimeArray[(int)idx] = Time.time + delayTimeArray[(int)idx];
			int i = Rnd.R (voicesArray[(int)idx].Length);
			// Avoids repeating the previous line by stepping to the next index: with two lines, a
			// last pick of 0 and a roll of 0 gives 1.
			if ((lastVoice[(int)idx] == i))
				i = (i + 1) % voicesArray[(int)idx].Length;
			string sentence = "p " + voicesArray[(int)idx][i];
			lastVoice[(int)idx] = i;
			instance.StartCoroutine (instance._Play (idx, sentence));
		}
	}
	
	
	public static void  PlaySingle (ePilotVoiceType idx, string voice)
	{
		if (((lastTimeArray[(int)idx] - Time.time) <= 0)) {
			// The cooldown is set before the name is looked up, so a name that is not found still
			// blocks the category until the delay expires.
			lastTimeArray[(int)idx] = Time.time + delayTimeArray[(int)idx];
			int voiceIndex = -1;
			int voiceCount = voicesArray[(int)idx].Length;
			for (int j = 0; j < voiceCount; j++) {
				if ((voicesArray[(int)idx][j] == voice)) {
					voiceIndex = j;
					break;
				}
			}
			if ((voiceIndex != -1)) {
				string sentence = "p " + voice;
				lastVoice[(int)idx] = voiceIndex;
				instance.StartCoroutine (instance._Play (idx, sentence));
			} else
				Debug.LogWarning ("PilotVoiceManager: Can't find voice [" + voice + "] in " + idx);
		}
	}
	
	
	public static void  ResetDelay ()
	{
		for (int i = 0; i < startDelayTimeArray.Length; i++)
			lastTimeArray[i] = Time.time + startDelayTimeArray[i];
	}
	
	
	private IEnumerator  _Play (ePilotVoiceType type, string sentence)
	{
		// Polls in one-second steps while any category's line is still marked busy.
		while (busy)
			yield return new WaitForSeconds (1f);
		
		Voice.Play (sentence);
		// Each branch below clears busy again, either itself after 2 s or through
		// ResponsePositive.
		busy = true;
		
		switch (type)
		{
		// Attack
		case ePilotVoiceType.attack:
			// The compared text includes the "p " prefix added by the callers; only this attack
			// line gets a reply.
			if ((sentence == "p Take them down"))
				StartCoroutine (instance.ResponsePositive ("Lets do it", 2f));
			else {
				yield return new WaitForSeconds (2f);
				
				busy = false;
			}
			break;
		// Death
		case ePilotVoiceType.death:
			StartCoroutine (instance.ResponsePositive ("Regroup team", 4f));
			break;
		// Hit
		case ePilotVoiceType.hit:
			StartCoroutine (instance.ResponsePositive ("Roger", 1.5f));
			break;
		default:
			yield return new WaitForSeconds (2f);
			
			busy = false;
			break;
		}
	}
	
	
	private IEnumerator  ResponsePositive (string voice, float delay)
	{
		// The reply starts at least 1 s after the main line, and busy clears 2 s after the reply:
		// for a death line this is 4 + 2 = 6 s.
		if ((delay < 1f))
			delay = 1f;
		
		yield return new WaitForSeconds (delay);
		
		string sentence = "p " + voice;
		Voice.Play (sentence);
		
		yield return new WaitForSeconds (2f);
		
		busy = false;
	}

}
