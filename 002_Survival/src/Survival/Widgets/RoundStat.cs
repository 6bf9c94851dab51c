/*
 * Round stat gauge. The value is clamped to 0..1 and drives the bar fill, and a single gradient
 * color is applied to the bar, icon, name and the optional percent label.
 */
using Other;
using Survival.Models;
using UnityEngine;

namespace Survival.Widgets
{
    public class RoundStat : MonoBehaviour
    {
        [SerializeField]
        private Gradient _gradient;
        [SerializeField]
        private UISprite _icon;
        [SerializeField]
        private UISprite _bar;
        [SerializeField]
        private UILabel _name;

        [Header("Not required")]
        [SerializeField]
        private UILabel _percent;

        public void Set(string icon, string name, float value)
        {
            _icon.spriteName = icon;
            _name.text = name;
            Set(value);
        }

        public void Set(float value)
        {
            value = Mathf.Clamp(value, 0f, 1f);
            _bar.fillAmount = value;

            var color = _gradient.Evaluate(value);
            _bar.color = color;
            // _percent may be left unset in the inspector; this check lets the gauge work without
            // it.
            if (_percent != null)
            {
                // Flooring instead of rounding means 0.999 shows 99%, and only a full 1 shows
                // 100%.
                int percent = Mathf.FloorToInt(value * 100f);
                _percent.text = percent + "%";
                _percent.color = color;
            }
            _icon.color = color;
            _name.color = color;
        }
    }
}
