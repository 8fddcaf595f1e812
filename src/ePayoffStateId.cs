/// <summary>
/// Type-safe enum of payoff state ids. Strings convert implicitly through
/// TypeSafeEnum.ImplicitOperator, and the four static instances name the reward validation,
/// lunchbox choice, success and fail states.
/// </summary>
public class ePayoffStateId : TypeSafeEnum
{
	#region Main Methods

	public ePayoffStateId()
	: base()
	{

	}

	public static implicit operator ePayoffStateId(string value)
	{
		return TypeSafeEnum.ImplicitOperator(value) as ePayoffStateId;
	}

	#endregion

	#region Members

	public static readonly ePayoffStateId REWARDVALIDATION_STATE = new ePayoffStateId();
	public static readonly ePayoffStateId WANTLUNCHBOX_STATE = new ePayoffStateId();
    public static readonly ePayoffStateId REQUIREMENTSSUCCESS_STATE = new ePayoffStateId();
	public static readonly ePayoffStateId REQUIREMENTSFAIL_STATE = new ePayoffStateId();
	#endregion
}
