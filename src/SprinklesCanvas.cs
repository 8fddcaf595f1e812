/// <summary>
/// The sprinkles that a finger lays on a dessert, stamped with the sprinkles' brush: the cupcake shows them from its
/// sprinkles state.
/// </summary>
public class SprinklesCanvas : TouchableCanvas
{
}
