/*
 * Turns damage amounts into screen effects: a full-screen flash and a directional zone hit, each
 * scaled by amount / 10, so 25 damage passes 2.5 to the widget.
 */
using Acme.Gui.Abstractions;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views.Panels
{
    public class HudDamagePanel : AbstractPanel
    {
        [SerializeField]
        private AlphaDecaying _damageScreen;
        [SerializeField]
        private ZoneDamage _zoneDamage;

        public void OnDamage(int amount)
        {
            _damageScreen.Act(amount / 10f);
        }

        public void OnDamageZone(int amount, Vector3 damage)
        {
            _zoneDamage.Act(amount / 10f, damage);
        }
    }
}
