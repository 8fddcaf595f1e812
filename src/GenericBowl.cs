/// <summary>
/// A bowl of the recipe: the recipe manager keeps the bowls that register with it as its BOWL items.
/// </summary>
public class GenericBowl : RecipeItem
{
}
