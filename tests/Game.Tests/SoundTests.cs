/*
 * Tests the game's sound scripts by stepping the engine against stub sources and clips, covering
 * music switching and volume, voice lines, wingman chatter, delayed playback and impact sounds.
 * The constructor uses reflection to clear the static MusicManager instance and PilotVoiceManager
 * busy flag, and resets the static volume multiplier and voice toggle, so every test starts from
 * the same static state. Dispose resets the toggle and multiplier again. Heard samples a source
 * once per frame to list which clips started, and several tests compare that list with an expected
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Music, voice lines, wingman chatter and the small sound scripts (job 18).</summary>
public class SoundTests : EngineTest
{
	public SoundTests()
	{
		// These private static fields outlive a single test, so a manager or busy flag left over
		// from an earlier test could otherwise remain set.
		typeof(MusicManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(PilotVoiceManager).GetField("busy", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		MusicManager.volumeMul = 1f;
		Voice.toggleVoice = false;
	}

	public override void Dispose()
	{
		Voice.toggleVoice = false;
		MusicManager.volumeMul = 1f;
		base.Dispose();
	}

	static AudioSource Source(string name)
	{
		var go = new GameObject(name);
		return go.AddComponent<AudioSource>();
	}

	/// <summary>The clips that start on the source within the seconds run, in order.</summary>
	static List<string> Heard(AudioSource source, float seconds)
	{
		var heard = new List<string>();
		AudioClip last = null;
		float lastTime = 0f;
		// The frame count is rounded up so the whole span is covered even when it is not a
		// multiple of the frame step.
		for (int i = 0; i < Mathf.CeilToInt(seconds / Engine.frameStep); i++)
		{
			Engine.Frames(1);
			// A start counts when the source is playing and either its clip changed since the last
			// frame or its time went backwards, which catches the same clip restarting.
			if (source.isPlaying && (source.clip != last || source.time < lastTime)) heard.Add(source.clip.name);
			// Storing null while stopped means a clip that plays again after silence is counted as
			// a new start.
			last = source.isPlaying ? source.clip : null;
			lastTime = source.time;
		}
		return heard;
	}

	[Fact]
	public void TheMusicFollowsTheSituationAtTheSettingsVolume()
	{
		// As Host's "start" scene builds it.
		AudioSource audio = Source("Music");
		var manager = audio.gameObject.AddComponent<MusicManager>();
		manager.clipMenu = new[] { new AudioClip { name = "menu_1" }, new AudioClip { name = "menu_2" } };
		manager.clipExploration = new[] { new AudioClip { name = "exploration_1", length = 10f }, new AudioClip { name = "exploration_2", length = 10f } };
		manager.clipBattle = new[] { new AudioClip { name = "battle_1", length = 10f } };
		MusicManager.SetType(MusicType.menu);
		Engine.Frames(2);
		Assert.StartsWith("menu_", audio.clip.name);

		MusicManager.Exploration();
		Engine.Run(4f);
		Assert.StartsWith("exploration_", audio.clip.name);
		Assert.Equal(0.5f, audio.volume, 2);

		MusicManager.Battle();
		Engine.Frames(1);
		// The switch to battle is not immediate: the exploration clip is still current one frame
		// later, and battle_1 takes over within three seconds.
		Assert.StartsWith("exploration_", audio.clip.name);
		Engine.Run(3f);
		Assert.Equal("battle_1", audio.clip.name);

		MusicManager.volumeMul = 0.3f;
		MUI_data.SetFloat(eSettingsSlider.audioMusicVol, 0.8f);
		Engine.Run(2f);
		// 0.24 is 0.3 × 0.8, the multiplier times the music slider value.
		Assert.Equal(0.24f, audio.volume, 2);

		MUI_data.SetFloat(eSettingsSlider.audioMusicVol, 0.1f);
		Engine.Frames(1);
		Assert.False(audio.isPlaying);
	}

	[Fact]
	public void AVoiceLinePlaysItsClipsInTurnAndNotWhenVoiceIsOff()
	{
		AudioSource audio = Source("Voice");
		audio.gameObject.AddComponent<Voice>();

		Voice.Play("u Enemy Aproach u Destroyer ahead");
		Voice.PlayOne("u Shield 50%");
		// Play splits its text into two clips, each loaded under "Voice/", and the PlayOne issued
		// while they run is never heard.
		Assert.Equal(new[] { "Voice/u Enemy Aproach", "Voice/u Destroyer ahead" }, Heard(audio, 3f));

		Voice.PlayOne("u Shield 50%");
		Engine.Frames(1);
		Voice.PlayOne("u Shield 25%");
		Voice.toggleVoice = true;
		Voice.Play("u Jump complete");
		// Only the first line is heard; the PlayOne sent a frame later and the Play after
		// toggleVoice is set are both silent.
		Assert.Equal(new[] { "Voice/u Shield 50%" }, Heard(audio, 3f));
	}

	[Fact]
	public void WingmenChatterOneAtATimeAfterTheirDelays()
	{
		AudioSource audio = Source("Voice");
		audio.gameObject.AddComponent<Voice>();
		new GameObject("PilotVoiceManager").AddComponent<PilotVoiceManager>();
		Engine.Frames(1);

		PilotVoiceManager.ResetDelay();
		PilotVoiceManager.Play(ePilotVoiceType.attack);
		PilotVoiceManager.PlaySingle(ePilotVoiceType.death, "Im out");
		PilotVoiceManager.PlaySingle(ePilotVoiceType.death, "Mayday man down");
		PilotVoiceManager.PlaySingle(ePilotVoiceType.recrute, "Captain");
		PilotVoiceManager.PlaySingle(ePilotVoiceType.positive, "Not a line");
		PilotVoiceManager.PlaySingle(ePilotVoiceType.positive, "Roger");

		// Within twelve seconds exactly these three lines play, one after another, and the other
		// requests produce nothing.
		Assert.Equal(new[] { "Voice/p Im out", "Voice/p Regroup team", "Voice/p Captain" }, Heard(audio, 12f));
	}

	[Fact]
	public void TimedAudioPlaysAfterItsWaitOnEachEnable()
	{
		AudioSource audio = Source("Alarm");
		audio.clip = new AudioClip { name = "alarm", length = 10f };
		audio.gameObject.SetActive(false);
		audio.gameObject.AddComponent<TimedAudioPlay>().waitTime = 0.5f;
		audio.gameObject.SetActive(true);
		// Each re-enable restarts the 0.5 second wait, so the source is silent at 0.4 seconds and
		// playing by 0.6 seconds on both passes.
		for (int enable = 0; enable < 2; enable++)
		{
			Engine.Run(0.4f);
			Assert.False(audio.isPlaying);
			Engine.Run(0.2f);
			Assert.True(audio.isPlaying);
			audio.Stop();
			audio.gameObject.SetActive(false);
			audio.gameObject.SetActive(true);
		}
	}

	[Fact]
	public void AHardImpactSoundsAtItsContactPoint()
	{
		AudioSource sound = Source("Impact");
		sound.clip = new AudioClip { name = "impact" };
		var ship = new GameObject("Ship").AddComponent<CollisionSound>();
		ship.soundObject = sound;
		var hit = new ContactPoint { point = new Vector3(1f, 2f, 3f) };

		// A relative speed of 2 stays silent while 3 plays, and the sound source is moved to the
		// first contact point.
		ship.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0f, 2f, 0f), contacts = new[] { hit } });
		Assert.False(sound.isPlaying);
		ship.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0f, 3f, 0f), contacts = new[] { hit } });
		Assert.True(sound.isPlaying);
		Assert.Equal(hit.point, sound.transform.position);
	}
}
