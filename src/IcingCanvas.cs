/// <summary>
/// The icing that a finger spreads on a cupcake: the cupcake shows it and lets it be painted from its icing state.
/// </summary>
public class IcingCanvas : TouchableCanvas
{
}
