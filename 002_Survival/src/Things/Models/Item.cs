/*
 * One item's uid and icon, as read from the Items file.
 */
using System;

namespace Things.Models
{
    [Serializable]
    public class Item
    {
        public string Uid;
        public string Icon;
    }
}
