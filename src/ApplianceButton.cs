/*
 * Menu button for one appliance type. Init stores the type, picks the icon sprite by that name and
 * masks the icon. SetSelected starts or stops a rotation animation. A fire either notifies
 * observers or, when the overridable lock check fails, calls the locked-click hook.
 */
using UnityEngine;

public class ApplianceButton : UIButton
{
public static readonly Color SELECTED_COLOR = Color.gray;

protected const string DEFAULT_MASK_SHADER_NAME = "TelraTia/World Space Mask";

[SerializeField] protected string m_MaskName = DEFAULT_MASK_SHADER_NAME;

public LandanoSprite m_ApplianceIcon = null;
public Animation m_RotationAnimation = null;
public string m_ApplianceName = string.Empty;
public Texture2D m_MaskTexture = null;
public Transform m_MaskAnchor = null;
public Color m_SelectionColor = SELECTED_COLOR;

protected override void OnDestroy()
{
base.OnDestroy();
m_ApplianceIcon = null;
}

public virtual void Init(string applianceType)
{
m_ApplianceName = applianceType;

if(m_ApplianceIcon != null)
{
// The sprite is looked up by the type string itself, so the icon atlas needs a sprite with exactly
// that name. SetMask uses the icon without checking it, so it is only called inside this null
// test.
m_ApplianceIcon.SpriteId = m_ApplianceIcon.GetSpriteIdFromName(applianceType);
SetMask();
}
}

public virtual void SetSelected(bool selected)
{
if(m_RotationAnimation != null)
{
if(selected)
m_RotationAnimation.Play();
else
m_RotationAnimation.Stop();
}
}

public override void OnButtonFire()
{
SwitchSprite(m_ButtonUpSpriteName);

if(buttonCtrl != null)
{
buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonFire;
// Once fired, the button is marked deactive.
m_State = BaseTouchableState.isDeactive;

// Observers are notified with null arguments only when the appliance is unlocked; locked
// appliances go to OnLockButtonClicked instead.
if(IsApplianceUnlocked())
NotifyObservers(null);
else
OnLockButtonClicked();
}

// The fire sound plays even when there is no button controller.
if (m_ButtonFireSFX != null)
{
    AudioManager.Instance.PlayUISFX(m_ButtonFireSFX, m_IsPlaySFXOneShot);
}
}

protected virtual void OnLockButtonClicked()
{
// Do nothing by default
}

protected virtual bool IsApplianceUnlocked()
{
return true; // All appliances are unlocked by default
}

protected virtual void SetMask()
{
// Masking needs the shader found by name, a renderer with a material and a mask anchor; if any is
// missing, the icon keeps its shader. Each successful call adds another mask component.
Shader mask = Shader.Find(m_MaskName);

if(mask != null && m_ApplianceIcon.GetComponent<Renderer>() != null &&
   m_ApplianceIcon.GetComponent<Renderer>().material != null && m_MaskAnchor != null)
{
m_ApplianceIcon.GetComponent<Renderer>().material.shader = mask;
WorldSpaceMaskApplianceIcons worldSpaceMaskAnim = m_ApplianceIcon.gameObject.AddComponent<WorldSpaceMaskApplianceIcons>();
worldSpaceMaskAnim.SetMask(m_MaskAnchor, m_MaskTexture);
}
}
}
