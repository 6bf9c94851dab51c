namespace Construct.Model
{
    /// <summary>
    /// The building system; the crafting panel takes it, but its construction is not in this game's
    /// scripts.
    /// </summary>
    public class Builder
    {
    }
}
