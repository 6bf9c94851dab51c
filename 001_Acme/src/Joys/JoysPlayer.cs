/*
 * Groups one player's input state: a sensitivity factor, axes for look, movement and sprint, and
 * buttons for jump, crouch and auto-aim. Pitch and Yaw are exposed only through IAxis.
 */
using Acme.Joys.Interfaces;
using UnityEngine;

namespace Acme.Joys
{
    [System.Serializable]
    public class JoysPlayer
    {
        [SerializeField]
        public float Sensitivity = 1f;
        public IAxis Pitch = new Axis();
        public IAxis Yaw = new Axis();
        public Axis Straight = new Axis();
        public Axis Sideways = new Axis();
        public Axis Sprint = new Axis();
        public Button Jump = new Button();
        public Button Crouch = new Button();
        public Button AutoAim = new Button();
    }
}
