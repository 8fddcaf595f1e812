using System.Collections;
using System.Collections.Generic;
using TelraTia.Audio;
using UnityEngine;

/// <summary>
/// Plays the game's sounds through audio sources on its own object: sound effects and interface sounds as
/// one-shots, music on its own source (looping or not), and looping sound effects each on a source kept under a
/// key. A sound given by name is loaded from Resources. A looping sound can fade in; the payoff jingle can mute the
/// music while it plays.
/// </summary>
public class AudioManager : SingletonComponent<AudioManager>
{
	#region Fields
	private Dictionary<AudioChannel, AudioSource> m_Channels = new Dictionary<AudioChannel, AudioSource>();
	private Dictionary<string, AudioSource> m_LoopingSFX = new Dictionary<string, AudioSource>();
	private bool m_IsMusicLooping = true;
	private const float LOOPING_SFX_FADE_TIME = 0.5f;
	private const string SHORT_PAYOFF_SFX_PATH = "SFX/ShortPayoff";
	private Dictionary<AudioSource, float> m_Fades = new Dictionary<AudioSource, float>();
	private float m_MusicMutedUntil = -1f;
	private Dictionary<AudioClip, float> m_SFXEndTimes = new Dictionary<AudioClip, float>();
	private Dictionary<string, AudioClip> m_LoopingSFXEnds = new Dictionary<string, AudioClip>();
	#endregion

	#region Properties
	public bool IsPlayingMusic
	{
		get { return GetSource(AudioChannel.Music).isPlaying; }
	}

	public bool IsVOPlaying
	{
		get { return GetSource(AudioChannel.VO).isPlaying; }
	}

	/// <summary>
	/// Whether voice-overs are heard.
	/// </summary>
	public bool IsVOEnabled
	{
		get { return GetSource(AudioChannel.VO).volume > 0f; }
	}
	#endregion

	#region MonoBehaviour Messages
	/// <summary>
	/// Fades in the looping sounds that fade in (to the volume kept for them), and gives the music its volume back
	/// when the jingle that muted it has played.
	/// </summary>
	private void Update()
	{
		foreach (KeyValuePair<AudioSource, float> fade in new List<KeyValuePair<AudioSource, float>>(m_Fades))
		{
			fade.Key.volume = Mathf.MoveTowards(fade.Key.volume, fade.Value, Time.deltaTime / LOOPING_SFX_FADE_TIME);
			if (fade.Key.volume == fade.Value)
			{
				m_Fades.Remove(fade.Key);
			}
		}
		if (m_MusicMutedUntil >= 0f && Time.time > m_MusicMutedUntil)
		{
			m_MusicMutedUntil = -1f;
			GetSource(AudioChannel.Music).volume = 1f;
		}
	}
	#endregion

	#region Public Methods
	public void PlaySFX(AudioClip clip)
	{
		if (clip != null)
		{
			GetSource(AudioChannel.SFX).PlayOneShot(clip);
			m_SFXEndTimes[clip] = Time.time + clip.length;
		}
	}

	public void PlaySFX(string path)
	{
		PlaySFX(Resources.Load<AudioClip>(path));
	}

	public void PlaySFX(AudioClip clip, float volume)
	{
		if (clip != null)
		{
			GetSource(AudioChannel.SFX).PlayOneShot(clip, volume);
		}
	}

	/// <summary>
	/// Plays the short payoff jingle, with the music muted while it plays when muteMusic is set.
	/// </summary>
	public void PlayShortPayoffSFX(bool muteMusic)
	{
		AudioClip clip = Resources.Load<AudioClip>(SHORT_PAYOFF_SFX_PATH);
		PlaySFX(clip);
		if (muteMusic && clip != null)
		{
			GetSource(AudioChannel.Music).volume = 0f;
			m_MusicMutedUntil = Time.time + clip.length;
		}
	}

	/// <summary>
	/// Plays a voice-over in place of the one that plays.
	/// </summary>
	public void PlayVOSFX(AudioClip clip)
	{
		AudioSource source = GetSource(AudioChannel.VO);
		source.clip = clip;
		source.Play();
	}

	/// <summary>
	/// Plays a sound effect after the delay, at the volume: as a one-shot beside the others, or in place of the
	/// sound effect that plays.
	/// </summary>
	public void PlaySFX(string path, bool isOneShot, float delay = 0.0f, float volume = 1.0f)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip != null)
		{
			StartCoroutine(PlaySFXAfter(clip, isOneShot, delay, volume));
		}
	}

	/// <summary>
	/// Plays an interface sound: as a one-shot beside the others, or in place of the interface sound that plays.
	/// </summary>
	public void PlayUISFX(AudioClip clip, bool isOneShot = true)
	{
		if (clip == null)
		{
			return;
		}
		AudioSource source = GetSource(AudioChannel.UISFX);
		if (isOneShot)
		{
			source.PlayOneShot(clip);
		}
		else
		{
			source.clip = clip;
			source.Play();
		}
	}

	/// <summary>
	/// Plays a clip in a loop under the key, in place of what the key played.
	/// </summary>
	public void PlayLoopingSFX(string key, AudioClip clip, float volume)
	{
		AudioSource source;
		if (!m_LoopingSFX.TryGetValue(key, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			m_LoopingSFX[key] = source;
		}
		source.clip = clip;
		source.loop = true;
		source.volume = volume;
		source.Play();
	}

	public void PlayLoopingSFX(string key, string path, float volume)
	{
		PlayLoopingSFX(key, Resources.Load<AudioClip>(path), volume);
	}

	/// <summary>
	/// Plays a clip in a loop under the key, rising from silence to the volume when fadeIn is set.
	/// </summary>
	public void PlayLoopingSFX(string key, AudioClip clip, float volume, bool fadeIn)
	{
		PlayLoopingSFX(key, clip, volume);
		if (fadeIn)
		{
			AudioSource source = m_LoopingSFX[key];
			source.volume = 0f;
			m_Fades[source] = volume;
		}
	}

	public void StopLoopingSFX(string key)
	{
		AudioSource source;
		if (m_LoopingSFX.TryGetValue(key, out source))
		{
			m_Fades.Remove(source);
			source.Stop();
		}
		AudioClip endClip;
		if (m_LoopingSFXEnds.TryGetValue(key, out endClip))
		{
			m_LoopingSFXEnds.Remove(key);
			PlaySFX(endClip);
		}
	}

	/// <summary>
	/// Plays the start clip once and the loop clip in a loop under the key; stopping the key plays the end clip.
	/// </summary>
	public void PlayLoopingSFX(string key, AudioClip startClip, AudioClip loopClip, AudioClip endClip, float volume = 1.0f, bool fadeIn = false)
	{
		PlaySFX(startClip, volume);
		PlayLoopingSFX(key, loopClip, volume, fadeIn);
		m_LoopingSFXEnds[key] = endClip;
	}

	/// <summary>
	/// Stops the loop of the key, and forgets it when it is removed.
	/// </summary>
	public void StopLoopingSFX(string key, bool isRemoved)
	{
		StopLoopingSFX(key);
		if (isRemoved)
		{
			RemoveLoopingSFX(key);
		}
	}

	public void StopAllLoopingSFX()
	{
		foreach (AudioSource source in m_LoopingSFX.Values)
		{
			source.Stop();
		}
	}

	/// <summary>
	/// Stops the loop of the key and forgets it.
	/// </summary>
	public void RemoveLoopingSFX(string key)
	{
		AudioSource source;
		if (m_LoopingSFX.TryGetValue(key, out source))
		{
			source.Stop();
			Destroy(source);
			m_LoopingSFX.Remove(key);
		}
	}

	public bool IsLoopingSFXPlaying(string key)
	{
		AudioSource source;
		return m_LoopingSFX.TryGetValue(key, out source) && source.isPlaying;
	}

	/// <summary>
	/// Whether the music played next loops.
	/// </summary>
	public void SetMusicAsLooping(bool isLooping)
	{
		m_IsMusicLooping = isLooping;
	}

	public void PlayMusic(string path)
	{
		PlayMusic(Resources.Load<AudioClip>(path));
	}

	/// <summary>
	/// Plays the music of the name as the background theme, looping or not.
	/// </summary>
	public void PlayBackgroundTheme(string path, bool isLooping)
	{
		SetMusicAsLooping(isLooping);
		PlayMusic(path);
	}

	public void StopMusic()
	{
		GetSource(AudioChannel.Music).Stop();
	}

	/// <summary>
	/// Stops the voice-over that plays.
	/// </summary>
	public void StopVOSFX()
	{
		GetSource(AudioChannel.VO).Stop();
	}

	/// <summary>
	/// Whether the sound effect, played by PlaySFX, is still playing.
	/// </summary>
	public bool IsSFXPlaying(AudioClip clip)
	{
		float endTime;
		return clip != null && m_SFXEndTimes.TryGetValue(clip, out endTime) && Time.time <= endTime;
	}

	/// <summary>
	/// Plays a sound effect that can be stopped, with the music at the ducked volume for the duration.
	/// </summary>
	public void PlaySFXWithMusicDucking(AudioClip clip, float musicVolume, float duration)
	{
		if (clip == null)
		{
			return;
		}
		AudioSource source = GetSource(AudioChannel.SFX);
		source.clip = clip;
		source.Play();
		GetSource(AudioChannel.Music).volume = musicVolume;
		m_MusicMutedUntil = Time.time + duration;
	}

	/// <summary>
	/// Stops the sound effect when it is the one that plays; one that PlaySFX played no longer counts as playing.
	/// </summary>
	public void StopSFX(AudioClip clip)
	{
		AudioSource source = GetSource(AudioChannel.SFX);
		if (clip != null && source.clip == clip)
		{
			source.Stop();
		}
		if (clip != null)
		{
			m_SFXEndTimes.Remove(clip);
		}
	}

	/// <summary>
	/// Plays the sound of the path in a loop under the key, rising from silence to the volume when fadeIn is set.
	/// </summary>
	public void PlayLoopingSFX(string key, string path, float volume = 1.0f, bool fadeIn = false)
	{
		PlayLoopingSFX(key, Resources.Load<AudioClip>(path), volume, fadeIn);
	}

	/// <summary>
	/// Plays the start clip once and the loop clip in a loop under the key, with no end clip.
	/// </summary>
	public void PlayLoopingSFX(string key, AudioClip startClip, AudioClip loopClip)
	{
		PlayLoopingSFX(key, startClip, loopClip, null);
	}

	/// <summary>
	/// Plays the clip as the music, looping as SetMusicAsLooping said, rising from silence when fadeIn is set.
	/// </summary>
	public void PlayMusic(AudioClip clip, bool fadeIn = false)
	{
		AudioSource source = GetSource(AudioChannel.Music);
		source.clip = clip;
		source.loop = m_IsMusicLooping;
		source.Play();
		if (fadeIn)
		{
			source.volume = 0f;
			m_Fades[source] = 1f;
		}
	}

	/// <summary>
	/// Plays the jingle of the path as a sound effect, with the music muted while it plays.
	/// </summary>
	public void PlaySFXMuteMusic(string path)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		PlaySFX(clip);
		if (clip != null)
		{
			GetSource(AudioChannel.Music).volume = 0f;
			m_MusicMutedUntil = Time.time + clip.length;
		}
	}
	#endregion

	#region Private Methods
	private IEnumerator PlaySFXAfter(AudioClip clip, bool isOneShot, float delay, float volume)
	{
		if (delay > 0.0f)
		{
			yield return new WaitForSeconds(delay);
		}
		AudioSource source = GetSource(AudioChannel.SFX);
		if (isOneShot)
		{
			source.PlayOneShot(clip, volume);
		}
		else
		{
			source.clip = clip;
			source.volume = volume;
			source.Play();
		}
	}

	private AudioSource GetSource(AudioChannel channel)
	{
		AudioSource source;
		if (!m_Channels.TryGetValue(channel, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			m_Channels[channel] = source;
		}
		return source;
	}
	#endregion
}
