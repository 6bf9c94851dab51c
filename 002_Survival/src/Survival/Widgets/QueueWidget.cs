/*
 * Shows one queue entry: an icon, an amount text, a current bar and a total bar. The icon, label
 * and current bar share one gradient color taken from the current value, and the total bar is
 * colored from a second gradient by the total.
 */
using Other;
using Survival.Models;
using UnityEngine;

namespace Survival.Widgets
{
    public class QueueWidget : MonoBehaviour
    {
        [SerializeField]
        private Gradient _gradient;
        [SerializeField]
        private Gradient _totalGradient;
        [SerializeField]
        private UISprite _icon;
        [SerializeField]
        private UISprite _current;
        [SerializeField]
        private UISprite _total;
        [SerializeField]
        private UILabel _amount;
        [SerializeField]
        private UILabel _count;
        [SerializeField]
        private UIWidget _countWidget;

        public void Set(string icon, string amount, float value, float total)
        {
            UISupport.SetSprite(_icon, icon);
            _amount.text = amount;

            // Clamping comes before both the fill and the gradient lookup, so 1.3 fills fully and
            // takes the gradient's end color; total is used unclamped for its fill and color.
            value = Mathf.Clamp(value, 0f, 1f);
            _current.fillAmount = value;
            _total.fillAmount = total;

            Color color = _gradient.Evaluate(value);
            _amount.color = color;
            _icon.color = color;
            _current.color = color;
            _total.color = _totalGradient.Evaluate(total);
        }
    }
}
