/*
 * Places an effect prefab under its own transform and uses it to reveal another object. Depending
 * on AnimationType, it creates a child from the particle system prefab or from the animation
 * prefab, offset in z from this transform. Reveal starts a coroutine that waits AnimationDelay,
 * plays that effect, waits RevealDelay and then turns on m_ObjectToReveal. The gallery controller
 * assigns that object. Awake and the AnimationType setter both create the effect child, so setting
 * the type again replaces the earlier effect of that same type.
 */
using System.Collections;
using UnityEngine;
using TelraTia.Extensions;


/// <summary>
/// Loads an animation prefab and plays it.
/// </summary>
public class RevealAnimation : MonoBehaviour
{
    // PROPERTIES: ----------------------------------------------------------------

    /// <summary>
    /// Gets and sets the animation type. Setting it instantiates the reveal object.
    /// </summary>
    public eAnimationType AnimationType
    {
        get
        {
            return this.m_AnimationType;
        }
        set
        {
            this.m_AnimationType = value;
            // Builds a fresh effect for the new type. An effect already made for the other type
            // stays as a child and is no longer played.
            this.InstantiateReveal();
        }
    }


    // FIELDS: --------------------------------------------------------------------

    static readonly Vector3 ANIMATION_RELATIVE_POSITION = new Vector3(0f, 0f, -100f);

    // enums:

    /// <summary>
    /// Animation types used in reveal animations.
    /// </summary>
    public enum eAnimationType
    {
        ANIMATION,
        PARTICLE_SYSTEM
    }

    public GameObject m_AnimationRoot = null;
    public GameObject m_ParticleSystemRoot = null;
    /// <summary>
    /// Delays are in seconds. Awake raises negative values to zero.
    /// </summary>
    public float m_AnimationDelay = 0.0f;
    public float m_RevealDelay = 0.0f;

    /// <summary>
    /// Turned on at the end of the reveal, so it must be set before Reveal runs.
    /// </summary>
    public GameObject m_ObjectToReveal = null;

    [SerializeField]
    private eAnimationType m_AnimationType = eAnimationType.PARTICLE_SYSTEM;

    private Animation m_Animation = null;
    private ParticleSystem m_ParticleSystem = null;


    // MONOBEHAVIOUR METHODS: -----------------------------------------------------

    public void Awake()
    {
        // Negative delays are clamped to zero so WaitForSeconds gets valid input.
        if (this.m_AnimationDelay < 0f)
        {
            this.m_AnimationDelay = 0f;
        }

        if (this.m_RevealDelay < 0f)
        {
            this.m_RevealDelay = 0f;
        }

        this.InstantiateReveal();
    }

    // PUBLIC METHODS: ------------------------------------------------------------

    /// <summary>
    /// Reveals the animated object.
    /// </summary>
    public void Reveal()
    {
        // Runs PlayAnimation as a coroutine through the extension method.
        this.StartStoppableCoroutine(this.PlayAnimation(), isNested: true);
    }


    // PRIVATE METHODS: -----------------------------------------------------------

    private IEnumerator PlayAnimation()
    {
        // For example, AnimationDelay 0.5 and RevealDelay 1 play the effect 0.5 seconds after
        // Reveal and show the object at 1.5 seconds, in scaled time.
        yield return new WaitForSeconds(m_AnimationDelay);
        switch (this.m_AnimationType)
        {
            case eAnimationType.ANIMATION:
                // If the effect prefab has no matching component on its root, the effect step is
                // skipped and only the reveal happens.
                if (this.m_Animation != null)
                {
                    this.m_Animation.Play();
                }
                break;
            case eAnimationType.PARTICLE_SYSTEM:
                if (this.m_ParticleSystem != null)
                {
                    this.m_ParticleSystem.Play();
                }
                break;
            default: break;
        }

        yield return new WaitForSeconds(m_RevealDelay);
        this.m_ObjectToReveal.SetActive(true);
    }

    private void InstantiateReveal()
    {
        if (this.m_AnimationType == eAnimationType.PARTICLE_SYSTEM && m_ParticleSystemRoot != null)
        {
            // The copy is placed as a child at local offset (0, 0, -100).
            GameObject instance = Instantiate(m_ParticleSystemRoot) as GameObject;
            instance.transform.parent = this.transform;
            instance.transform.localPosition = ANIMATION_RELATIVE_POSITION;

            // in case something goes wrong and multiple particle systems are spawned, clean them.
            if (this.m_ParticleSystem != null)
            {
                // The earlier instance of this type is destroyed once the new one exists, so only
                // the newest one is kept and played.
                Destroy(this.m_ParticleSystem.gameObject);
                this.m_ParticleSystem = null;
            }

            // GetComponent checks only the root of the instance. It gives null if the prefab keeps
            // its ParticleSystem deeper down.
            this.m_ParticleSystem = instance.GetComponent<ParticleSystem>();
        }
        else if (this.m_AnimationType == eAnimationType.ANIMATION && m_AnimationRoot != null)
        {
            GameObject instance = Instantiate(m_AnimationRoot) as GameObject;
            instance.transform.parent = this.transform;
            instance.transform.localPosition = ANIMATION_RELATIVE_POSITION;

            // in case something goes wrong and multiple animations are spawned, clean them.
            if (this.m_Animation != null)
            {
                Destroy(this.m_Animation.gameObject);
                this.m_Animation = null;
            }

            // Same rule as for the particle system: only an Animation on the root is found.
            this.m_Animation = instance.GetComponent<Animation>();
        }
    }
}
