/*
 * Marks a serialized field for custom drawing in the Unity inspector. The attribute carries no
 * data of its own.
 */
using UnityEngine;

namespace Acme.Helpers
{
    public class EnumFlagsListAttribute : PropertyAttribute
    {
     
    }
}
