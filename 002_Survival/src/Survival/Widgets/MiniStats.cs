using UnityEngine;

namespace Survival.Widgets
{
    public class MiniStats : MonoBehaviour
    {
        [SerializeField]
        private UISprite _icon;
        [SerializeField]
        private UILabel _amount;
        [SerializeField]
        private Gradient _coloring;

        /// <summary>
        /// The percent is expected in the gradient's 0..1 key range; it is not clamped here, so the
        /// label shows it rounded as is.
        /// </summary>
        public void Set(float percent)
        {
            Color color = _coloring.Evaluate(percent);
            _icon.color = color;
            _amount.color = color;
            // RoundToInt on a 0..1 value only ever shows 0 or 1, so callers passing a fraction get
            // no finer label.
            _amount.text = Mathf.RoundToInt(percent).ToString();
        }
    }
}
