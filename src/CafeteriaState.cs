using UnityEngine;

/// <summary>
/// Cafeteria state.
/// </summary>
public class CafeteriaState : State
{
    #region Exposed to inspector
    /// <summary>
    /// The cafeteria state identifier.
    /// </summary>
    [TypeSafeEnum(typeof(eCafeteriaStateId))]
    public string m_CafeteriaStateId;    
    #endregion

    #region Variables
    /// <summary>
    /// The cafeteria context.
    /// </summary>
    protected CafeteriaContext m_CafeteriaContext;
    /// <summary>
    /// Whether init was called
    /// </summary>
    protected bool m_InitCalled = false;
    #endregion

    #region Unity's life cycle
    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected virtual void Awake()
    {
        StateId = m_CafeteriaStateId;
    }
    
    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        m_CafeteriaContext = m_CurrentContext as CafeteriaContext;
    }    
    #endregion

    #region Inherited from State
    /// <summary>
    /// Handler for when the state is begun
    /// </summary>
    public override void OnBegin()
    {
        Init();
        
        base.OnBegin();
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// Handler for when the state is finished
    /// </summary>
    public override void OnEnd()
    {
        base.OnEnd();
        m_InitCalled = false;
        m_CafeteriaContext.FromStateId = m_CafeteriaStateId;
    }

    /// <summary>
    /// Updates the state
    /// </summary>
    public override void UpdateState()
    {
        base.UpdateState();
    }

    /// <summary>
    /// Starts the end phase
    /// </summary>
    public virtual void StartEndPhase()
    {
        StartEndPhase(null);
    }

    /// <summary>
    /// Starts the end phase.
    /// </summary>
    /// <param name="param">Parameter.</param>
    public virtual void StartEndPhase(object param = null)
    {
        IsDone = true;
    }
    
    /// <summary>
    /// Retrieves the id of the next state to get
    /// </summary>
    /// <returns>The tate identifier</returns>
    public override string GetNextStateId()
    {
        return null;
    }

    /// <summary>
    /// Refresh
    /// </summary>
    public virtual void Refresh()
    {
        
    }
    #endregion
}
