/// <summary>
/// A dish that a recipe makes (a cupcake, a sandwich ...): a recipe item that the recipe manager keeps among the
/// recipe's desserts, and that the steps move through states of its own (UpdateState).
/// </summary>
public class Dessert : RecipeItem
{
}
