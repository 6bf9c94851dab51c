/*
 * Shows a reward icon with a value label. The sprite is replaced and resized to _size only when
 * its name differs, so repeated Set calls with the same icon only update the text.
 */
using Other;
using UnityEngine;

namespace Survival.Widgets
{
    public class RewardIcon : MonoBehaviour
    {
        [SerializeField]
        private UISprite _icon;
        [SerializeField]
        private UILabel _label;
        [SerializeField]
        private float _size = 50f;

        public void Set(string icon, string value)
        {
            if (_icon.spriteName != icon)
            {
                UISupport.SetSprite(_icon, icon);
                UISupport.CorrectSize(_icon, _size);
            }

            _label.text = value;
        }
    }
}
