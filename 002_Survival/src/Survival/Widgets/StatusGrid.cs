/*
 * Shows warning icons for statuses that fall below _threshold. Each Refresh finds the icon with
 * the status's uid; below the threshold it activates the icon and moves it to the end if it was
 * inactive, then tints it, and otherwise it hides the icon. It then repositions the grid, which is
 * fetched in Start, so Refresh must come after Start.
 */
using Acme.Helpers;
using Other;
using System.Linq;
using Survival.Models;
using UnityEngine;

namespace Survival.Widgets
{
    [RequireComponent(typeof(UIGrid))]
    public class StatusGrid : MonoBehaviour
    {
        [Range(0f, 1f)]
        [SerializeField]
        private float _threshold;
        [SerializeField]
        private StatusIcon[] _statuses;
        [SerializeField]
        private Gradient _gradient;

        private UIGrid _grid;

        public int StatusesAmount
        {
            get { return _statuses.Length; }
        }

        private void Start()
        {
            _grid = GetComponent<UIGrid>();
        }

        public void Refresh(Status status)
        {
            // Example with threshold 0.3: 15/100 gives 0.15, which is below the threshold, so the
            // gradient is read at 0.15 / 0.3 = 0.5; 40/100 hides the icon.
            float percent = (float)status.Value / status.Maximum;

            // Single throws unless exactly one icon has this uid, so every uid must appear once in
            // _statuses.
            var icon = _statuses.Single(x => x.Uid == status.Uid);
            if (icon)
            {
                if (percent < _threshold)
                {
                    if (!icon.gameObject.activeSelf)
                    {
                        icon.Activate();
                        // Moving a newly shown icon to the last sibling places it after the icons
                        // already visible when the grid repositions.
                        icon.transform.SetAsLastSibling();
                    }

                    icon.Set(_gradient.Evaluate(percent / _threshold));
                }
                else
                {
                    icon.Deactivate();
                }
            }

            _grid.Reposition();
        }
    }
}
