/*
 * Copies changed status entries into the HorizontalStats rows, pairing _stats[i] with status[i] by
 * index. It then clears each entry's Changed flag, so unchanged entries are skipped on the next
 * Refresh.
 */
using UnityEngine;
using Survival.Models;

namespace Survival.Widgets
{
    public class PlayerStatusWidget : MonoBehaviour
    {
        [SerializeField]
        private HorizontalStats[] _stats;
        [SerializeField]
        private AlphaDecaying _damageScreen;

        public void Refresh(PlayerStatus status)
        {
            for (var i = 0; i < _stats.Length; i++)
            {
                if (status[i].Changed)
                {
                    _stats[i].Set(status[i].Normalized(), status[i].Value + "/" + status[i].Maximum);
                    status[i].Changed = false;
                }
            }
        }
    }
}
