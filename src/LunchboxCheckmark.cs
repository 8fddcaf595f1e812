/*
 * Plays a checkmark as a chain of tweens and an animation. Show places it off screen at zero
 * scale, then iTween moves it to the origin and scales it to full size. When the move completes,
 * it plays a random named clip or the default clip and starts a timer as long as that clip. When
 * the timer ends, Update has advanced it to HideTransition, which tweens the mark back off screen
 * and down to zero scale. When that move completes, the disappear callback runs once and is
 * cleared.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a checkmark in from off screen, plays a random animation and moves it out again.
/// </summary>
public class LunchboxCheckmark : Checkmark
{
    // FIELDS: --------------------------------------------------------------------

    // constants:
    const string ON_HIDE_CALLBACK_NAME = "OnHideTransitionComplete";
    /// <summary>
    /// These strings must match the private method names below, because iTween calls the completion
    /// method by name on the oncompletetarget object.
    /// </summary>
    const string ON_SHOW_CALLBACK_NAME = "OnShowTransitionComplete";

    // editors:
    [SerializeField]
    private Animation m_Animation = null;

    /// <summary>
    /// When this is null or empty, the Animation's default clip plays instead.
    /// </summary>
    [SerializeField]
    private string[] m_AnimationNames = null;

    /// <summary>
    /// Seconds used by both the move and the scale tweens, for showing and for hiding.
    /// </summary>
    [SerializeField]
    private float m_TransitionAnimationDuration = 0.5f;

    [SerializeField]
    private iTween.EaseType m_MoveEaseType = iTween.EaseType.linear;

    [SerializeField]
    private iTween.EaseType m_ScaleEaseType = iTween.EaseType.easeOutSine;

    // privates:
    private Timer m_AnimationTimer = new Timer(0f);


    // PUBLIC METHODS: ------------------------------------------------------------

    public override void Show(OnCheckMarkDisappeared onCheckMarkDisappeared = null)
    {
        // Stored until the hide tween completes. It is then called and cleared.
        this.m_OnCheckMarkDisappeared = onCheckMarkDisappeared;
        this.ShowTransition();

        // play a checkmark sound effect
        if (this.m_CheckmarkSFX != null)
        {
            AudioManager.Instance.PlaySFX(this.m_CheckmarkSFX, 1.3f);
        }
    }


    // MONOBEHAVIOUR METHODS: -----------------------------------------------------

    protected override void Update()
    {
        // Advancing this timer is what eventually calls HideTransition, which PlayAnimation sets
        // as its completion handler.
        this.m_AnimationTimer.Update();
    }


    // PRIVATE METHODS: -----------------------------------------------------------

    private Bounds GetCombinedRendererBounds()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        // The first renderer seeds the bounds, so the object needs at least one child Renderer. An
        // empty array would throw here.
        Bounds bounds = renderers[0].bounds;

        foreach (Renderer renderer in renderers)
        {
            // Skips the seed renderer so its bounds aren't added twice.
            if (renderer != null && renderer != renderers[0])
            {
                bounds.Encapsulate(renderer.bounds);
            }
        }

        return bounds;
    }

    private Vector3 GetHiddenPosition()
    {
        Bounds bounds = this.GetCombinedRendererBounds();

        // determine hidden position off screen
        Vector3 position = transform.position;
        // The position is the screen size plus half the combined bounds, and z is kept. For
        // example, a 1024x768 screen and extents of (50, 40) give (1074, 808).
        position.x = Screen.width + bounds.extents.x;
        position.y = Screen.height + bounds.extents.y;

        return position;
    }

    private void HideTransition()
    {
        Vector3 position = this.GetHiddenPosition();

        Hashtable moveToPosArgs = new Hashtable();
        moveToPosArgs.Add("easetype", this.m_MoveEaseType);
        moveToPosArgs.Add("position", position);
        moveToPosArgs.Add("time", this.m_TransitionAnimationDuration);
        moveToPosArgs.Add("oncomplete", ON_HIDE_CALLBACK_NAME);
        moveToPosArgs.Add("oncompletetarget", this.gameObject);

        Hashtable scaleArgs = new Hashtable();
        scaleArgs.Add("easetype", this.m_ScaleEaseType);
        // Scales x and y to zero but keeps z at 1.
        scaleArgs.Add("scale", new Vector3(0f, 0f, 1f));
        scaleArgs.Add("time", this.m_TransitionAnimationDuration);

        // Stops any running show or hide tween first, so the two never move the object at the same
        // time.
        iTween.Stop(this.gameObject);
        iTween.MoveTo(this.gameObject, moveToPosArgs);
        iTween.ScaleTo(this.gameObject, scaleArgs);
    }

    private void ShowTransition()
    {
        // Snaps to the hidden position at zero scale, so every show starts from the same
        // off-screen state.
        this.transform.position = this.GetHiddenPosition();
        this.transform.localScale = Vector3.zero;

        Hashtable moveToPosArgs = new Hashtable();
        moveToPosArgs.Add("easetype", this.m_MoveEaseType);
        // Moves to the origin in x and y and keeps the current depth.
        moveToPosArgs.Add("position", new Vector3(0F, 0F, this.transform.position.z));
        moveToPosArgs.Add("time", this.m_TransitionAnimationDuration);
        moveToPosArgs.Add("oncomplete", ON_SHOW_CALLBACK_NAME);
        moveToPosArgs.Add("oncompletetarget", this.gameObject);

        Hashtable scaleArgs = new Hashtable();
        scaleArgs.Add("easetype", this.m_ScaleEaseType);
        scaleArgs.Add("scale", Vector3.one);
        scaleArgs.Add("time", this.m_TransitionAnimationDuration);

        iTween.Stop(this.gameObject);
        iTween.MoveTo(this.gameObject, moveToPosArgs);
        iTween.ScaleTo(this.gameObject, scaleArgs);
    }

    private void OnHideTransitionComplete()
    {
        if (this.m_OnCheckMarkDisappeared != null)
        {
            this.m_OnCheckMarkDisappeared();
        }
        // Cleared after the call, so one Show gives at most one disappear notification.
        this.m_OnCheckMarkDisappeared = null;
    }

    private void OnShowTransitionComplete()
    {
        this.PlayAnimation();
        this.m_IsShowing = true;
        this.m_IsFading = false;
        this.m_Timer = 1f;
        // Marks the mark as showing and fully opaque once it has arrived.
        this.SetAlpha(1.0f);
    }

    private void PlayAnimation()
    {
        if (m_Animation == null)
        {
            Debug.LogError("m_Animation is null.", this.gameObject);
            return;
        }

        float animationDuration = 0f;

        // play either a random animation or the default one
        if (m_AnimationNames != null && m_AnimationNames.Length > 0)
        {
            // Random.Range with ints leaves out the upper bound, so every entry can be picked.
            string animationName = m_AnimationNames[UnityEngine.Random.Range(0, m_AnimationNames.Length)];

            // The clip length sets how long the mark stays before the hide tween starts.
            animationDuration = this.m_Animation[animationName].clip.length;

            this.m_Animation.Play(animationName);
        }
        else
        {
            animationDuration = this.m_Animation.clip.length;

            this.m_Animation.Play();
        }


        // Sets HideTransition as the timer's completion handler and starts the timer with the
        // clip's length.
        this.m_AnimationTimer.m_OnDone = this.HideTransition;
        this.m_AnimationTimer.Start(animationDuration);
    }
}
