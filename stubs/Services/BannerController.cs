// Stand-in for the banner ad service (Acme.Advertising.BannerController): keeps whether and where the banner shows.
using UnityEngine;

namespace Acme.Advertising
{
    public class BannerController
    {
        public bool Visible { get; private set; }
        public BannerPosition Position { get; private set; }

        public void Show(BannerPosition position)
        {
            Visible = true;
            Position = position;
            Debug.Log("[Banner] show " + position);
        }

        public void Hide()
        {
            Visible = false;
            Debug.Log("[Banner] hide");
        }
    }
}
