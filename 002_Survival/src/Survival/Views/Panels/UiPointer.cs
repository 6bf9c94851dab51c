using UnityEngine;

namespace Survival.Views.Panels
{
    /// <summary>
    /// Maps world points seen by the main camera onto the UI camera, for widgets that follow world
    /// objects.
    /// </summary>
    public class UiPointer : MonoBehaviour
    {
        [SerializeField]
        private Camera _uiCamera;

        private Camera UiCamera
        {
            get { return _uiCamera ? _uiCamera : UICamera.mainCamera; }
        }

        /// <summary>
        /// The centre of the screen in the UI camera's world space.
        /// </summary>
        public Vector3 UiPosition
        {
            get { return UiCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f)); }
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var screen = Camera.main.WorldToScreenPoint(world);
            screen.z = 0f;
            return UiCamera.ScreenToWorldPoint(screen);
        }

        /// <summary>
        /// Clamps x and y into the box; z is kept.
        /// </summary>
        public static Vector3 ClampVector(Vector3 v, Vector3 min, Vector3 max)
        {
            return new Vector3(Mathf.Clamp(v.x, min.x, max.x), Mathf.Clamp(v.y, min.y, max.y), v.z);
        }
    }
}
