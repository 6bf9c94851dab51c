/*
 * Shows TextLocalization's text in the UILabel on the same object. Each time it is enabled, it
 * registers Refresh again as that component's only listener.
 */
using UnityEngine;

namespace Acme.Localization.Components
{
    [RequireComponent(typeof(UILabel))]
    [RequireComponent(typeof(TextLocalization))]
    public sealed class UiLabelLocalization : MonoBehaviour
    {
        private UILabel _label;
   
        private void OnEnable()
        {
            _label = GetComponent<UILabel>();
            GetComponent<TextLocalization>().Listen(Refresh);
        }

        private void Refresh(string value)
        {
            _label.text = value;
        }
    }
}
