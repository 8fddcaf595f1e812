/// <summary>
/// A tool that mixes a mixture; it tells its observers of each stir (Mixing) and of the mixture stirred past its
/// limit (OverMixed).
/// </summary>
public class MixingToolController : SubjectObserver
{
	#region Types
	public enum eMixingEvent
	{
		Mixing,
		OverMixed
	}
	#endregion
}
