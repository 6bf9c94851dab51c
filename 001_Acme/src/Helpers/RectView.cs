/*
 * Shows the sprite's width in the label each time the object is enabled. Later size changes appear
 * only after it is enabled again.
 */
using UnityEngine;

namespace Acme.Helpers
{
    public class RectView:MonoBehaviour
    {
        [SerializeField]
        private UISprite _rect;
        [SerializeField]
        private UILabel _label;

        private void OnEnable()
        {
            _label.text = _rect.width.ToString();
        }
    }
}
