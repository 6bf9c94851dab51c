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
        /// The percent is expected in the gradient's 0..1 key range; it is not clamped here, and the
        /// label shows it as a whole percentage, e.g. 0.4 as 40.
        /// </summary>
        public void Set(float percent)
        {
            Color color = _coloring.Evaluate(percent);
            _icon.color = color;
            _amount.color = color;
            _amount.text = Mathf.RoundToInt(percent * 100).ToString();
        }
    }
}
