/*
 * Flashes one of four directional damage overlays. It chooses front, back, left or right from
 * where the damage point lies relative to the injected player's facing, measured on the horizontal
 * plane.
 */
using UnityEngine;
using Zenject;
using Survival.Views;

namespace Survival.Widgets
{
    public class ZoneDamage : MonoBehaviour
    {
        [Inject]
        private Movement _player;
        [SerializeField]
        private AlphaDecaying _zoneFront;
        [SerializeField]
        private AlphaDecaying _zoneBack;
        [SerializeField]
        private AlphaDecaying _zoneRight;
        [SerializeField]
        private AlphaDecaying _zoneLeft;

        private float _angle;
        private Vector3 _forward;
        private Vector3 _direction;

        public void Act(float amount, Vector3 damage)
        {
            _forward = new Vector3(_player.transform.forward.x, 0, _player.transform.forward.z);
            _direction = (damage - _player.transform.position).normalized;
            // y is zeroed after normalizing, so the vector can be shorter than 1; Vector3.Angle
            // does not depend on length.
            _direction.Set(_direction.x, 0, _direction.z);
            // Angle is in 0..180 degrees: up to 45 is front, above 135 is back, and anything in
            // between is a side.
            _angle = Vector3.Angle(_forward, _direction);
            if(_angle <= 45)
            {
                 _zoneFront.Act(amount);
            }
            else if (_angle <= 135)
            {
                // Example: forward (0,0,1) and direction (1,0,0) give 1*1 - 0*0 = 1 > 0, so the
                // right overlay is flashed.
                if (LeftOrRight(_direction, _forward) > 0)
                   _zoneRight.Act(amount);
                else
                   _zoneLeft.Act(amount);
                   
            }
            else
            {
                 _zoneBack.Act(amount);
            }
        }

        private static float LeftOrRight(Vector3 a, Vector3 b)
        {
            return a.x * b.z - a.z * b.x;
        }
    }
}
