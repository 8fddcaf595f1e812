/*
 * Slides a panel between a displayed position and that position plus m_HiddenPositionDiff, in
 * local or world space per m_IsLocal. Initialize captures the displayed position lazily, and Show,
 * both Hide overloads and Toggle run it first. Moves go through Animate, which stops any running
 * animation, then either starts a quad-eased interpolation or snaps when the duration is zero.
 * When an interpolation finishes, the panel animation delegate receives whether the panel is
 * hidden.
 */
using UnityEngine;

public class UIPanel : Observer {
	public delegate void PanelAnimationCompleteDelegate(bool isHidden);

	public UIPanel.PanelAnimationCompleteDelegate PanelAnimationComplete {
		get {
			return this.m_PanelAnimationCompleteDelegate;
		}
		set {
			this.m_PanelAnimationCompleteDelegate = value;
		}
	}

	public bool m_HideOnStart;
	public float m_AnimationDuration=0.3f;
	public Vector3 m_HiddenPositionDiff=Vector3.zero;
	public AudioClip m_SFXShow;
	public AudioClip m_SFXHide;
	public bool m_IsLocal=true;

	protected Vector3 m_DisplayedPosition=Vector3.zero;
	protected UIPanel.PanelAnimationCompleteDelegate m_PanelAnimationCompleteDelegate;
	protected InterpolationAnimation m_CurrentAnimation;

	protected bool m_IsInitialized;
	protected bool m_IsHidden;


	public bool IsHidden {
		get {
			return this.m_IsHidden;
		}
	}

	protected override void Start() {
		base.Start();
		this.Initialize();
	}

	public void Toggle(bool display) {
		this.Initialize();
		if (display) {
			this.Show(true);
		} else {
			this.Hide(true);
		}
	}

	public virtual void Show(bool playSFX = true, bool canPause = true) {
		this.Initialize();
		if (playSFX) {
			AudioManager.Instance.PlaySFX(this.m_SFXShow);
		}
		// m_IsHidden changes before the move starts, so IsHidden reports the target state while
		// the animation runs.
		this.m_IsHidden = false;
		this.Animate(this.m_DisplayedPosition, this.m_AnimationDuration, canPause);
	}

	public virtual void Hide(bool playSFX = true, bool canPause = true) {
		this.Initialize();
		this.Hide(this.m_AnimationDuration, playSFX, canPause);
	}

	/// <summary>
	/// Does not call Initialize and starts no animation; it uses whatever displayed position has
	/// been captured so far.
	/// </summary>
	public virtual void HideImmediate() {
		if (this.m_IsLocal) {
			base.gameObject.transform.localPosition = this.m_DisplayedPosition + this.m_HiddenPositionDiff;
		} else {
			base.gameObject.transform.position = this.m_DisplayedPosition + this.m_HiddenPositionDiff;
		}
		this.m_IsHidden = true;
	}

	public virtual void Hide(float duration, bool playSFX = true, bool canPause = true) {
		this.Initialize();
		if (playSFX) {
			AudioManager.Instance.PlaySFX(this.m_SFXHide);
		}
		this.m_IsHidden = true;
		this.Animate(this.m_DisplayedPosition + this.m_HiddenPositionDiff, duration, canPause);
	}

	public void Initialize() {
		if (!this.m_IsInitialized) {
			// The flag is set before Hide runs, so the Initialize call inside Hide returns at once
			// instead of recursing.
			this.m_IsInitialized = true;
			if (this.m_IsLocal) {
				this.m_DisplayedPosition = base.transform.localPosition;
			} else {
				this.m_DisplayedPosition = base.transform.position;
			}
			if (this.m_HideOnStart) {
				// A zero duration makes Animate snap to the hidden position without firing the
				// completion delegate.
				this.Hide(0f, false);
			}
		}
	}

	protected void Animate(Vector3 newPosition, float duration, bool canPause = true) {
		if (this.m_CurrentAnimation != null) {
			// Stopping first lets a new Show or Hide replace one still in progress.
			this.m_CurrentAnimation.StopAnimation(true);
			this.m_CurrentAnimation = null;
		}
		if (duration > 0f) {
			if (this.m_IsLocal) {
				// Current rotation and scale are passed as the targets, so only the position
				// changes.
				this.m_CurrentAnimation = InterpolationAnimation.InterpolateObject(base.gameObject, newPosition, base.transform.localEulerAngles, base.transform.localScale, duration, InterpolationAnimation.EaseInOutType.Quad, new InterpolationAnimation.InterpolationCompleteDelegate(this.InterpolationCompleteDelegate), canPause);
			} else {
				this.m_CurrentAnimation = InterpolationAnimation.InterpolateObject(base.gameObject, newPosition, base.transform.eulerAngles, base.transform.localScale, duration, InterpolationAnimation.EaseInOutType.Quad, new InterpolationAnimation.InterpolationCompleteDelegate(this.InterpolationCompleteDelegate), canPause);
			}
			this.m_CurrentAnimation._IsLocal = this.m_IsLocal;
			this.m_CurrentAnimation.StartAnimation();
		} else if (this.m_IsLocal) {
			base.gameObject.transform.localPosition = newPosition;
		} else {
			base.gameObject.transform.position = newPosition;
		}
	}

	protected virtual void InterpolationCompleteDelegate(GameObject animatedObject) {
		this.m_CurrentAnimation = null;
		if (this.m_PanelAnimationCompleteDelegate != null) {
			this.m_PanelAnimationCompleteDelegate(this.m_IsHidden);
		}
	}
}
