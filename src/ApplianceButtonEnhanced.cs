/*
 * Appliance button that also loads an animation for its type under a container and masks every
 * sprite in it. Update replays that animation in a loop with a pause of about 1.1 seconds between
 * runs. A mini-icons sprite is chosen from the type name plus a suffix.
 */
using UnityEngine;

public class ApplianceButtonEnhanced : ApplianceButton
{
protected const float DELAY_BETWEEN_ANIMATION = 1.1f;
protected const string ANIMATION_FIRST_CHILD = "ROOT";
protected const string MINI_ICONS_SUFFIX = "_MiniIcons";

[SerializeField] protected bool m_LoadApplianceAnimation = true;

public Transform m_AnimationsContainer = null;
public Animation m_Animation = null;
public LandanoSprite m_MiniIcons = null;
protected float m_DelayBetweenAnimation = DELAY_BETWEEN_ANIMATION;

protected override void OnDestroy()
{
base.OnDestroy();

if(m_Animation != null)
{
m_Animation.Stop();
m_Animation = null;
}
}

protected virtual void Update()
{
// While the animation is idle, the delay counts down by frame time; at zero the animation plays
// and the delay refills. For example, at 60 fps about 66 frames pass between the end of one run
// and the start of the next.
if(m_Animation != null && !m_Animation.isPlaying)
{
if (m_DelayBetweenAnimation <= 0)
{
m_DelayBetweenAnimation = DELAY_BETWEEN_ANIMATION;
m_Animation.Play();
}
else
m_DelayBetweenAnimation -= Time.deltaTime;
}
}

public override void Init(string applianceType)
{
// base.Init reaches this class's SetMask override through virtual dispatch while m_Animation is
// still unset, so that first call masks nothing. The explicit SetMask below does the masking once
// the animation exists.
base.Init(applianceType);

if(m_AnimationsContainer != null && m_LoadApplianceAnimation)
{
m_Animation = RecipeAssetsLoader.LoadAssetItem<Animation>("ApplianceAnimation_" + applianceType, "ApplianceButton");
if(m_Animation != null)
{
m_Animation.transform.parent = m_AnimationsContainer.transform;
// The loaded animation is parented to the container at a fixed local offset and unit scale.
m_Animation.transform.localPosition = new Vector3(0, 0, -2);
m_Animation.transform.localScale = Vector3.one;
SetMask();
}
}

if(m_MiniIcons != null)
{
m_MiniIcons.SpriteId = m_MiniIcons.GetSpriteIdFromName(applianceType + MINI_ICONS_SUFFIX);
}
}

protected override void SetMask()
{
Shader mask = Shader.Find(m_MaskName);

// Unlike the base version, this masks the loaded animation's sprites, including inactive ones,
// against m_AnimationsContainer rather than m_MaskAnchor, and leaves the icon untouched.
if(mask != null && m_Animation != null)
{
LandanoSprite[] sprites = m_Animation.GetComponentsInChildren<LandanoSprite>(true);
foreach(var sprite in sprites)
{
if(sprite.GetComponent<Renderer>() != null && sprite.GetComponent<Renderer>().material != null)
{
sprite.GetComponent<Renderer>().material.shader = mask;
WorldSpaceMaskApplianceIcons worldSpaceMaskAnim = sprite.gameObject.AddComponent<WorldSpaceMaskApplianceIcons>();
worldSpaceMaskAnim.SetMask(m_AnimationsContainer, m_MaskTexture);
}
}
}
}
}
