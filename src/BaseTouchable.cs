/// <summary>
/// The base of touchable interface parts: a subject that tells its observers what its touches do. It takes new
/// touches while its object is active and enabled and no touch has locked it.
/// </summary>
public class BaseTouchable : Subject
{
	#region Enums
	public enum BaseTouchableState
	{
		isActive,
		isDeactive
	}
	#endregion

	#region Fields
	/// <summary>
	/// Whether a touch is being handled (isActive) or not (isDeactive).
	/// </summary>
	public BaseTouchableState m_State = BaseTouchableState.isDeactive;
	#endregion

	#region Properties
	/// <summary>
	/// Set while a touch holds the part, to keep other touches from pressing it.
	/// </summary>
	public bool IsTouchLocked { get; set; }
	#endregion

	#region Public Methods
	public bool IsActive()
	{
		return isActiveAndEnabled && !IsTouchLocked;
	}
	#endregion
}
