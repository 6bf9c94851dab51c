using System;

namespace Things.Models
{
    /// <summary>
    /// Names a kind of thing by its uid; the item data is looked up in Items.
    /// </summary>
    [Serializable]
    public class ThingType
    {
        public string Uid;

        public ThingType(string uid)
        {
            Uid = uid;
        }
    }
}
