/*
 * Blender driven by a single hold button: pressing starts blending, while firing, cancelling or
 * releasing stops it. During blending, speed eases toward the maximum each frame.
 */
using UnityEngine;

using BakingEnums;

public class AutomaticBlender : BlenderBase
{
public UIButton m_BlendingButton;

protected override void Update()
{
base.Update();

if(PauseManager.Instance.IsPaused)
return;

// Each frame, speed covers 2.5% of the remaining gap to 1, so 0 becomes 0.025 and then about
// 0.049.
if(m_CurrentState == eState.BLENDING || m_CurrentState == eState.BLENDING_ENOUGH)
m_BlendingSpeed = Mathf.Lerp(m_BlendingSpeed, BLENDER_MAX_SPEED, ACCERATING_LOW_PASS_FILTER_FACTOR);
}

protected override void OnDestroy()
{
base.OnDestroy();

m_BlendingButton = null;
}

public override void EnableAppliance(bool enabled)
{
base.EnableAppliance(enabled);
m_BlendingButton.SetEnabled(enabled);
}

public override void Reset()
{
base.Reset();
// Durations come from configuration, defaulting to 4.5 s to count as blended enough and 8 s to
// fail.
m_BlendDuration = ConfigurationManager.Instance.GetFloatValue("AutomaticBlenderDuration", 4.5f);
m_BlendTimeOut = ConfigurationManager.Instance.GetFloatValue("AutomaticBlenderTimeOut", 8.0f);
}

public override void OnNotify(ISubject aSubject, object aArgs)
{
base.OnNotify(aSubject, aArgs);

if(m_BlendingButton.IsDown(aSubject, aArgs))
{
OnBlend();
}
else if(m_BlendingButton.IsFired(aSubject, aArgs)||
m_BlendingButton.IsCanceled(aSubject, aArgs) ||
m_BlendingButton.IsUp(aSubject, aArgs))
{
OnStopBlend();
}
}
}
