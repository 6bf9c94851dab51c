using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// One player status; Changed stays set after each change until a view clears it.
    /// </summary>
    public class Status
    {
        public Status(string uid, int maximum)
        {
            Uid = uid;
            Maximum = maximum;
            Value = maximum;
            Changed = true;
        }

        public string Uid { get; private set; }
        public int Value { get; private set; }
        public int Maximum { get; private set; }
        public bool Changed { get; set; }

        public void SetValue(int value)
        {
            Value = Mathf.Clamp(value, 0, Maximum);
            Changed = true;
        }

        public float Normalized()
        {
            return (float) Value / Maximum;
        }
    }
}
