/*
 * Runs the blend step: it finds the blender jug, places the chosen base, mounts the jug and
 * optional lid on it, and reacts to the base's blending states. On load it fetches the jug from
 * RecipeManager and observes it. Each selected appliance replaces the previous base, stays
 * disabled and registers as observed. When the base reports IDLE, two OnItemMoved calls must
 * arrive before the jug is parented to the base, the lid is dropped on, and the base is enabled.
 * SUCCESS finishes the step and FAILED clears the blend timers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Non-generic subclass, so the view can be attached as a component for plain BlendRecipeStep data.
/// </summary>
public class BlendStepView : BlendStepView<BlendRecipeStep>
{

}

public class BlendStepView<T> : RecipeStepView<T>
    where T : BlendRecipeStep
{
    /// <summary>
    /// Number of OnItemMoved calls needed before mounting completes: one for the jug arriving and
    /// one sent directly on IDLE.
    /// </summary>
    protected const int                     BLENDER_PARTS_COUNT = 2;
    protected const float           BLENDER_PARTS_MOVE_DURATION = 1f;

    /// <summary>
    /// Added to the cap anchor's world y, so the lid starts far above the base and drops down onto
    /// it.
    /// </summary>
    protected const float            BLENDER_CAPS_START_OFFSET  = 50;

    public const string                        BLEND_FAILED_EVENT  = "BlendFailed";
    public const string                       BLEND_SUCCESS_EVENT  = "BlendSuccess";

    protected const float           BLENDER_CONTAINER_MOVE_DELAY = 0.75f * 2;

    [SerializeField]
    protected Transform                     m_BlenderBaseAnchor;

    [SerializeField]
    protected float                         m_BlenderPartsMoveDuration = BLENDER_PARTS_MOVE_DURATION;

    [SerializeField]
    protected bool                          m_MoveBlenderBowlToBase = true;

    protected BlenderBase                   m_CurrentBlenderBase;
    protected Bowl                     m_Blender;

    protected InterpolationAnimation        m_MountBlenderOnBaseAnimation;

    /// <summary>
    /// Counts OnItemMoved calls toward BLENDER_PARTS_COUNT, and OnMountCompleted sets it back to 0.
    /// </summary>
    protected int                            m_ItemInPlace = 0;  

    private bool                                  m_HasLid;
    /// <summary>
    /// Set on the first InitAppliance, so the content reset runs once, and after that
    /// OnReadyToBlend restores the saved timer.
    /// </summary>
    private bool                    m_BlenderAnimationHasResetOnce = false;

    /// <summary>
    /// Blend time taken from the outgoing base in ReplaceAppliance and given to the new base once
    /// it is ready; failure sets it to 0.
    /// </summary>
    private float                                      m_BlendTimer;

    /// <summary>
    /// Unregisters from both observed subjects, so they stop notifying this destroyed view.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();


        m_BlenderBaseAnchor = null;
        
        if (m_CurrentBlenderBase != null)
        {
            m_CurrentBlenderBase.UnregisterObserver(this);
        }
        if (m_Blender != null)
        {
            m_Blender.UnregisterObserver(this);
        }


    }

    protected override void OnStepViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnStepViewLoaded(parameters);

        var bowlInfo = RecipeManager.Instance.GetCurrentRecipeStep().RecipeStepBowl(string.Empty);
        m_Blender = RecipeManager.Instance.GetRecipeItem<Bowl>(bowlInfo, BakingEnums.eComponentTypes.BOWL);
               
        if (m_Blender != null)
        {
            // Uses the scene's jug anchor when one is set, otherwise the jug's own transform, so
            // the jug stays where it already is.
            Transform blenderTransform = (this.SceneSetup as BlendSceneSetup) != null && (this.SceneSetup as BlendSceneSetup).BowlAnchor != null ? 
                                            (this.SceneSetup as BlendSceneSetup).BowlAnchor : 
                                                m_Blender.transform;
            // Receives the opposite of the base's flag: with MoveBlenderBaseFromLeftSide true, the
            // jug gets false and the base gets true.
            RegisterRecipeItem(m_Blender, blenderTransform.position, blenderTransform.localScale, 
                                    (this.SceneSetup as BlendSceneSetup) != null ? !(this.SceneSetup as BlendSceneSetup).MoveBlenderBaseFromLeftSide : false, true);
            m_Blender.RegisterObserver(this);
        }

        // Cached once here, and InitAppliance and OnMountCompleted both read it.
        m_HasLid = m_RecipeStep.HasLid;
    }

    protected override void OnStepChanged()
    {
        base.OnStepChanged();

        // Stops a mount or lid animation that is still running before the step changes.
        if(m_MountBlenderOnBaseAnimation != null)
        {
            m_MountBlenderOnBaseAnimation.StopAnimation(true);
        }

        (m_Blender.BowlContentController as BlenderContentController).OnStepChanged();
    }

    protected override void StartClosingSequence()
    {
        // Detaches the jug, keeping its world position, from the base anchor that OnMountCompleted
        // made its parent.
        m_Blender.transform.SetParent(RecipeManager.Instance.transform, true);

        base.StartClosingSequence();
    }

    protected override void InitAppliance(ApplianceTool appliance)
    {
        // After mounting, the jug is a child of the old base's anchor, so it is moved back under
        // this view before Destroy removes the base and its children.
        if (m_CurrentBlenderBase != null)
        {
            m_Blender.transform.parent = base.gameObject.transform;
            UnityEngine.Object.Destroy(m_CurrentBlenderBase.gameObject);
        }

        if (m_BlenderAnimationHasResetOnce == false)
        {
            (m_Blender.BowlContentController as BlenderContentController).ResetBlendingStep();
            m_BlenderAnimationHasResetOnce = true;
        }
    
        m_CurrentBlenderBase = appliance as BlenderBase;

        // If the appliance is not a BlenderBase, the method stops before any registration or
        // display.
        if (m_CurrentBlenderBase == null)
        {
            Debug.LogError("m_CurrentBlenderBase is null.", gameObject);
            return;
        }

        m_CurrentBlenderBase.RegisterObserver(this);
        m_RecipeStep.CurrentPromptKey = m_CurrentBlenderBase.GetType().ToString();
     
        // The base stays disabled and inactive until mounting ends, and OnReadyToBlend then
        // enables it.
        m_CurrentBlenderBase.EnableAppliance(false);
        m_CurrentBlenderBase.gameObject.SetActive(false);

        if (m_BlenderBaseAnchor != null)
        {
            RegisterRecipeItem(m_CurrentBlenderBase, m_BlenderBaseAnchor.position, m_BlenderBaseAnchor.localScale, 
                                this.SceneSetup != null ? (this.SceneSetup as BlendSceneSetup).MoveBlenderBaseFromLeftSide : true, true);
        }

        m_ItemPositionner.DisplaySingleItem(m_CurrentBlenderBase, null);

        // Without a lid the cap is hidden but still moved below, so its position stays consistent.
        if (!m_HasLid)
        {
            m_CurrentBlenderBase.m_BlenderCap.SetActive(false);
        }

        // For example, with the cap anchor at y 2 the lid starts at y 52, and OnMountCompleted
        // animates it down to the anchor.
        m_CurrentBlenderBase.m_BlenderCap.transform.position = new Vector3(m_CurrentBlenderBase.m_CapAnchor.position.x, m_CurrentBlenderBase.m_CapAnchor.position.y + BLENDER_CAPS_START_OFFSET, m_CurrentBlenderBase.m_CapAnchor.position.z);

        InitializeApplianceToolSelectionButton(appliance);

        base.InitAppliance(appliance);
    }

    protected override void ReplaceAppliance(ApplianceTool appliance)
    {
        base.ReplaceAppliance(appliance);

        // This reads the outgoing base's timer before InitAppliance replaces m_CurrentBlenderBase.
        m_BlendTimer = m_CurrentBlenderBase.m_BlendTimer;
        InitAppliance(appliance);

        GenericBowl blender = m_Blender as GenericBowl;
        BlenderContentController blenderContent = blender.BowlContentController as BlenderContentController;

        if (m_BlenderAnimationHasResetOnce == false)
        {
            blenderContent.Reset();
            blenderContent.ResetBlendingStep();

            m_Blender.Reset();

            m_BlenderAnimationHasResetOnce = true;
        }

    }

    /// <summary>
    /// Sends the success event, pauses the prompt, and ends the step.
    /// </summary>
    protected virtual void OnSuccess()
    {
        SendEvent(BLEND_SUCCESS_EVENT, null);
        PausePrompt();  
        OnStepFinish();
    }

    /// <summary>
    /// Clears both the saved timer and the base's timer, so the next blend starts from zero.
    /// </summary>
    protected virtual void OnFailed()
    {
        m_BlendTimer = 0;
        m_CurrentBlenderBase.m_BlendTimer = 0;
    }

    protected override void OnPreviousStep()
    {
        base.OnPreviousStep();

        (m_Blender.BowlContentController as BlenderContentController).ResetBlendingStep();

        if(m_CurrentBlenderBase != null)
        {
            m_CurrentBlenderBase.Reset();
        }
    }

    /// <summary>
    /// Animates the jug in world space to the base's blender anchor, and its completion counts
    /// through OnItemMoved.
    /// </summary>
    protected virtual void MountBlenderOnBase()
    {
        Vector3 targetPosition = m_CurrentBlenderBase.m_BlenderAnchor.position;

        m_MountBlenderOnBaseAnimation = InterpolationAnimation.InterpolateObject(m_Blender.gameObject, targetPosition,
            Vector3.zero, m_Blender.transform.localScale, m_BlenderPartsMoveDuration, InterpolationAnimation.EaseInOutType.Quad, OnItemMoved, true);

        m_MountBlenderOnBaseAnimation._IsLocal = false;

        m_MountBlenderOnBaseAnimation.StartAnimation();

        m_Blender.DesactivateShadow();

    }

    /// <summary>
    /// For example, on IDLE the direct call raises the count to 1 and the jug animation ending
    /// raises it to 2. Without the move, both calls run at once and mounting completes
    /// synchronously.
    /// </summary>
    protected virtual void OnItemMoved(GameObject animatedObject)
    {
        ++m_ItemInPlace;

        // The check tests equality, so mounting completes only when the count reaches exactly 2,
        // and OnMountCompleted then restarts the count.
        if(m_ItemInPlace == BLENDER_PARTS_COUNT)
        {
            OnMountCompleted(null);
        }
    }

    protected virtual void OnMountCompleted(GameObject animatedObject)
    {
        m_ItemInPlace = 0;

        // Parents the jug to the anchor with a zero local offset, so it sits exactly on the anchor
        // and moves with the base.
        m_Blender.gameObject.transform.parent = m_CurrentBlenderBase.m_BlenderAnchor;
        m_Blender.transform.localPosition = Vector3.zero;

        // With a lid, the base is enabled only after the cap animation reaches the cap anchor;
        // without one, it is enabled at once.
        if(m_HasLid)
        {
            Vector3 targetPosition = m_CurrentBlenderBase.m_CapAnchor.position;

            m_MountBlenderOnBaseAnimation = InterpolationAnimation.InterpolateObject(m_CurrentBlenderBase.m_BlenderCap, targetPosition,
                Vector3.zero, Vector3.one, m_BlenderPartsMoveDuration, InterpolationAnimation.EaseInOutType.Quad, OnReadyToBlend, true);

            m_MountBlenderOnBaseAnimation._IsLocal = false;

            m_MountBlenderOnBaseAnimation.StartAnimation();
        }
        else
        {
            OnReadyToBlend(null);
        }
    }

    private void OnReadyToBlend(GameObject animatedObject)
    {
        m_CurrentBlenderBase.EnableAppliance(true);

        // Holds the time saved in ReplaceAppliance, so a replaced base continues the earlier
        // blend.
        if (m_BlenderAnimationHasResetOnce == true)
        {
            m_CurrentBlenderBase.m_BlendTimer = m_BlendTimer;
        }

        ResumePrompt();
    }

    /// <summary>
    /// Only BlenderBase notifications that carry a state value are handled.
    /// </summary>
    public override void OnNotify(ISubject aSubject, object aArgs)
    {
        base.OnNotify(aSubject, aArgs);


        if (aSubject is BlenderBase && aArgs is BlenderBase.eState)
        {
            switch ((BlenderBase.eState)aArgs)
            {
                case BlenderBase.eState.IDLE:

                    if (m_MoveBlenderBowlToBase)
                    {
                        MountBlenderOnBase();
                    }
                    else
                    {
                        OnItemMoved(m_Blender.gameObject);
                    }

                    // The second of the two required counts, sent at once whether or not the jug
                    // moves.
                    OnItemMoved(null);

                    break;
                case BlenderBase.eState.SUCCESS:
                    OnSuccess();

                    break;
                case BlenderBase.eState.BLENDING:
                {
                    PausePrompt();
                    break;
                }
                // The timers are cleared before the failure event is sent.
                case BlenderBase.eState.FAILED:
                    OnFailed();
                    SendEvent(BLEND_FAILED_EVENT, null);
                    break;
            }
        }
    }
}
