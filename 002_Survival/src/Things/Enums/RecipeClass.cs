/*
 * The four categories a recipe's Kind field can hold.
 */
namespace Things.Enums
{
    public enum RecipeClass
    {
        Tools,
        Weapons,
        Food,
        Building
    }
}
