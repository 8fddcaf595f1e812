/// <summary>
/// Cafeteria state id type safe enum.
/// </summary>
public class eCafeteriaStateId : TypeSafeEnum
{
    /// <summary>
    /// Converts a string to the matching instance through the base ImplicitOperator; the as cast
    /// yields null if the result is not an eCafeteriaStateId.
    /// </summary>
    public static implicit operator eCafeteriaStateId(string value)
    {
        return ImplicitOperator(value) as eCafeteriaStateId;
    }
    
    /// <summary>
    /// Eight distinct instances, used where string state ids are expected, as in the states'
    /// GetNextStateId.
    /// </summary>
    public static readonly eCafeteriaStateId ENTER_STATE = new eCafeteriaStateId();
    public static readonly eCafeteriaStateId ENTERFROMCLASSROOM_STATE = new eCafeteriaStateId();
    public static readonly eCafeteriaStateId RECIPECARDSELECTION_STATE = new eCafeteriaStateId();
    public static readonly eCafeteriaStateId REQUIREMENTREVEAL_STATE = new eCafeteriaStateId();
    public static readonly eCafeteriaStateId EXIT_STATE = new eCafeteriaStateId();
    public static readonly eCafeteriaStateId EMPTY_STATE = new eCafeteriaStateId();
    public static readonly eCafeteriaStateId ZOOM_STATE = new eCafeteriaStateId();
    public static readonly eCafeteriaStateId GRABLUNCHBOX_STATE = new eCafeteriaStateId();
}
