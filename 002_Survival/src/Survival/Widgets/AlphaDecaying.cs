using Acme.Animation;
using Acme.Helpers;
using Other;
using UnityEngine;

namespace Survival.Widgets
{
    /// <summary>
    /// Starts hidden: alpha 0 and inactive at Awake, so other code must activate it and raise the
    /// alpha.
    /// </summary>
    [RequireComponent(typeof(UIWidget))]
    public class AlphaDecaying : MonoBehaviour 
    {

        private UIWidget _widget;
        private DG.Tweening.Sequence _sequence;

        private void Awake()
        {
            _widget = GetComponent<UIWidget>();
            _widget.alpha = 0;
            gameObject.Deactivate();
        }
    }
}
