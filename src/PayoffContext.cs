/*
 * Holds the payoff scene's character animator, thought bubble and anchors. It plays bubble sounds
 * timed to the character's animation and runs payoff music as a jingle followed by a loop.
 * PlayJingleThenLoop stops the music, plays the jingle as a sound effect and starts a countdown.
 * Update lowers that countdown only while the game is unpaused, and at zero starts the loop clip
 * under the LoopingTag tag.
 */
using UnityEngine;

public class PayoffContext : Context
{
	private const string DEFAULT_MUSIC_PATH = "Audio/Music/";

	public const string SUCCESS_LOOPING_TAG = "LoopingTag";

	[SerializeField]
	private HKAnimator m_DorriNex;

	[SerializeField]
	private SpecialOrderToughtBubble m_ThoughtBubble;

	[SerializeField]
	private GameObject m_ThoughtBubbleAnchor;

	[SerializeField]
	private GameObject m_GiftAnchor;

	private AudioClip m_LoopAudio;

	private float m_PayoffMusicTimer;

	private bool m_IsPLayingPayoffMusic;

	public HKAnimator NorleRiaAnimation
	{
		get
		{
			return m_DorriNex;
		}
	}

	public SpecialOrderToughtBubble ThoughtBubble
	{
		get
		{
			return m_ThoughtBubble;
		}
	}

	public GameObject ThoughtBubbleAnchor
	{
		get
		{
			return m_ThoughtBubbleAnchor;
		}
	}

	public GameObject GiftAnchor
	{
		get
		{
			return m_GiftAnchor;
		}
	}

	protected override void Update()
	{
		base.Update();
		if (!PauseManager.Instance.IsPaused && m_IsPLayingPayoffMusic)
		{
			// A 3-second jingle with a 0.5-second delay starts the loop after 3.5 unpaused
			// seconds. Paused time does not count.
			m_PayoffMusicTimer -= Time.deltaTime;
			if (m_PayoffMusicTimer <= 0f)
			{
				// The flag is cleared first so the loop starts only once.
				m_IsPLayingPayoffMusic = false;
				AudioManager.Instance.PlayLoopingSFX("LoopingTag", null, m_LoopAudio);
			}
		}
	}

	public void TimeShowBubbleSFX(string animationName, float triggerTime = 0f)
	{
		// A positive trigger time ties the sound to that point of the named animation through the
		// animator. Zero or less plays it at once.
		if (triggerTime > 0f)
		{
			NorleRiaAnimation.CurrentAnimationEvent(animationName, triggerTime, ShowBubbleSFX);
		}
		else
		{
			ShowBubbleSFX();
		}
	}

	public void TimeHideBubbleSFX(string animationName, float triggerTime = 0f)
	{
		if (triggerTime > 0f)
		{
			NorleRiaAnimation.CurrentAnimationEvent(animationName, triggerTime, HideBubbleSFX);
		}
		else
		{
			HideBubbleSFX();
		}
	}

	public void PlayJingleThenLoop(string audioClipPath, string loopAudioClipPath, float loopDelay = 0f)
	{
		// Each clip is looked up under Audio/Music/ first, then at the path as given,
		// independently of the other.
		AudioClip audioClip = (AudioClip)Resources.Load("Audio/Music/" + audioClipPath);
		m_LoopAudio = (AudioClip)Resources.Load("Audio/Music/" + loopAudioClipPath);
		if (audioClip == null)
		{
			audioClip = (AudioClip)Resources.Load(audioClipPath);
		}
		if (m_LoopAudio == null)
		{
			m_LoopAudio = (AudioClip)Resources.Load(loopAudioClipPath);
		}
		PlayJingleThenLoop(audioClip, loopDelay);
	}

	public void PlayJingleThenLoop(AudioClip audioClip, float delay)
	{
		// The clip must be non-null because its length sets the countdown. This overload keeps
		// whichever loop clip was loaded last.
		m_IsPLayingPayoffMusic = true;
		m_PayoffMusicTimer = audioClip.length + delay;
		AudioManager.Instance.StopMusic();
		AudioManager.Instance.PlaySFX(audioClip);
	}

	private void ShowBubbleSFX()
	{
		AudioManager.Instance.PlaySFX("Cafeteria/HKLUNCHBOX_WishBubble_Appear");
	}

	private void HideBubbleSFX()
	{
		AudioManager.Instance.PlaySFX("Cafeteria/HKLUNCHBOX_WishBubble_Disappear");
	}
}
