/*
 * Extends BaseDamageableView for the shark, overriding OnDamage with an empty body.
 */
using Survival.Ai.Enemy;
using UnityEngine;

namespace Survival.Ai.Shark {
    public class SharkView : BaseDamageableView {
        public SharkView() {
        }
        public override void OnDamage() { }
    }
}
