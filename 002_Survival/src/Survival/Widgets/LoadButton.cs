/*
 * Adds a loading indicator object to SimpleButton; it is hidden at Start and toggled through
 * IsLoading.
 */
using UnityEngine;

namespace Survival.Widgets
{
    public class LoadButton : SimpleButton
    {
        [SerializeField] private GameObject _loading;

        private void Start()
        {
            IsLoading(false);
        }

        public void IsLoading(bool state)
        {
            _loading.SetActive(state);
        }
    }
}
