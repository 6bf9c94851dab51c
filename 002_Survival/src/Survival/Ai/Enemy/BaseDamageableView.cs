using UnityEngine;

namespace Survival.Ai.Enemy
{
    /// <summary>
    /// View of an enemy that can be hit; OnDamage plays the hit effect.
    /// </summary>
    public class BaseDamageableView : MonoBehaviour
    {
        public virtual void OnDamage()
        {
        }
    }
}
