namespace Survival.Views.PrimitiveView.Models {
    /// <summary>
    /// An item the player received: its icon, how many, and its name.
    /// </summary>
    public class ItemAdd {
        public string Icon;
        public int Count;
        public string Name;
    }
}
