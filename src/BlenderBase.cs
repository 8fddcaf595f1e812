/*
 * State machine for a blender. OnBlend moves IDLE to BLENDING. Update promotes it to
 * BLENDING_ENOUGH, with shaking, once the blend timer passes m_BlendDuration; releasing then gives
 * SUCCESS, while holding past m_BlendTimeOut gives FAILED and an explosion. After the explosion
 * the state waits m_TimeBetweenFailAndReset, plays the optional flash and returns to IDLE.
 * Observers are notified on entering BLENDING, SUCCESS, FAILED and that final IDLE. The bowl's
 * BlenderContentController, looked up in EnableAppliance, receives speed and timer values to
 * animate the contents.
 */
using BakingEnums;
using UnityEngine;

public class BlenderBase : ApplianceTool
{
public enum eState
{
IDLE,
BLENDING,
BLENDING_ENOUGH,
SUCCESS,
WAITING_FOR_RESET,
FAILED,
}

protected const string SHAKING_SFX_TAG = "shaking";
protected const string EXPLOSION_ANIMATION_NAME = "explosion";
protected const float BLENDER_MAX_SPEED = 1.0f;
protected const float ACCERATING_LOW_PASS_FILTER_FACTOR = 0.025f;
protected const float DECCERATING_LOW_PASS_FILTER_FACTOR = 0.033333335f;
protected const float BLENDER_CAP_POP_DURATION = 0.5f;
protected const float SHAKE_AMPLITUDE_MODIFIER = 5.0f;
protected const float SHAKE_SPEED_MODIFIER = 50.0f;
protected const float TIME_BETWEEN_FAIL_AND_RESET = 0.5f;

public string m_ExplosionAnimationName = EXPLOSION_ANIMATION_NAME;
public Transform m_BlenderAnchor;
public Transform m_CapAnchor;
public GameObject m_BlenderCap;
public Animation m_ExplosionAnimation;
public float m_TimeBetweenFailAndReset = 0.5f;
public AudioClip m_ExplosionSFX;
public BakingFlash m_FlashAnimation;
public AudioClip m_ShakingSFX;
public AudioClip m_LoopSFXBlendStart;
public AudioClip m_LoopSFXBlendLoop;
public AudioClip m_LoopSFXBlendEnd;

[SerializeField] private HintAnimation m_InactivityHint;

protected float m_BlendDuration;
protected float m_BlendTimeOut;
/// <summary>
/// The timer grows only in BLENDING and BLENDING_ENOUGH and is cleared only by Reset. Releasing
/// early and pressing again therefore continues from the earlier total.
/// </summary>
public float m_BlendTimer;
protected eState m_CurrentState;
protected float m_BlendingSpeed;
protected Checkmark m_Checkmark ;
/// <summary>
/// Captured in OnItemDisplayed; Reset moves the transform back to it, and Shake oscillates around
/// its x.
/// </summary>
protected Vector3 m_InitialPosition;
protected BlenderContentController m_BlenderController;
/// <summary>
/// Set after the explosion ends; when it runs down to zero, BlenderReset starts.
/// </summary>
protected float m_ResetTimer;
protected bool m_LoopSFXStarted = false;

#region Unity methods
protected override void OnDestroy()
{
base.OnDestroy();
m_BlenderAnchor = null;
m_CapAnchor = null;
m_BlenderCap = null;
m_ExplosionAnimation = null;
m_FlashAnimation = null;

// The shaking loop is removed on destroy so it does not keep playing after the blender is gone.
// The null check covers teardown after the audio manager has already gone.
if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying(SHAKING_SFX_TAG))
{
	AudioManager.Instance.RemoveLoopingSFX(SHAKING_SFX_TAG);
}
}

protected virtual void Update()
{
// While paused nothing advances: timers, state changes, speed easing and rotation all freeze.
if(PauseManager.Instance.IsPaused)
return;

// Update timer
if(m_CurrentState == eState.BLENDING || m_CurrentState == eState.BLENDING_ENOUGH)
{
m_BlendTimer += Time.deltaTime;
if(m_CurrentState == eState.BLENDING_ENOUGH)
Shake();
}
else if(m_CurrentState == eState.IDLE || m_CurrentState == eState.SUCCESS)
{
// In IDLE and SUCCESS, speed loses a thirtieth of its value each frame, for example 1.0 to about
// 0.967.
m_BlendingSpeed = Mathf.Lerp(m_BlendingSpeed, 0.0f, DECCERATING_LOW_PASS_FILTER_FACTOR);
}

// This check and the timeout check below run in the same frame. A timer already past both limits
// therefore goes from BLENDING to FAILED in a single frame.
if(m_CurrentState == eState.BLENDING && m_BlendTimer >= m_BlendDuration)
{
// Blend is enough, the blender shakes until the player releases the button
OnBlendEnough();
}
	
// Blend timeout, spilling time!
if(m_CurrentState == eState.BLENDING_ENOUGH && m_BlendTimer >= m_BlendTimeOut)
	OnBlendFailed();

// Explosion animation ended
if(m_CurrentState == eState.FAILED && (m_ExplosionAnimation == null || !m_ExplosionAnimation.IsPlaying(m_ExplosionAnimationName)))
	OnExplosionEnded();

// Update the blender rotation
if(m_BlendingSpeed > 0.0f && m_CurrentState != eState.FAILED)
	UpdateBlenderAnimation();
	
// Reset timer
if(m_ResetTimer > 0.0f)
{
// The countdown does not depend on state. BlenderReset runs once, on the frame it crosses zero,
// because the timer then stays at or below zero.
m_ResetTimer -= Time.deltaTime;
if(m_ResetTimer <= 0.0f)
BlenderReset();
}
}
#endregion

#region Methods
public override void Reset()
{
base.Reset();
m_CurrentState = eState.IDLE;
m_BlendTimer = 0.0f;
m_BlendingSpeed = 0.0f;
transform.position = m_InitialPosition;
if(m_ExplosionAnimation != null)
{
m_ExplosionAnimation.Stop(m_ExplosionAnimationName);
m_ExplosionAnimation.gameObject.SetActive(false);
}

OnResetAppliance();
}

public override void EnableAppliance(bool enabled)
{
base.EnableAppliance(enabled);

// The controller is looked up from the current recipe step's bowl on every enable and disable.
// Without a step or bowl ID, an error is logged and the previous controller is kept.
RecipeStep recipeStep = RecipeManager.Instance.GetCurrentRecipeStep();
string bowlID = null;
if (recipeStep != null)
{
bowlID = recipeStep.RecipeStepBowl();
}

if (!string.IsNullOrEmpty(bowlID))
{
Bowl bowl = RecipeManager.Instance.GetRecipeItem<Bowl>(bowlID, eComponentTypes.BOWL);
m_BlenderController = bowl.BowlContentController as BlenderContentController;
}
else
{
// It can be null for simulation mode
Debug.LogError("Bowl ID is invalid.", gameObject);
}

// Only enabling resets; disabling leaves state and timers as they are.
if(enabled == true)
Reset();
}

public override void OnItemDisplayed()
{
base.OnItemDisplayed();

// The displayed position becomes the rest position used by Reset and Shake, and observers receive
// the current state right away.
m_InitialPosition = transform.position;

ResetInactivityHint();

NotifyObservers(m_CurrentState);
}

protected virtual void UpdateBlenderAnimation()
{
OnUpdateBlenderAnimation();
}

protected virtual void OnBlend()
{
// Only IDLE starts a blend. In other states a press still stops the hint and may start the loop
// sound, but changes no state.
if(m_CurrentState == eState.IDLE)
{
m_CurrentState = eState.BLENDING;
NotifyObservers(m_CurrentState);
}

StopInactivityHint();

// m_LoopSFXStarted stops repeated press events from starting the Blender loop twice; it is cleared
// wherever that loop is stopped.
if (null != m_LoopSFXBlendLoop && !m_LoopSFXStarted)
{
	AudioManager.Instance.PlayLoopingSFX("Blender", m_LoopSFXBlendStart, m_LoopSFXBlendLoop, m_LoopSFXBlendEnd);
	m_LoopSFXStarted = true;
}
}

protected virtual void OnStopBlend()
{
// Releasing before the duration returns to IDLE without notifying observers and restarts the
// inactivity hint. Releasing while blended enough counts as success. Any other state ignores the
// release.
if(m_CurrentState == eState.BLENDING)
{
m_CurrentState = eState.IDLE;

ResetInactivityHint();
}
else if(m_CurrentState == eState.BLENDING_ENOUGH)
{
OnBlendSuccess();
}

if (null != m_LoopSFXBlendLoop && m_LoopSFXStarted)
{
	AudioManager.Instance.StopLoopingSFX("Blender");
	m_LoopSFXStarted = false;
}
}

protected virtual void OnBlendEnough()
{
// Observers are not told about BLENDING_ENOUGH; the change shows only through the shaking sound
// and Shake running in Update.
m_CurrentState = eState.BLENDING_ENOUGH;

if(m_ShakingSFX != null)
AudioManager.Instance.PlayLoopingSFX(SHAKING_SFX_TAG, m_ShakingSFX, 1f, false);
}

protected virtual void OnBlendSuccess()
{
StopInactivityHint();

if(!AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying(SHAKING_SFX_TAG))
AudioManager.Instance.StopLoopingSFX(SHAKING_SFX_TAG);

m_CurrentState = eState.SUCCESS;
NotifyObservers(m_CurrentState);
}

protected virtual void OnBlendFailed()
{
StopInactivityHint();
// Order matters. EnableAppliance(false) lets subclasses disable input (the automatic blender
// disables its button). Reset then returns position and timers to rest, sets IDLE and hides the
// explosion. Only after that is FAILED set and the explosion shown.
EnableAppliance(false);
Reset();
m_CurrentState = eState.FAILED;
PlayBlendingExplosionAnimation();
if (m_BlenderController != null)
m_BlenderController.PlayEndBlenderAnimation();
OnBlendingFailed();

if(!AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying(SHAKING_SFX_TAG))
AudioManager.Instance.StopLoopingSFX(SHAKING_SFX_TAG);

if(null != m_ExplosionSFX)
AudioManager.Instance.PlaySFX(m_ExplosionSFX);

if (null != m_LoopSFXBlendLoop && m_LoopSFXStarted)
{
	AudioManager.Instance.StopLoopingSFX("Blender");
	m_LoopSFXStarted = false;
}

NotifyObservers(m_CurrentState);
}

protected void PlayBlendingExplosionAnimation()
{
StopInactivityHint();

if(m_ExplosionAnimation != null)
{
m_ExplosionAnimation.gameObject.SetActive(true);
// A forced colour is applied first; if content colouring is also on, the bowl's average tint then
// overrides it.
if (m_BlenderController != null && m_BlenderController.ForceExplosionColor)
{
SetForcedExplosionColor(m_BlenderController.ExplosionColor);
}
if (m_BlenderController != null && m_BlenderController.UseContentExplosionColor)
{
Bowl bowl = m_BlenderController.GetComponent<Bowl>();
if (bowl != null)
{
SetForcedExplosionColor(bowl.GetAverageTint());
}
}
m_ExplosionAnimation.Play(m_ExplosionAnimationName);
}

if(m_BlenderCap != null)
{
Vector3 animTarget = m_BlenderCap.transform.position;
// The target keeps the cap's x and z and sets y to half the main camera's pixel height plus the
// cap renderer's height. It is treated as a world position and reached over
// BLENDER_CAP_POP_DURATION seconds.
animTarget.y = (CameraManager.Instance.MainCamera.pixelHeight / 2) + m_BlenderCap.GetComponent<Renderer>().bounds.size.y;
InterpolationAnimation anim = InterpolationAnimation.InterpolateObject(m_BlenderCap, animTarget, Vector3.zero, Vector3.one, BLENDER_CAP_POP_DURATION);
anim._IsLocal = false;
anim.StartAnimation();
}
}

protected virtual void SetForcedExplosionColor(Color color)
{
Renderer[] explosionRenderers = m_ExplosionAnimation.gameObject.GetComponentsInChildren<Renderer>(true);
for (int i = 0; i < explosionRenderers.Length; i++)
{
// Each explosion renderer gets its own random delta in [-0.25, 0.25]. Non-negative values go to
// Darken, and negative ones, still signed, go to Lighten.
float delta = UnityEngine.Random.Range(-0.25f, 0.25f);
if (delta >= 0)
{
explosionRenderers[i].material.color = color.Darken(delta);
}
else
{
explosionRenderers[i].material.color = color.Lighten(delta);
}
}
}

protected void Shake()
{
Vector3 pos = transform.position;
// Amplitude grows linearly from 0 at m_BlendDuration to 5 at m_BlendTimeOut. With 4.5 and 8, a
// timer of 6.25 gives 1.75 / 3.5 * 5 = 2.5 units. Only x moves, as a sine of 50 radians per second
// of blend time.
float amplitue = ((m_BlendTimer - m_BlendDuration) / (m_BlendTimeOut - m_BlendDuration)) * SHAKE_AMPLITUDE_MODIFIER;
pos.x = m_InitialPosition.x + Mathf.Sin(m_BlendTimer * SHAKE_SPEED_MODIFIER) * amplitue;
transform.position = pos;
}

protected virtual void BlenderReset()
{
if(m_FlashAnimation != null)
{
// With a flash, the sequence completes in its callback; without one, it completes at once.
m_FlashAnimation.Play(new BakingFlash.OnStateCompleted(OnBlendingSequenceComplete));
}
else
{
OnBlendingSequenceComplete();
}
}

protected virtual void OnBlendingSequenceComplete()
{
// Returning to IDLE here lets OnBlend start a new attempt after a failure.
m_CurrentState = eState.IDLE;
NotifyObservers(m_CurrentState);

OnBlenderReset();
}

protected virtual void OnExplosionEnded()
{
//As soon as the explosion animation ended, stop it and wait to reset
m_ResetTimer = m_TimeBetweenFailAndReset;
// WAITING_FOR_RESET keeps the explosion-ended check in Update from firing again every frame while
// m_ResetTimer runs down.
m_CurrentState = eState.WAITING_FOR_RESET;
}

protected virtual void OnBlendingFailed()
{
// Stop animations
if (m_BlenderController != null)
{
m_BlenderController.StopAnimatedLayers();
}
}

protected virtual void OnUpdateBlenderAnimation()
{
// Update
if (m_BlenderController != null)
{
// Speed, elapsed time and required duration are passed so the content can animate its progress;
// without a controller nothing happens.
m_BlenderController.UpdateBlendingAnimation(this.m_BlendingSpeed, this.m_BlendTimer, this.m_BlendDuration);
}
}

protected virtual void OnResetAppliance()
{

}

protected virtual void OnBlenderReset()
{
if (m_BlenderController != null)
{
m_BlenderController.ResetBlendingStep();
}

ResetInactivityHint();
}

protected virtual void ResetInactivityHint()
{
if(m_InactivityHint != null)
m_InactivityHint.Reset();
}

protected virtual void StopInactivityHint()
{
if(m_InactivityHint != null)
m_InactivityHint.StopAnimation();
}
#endregion
}
