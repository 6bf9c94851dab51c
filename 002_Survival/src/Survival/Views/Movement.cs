using UnityEngine;

namespace Survival.Views
{
    /// <summary>
    /// The player in the scene; others read only its transform.
    /// </summary>
    public class Movement : MonoBehaviour
    {
    }
}
