using Acme.Helpers;
using DG.Tweening;
using Other;
using UnityEngine;

namespace Survival.Widgets
{
    /// <summary>
    /// Starts hidden: alpha 0 and inactive at Awake; Act shows it and fades it back.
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

        /// <summary>
        /// Shows at the given alpha and fades back to hidden over one second; a running fade is
        /// dropped first.
        /// </summary>
        public void Act(float alpha)
        {
            gameObject.Activate();
            _widget.DOKill();
            _widget.alpha = alpha;
            _widget.DoAlpha(0f, 1f).OnComplete(() => gameObject.Deactivate());
        }
    }
}
