using UnityEngine;

namespace Survival.Drawers
{
    /// <summary>
    /// The fishing bobber in the scene; the fishing prompt follows its transform.
    /// </summary>
    public class FishingDrawer : MonoBehaviour
    {
    }
}
