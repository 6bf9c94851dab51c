using UnityEngine;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// The scene object of a panel: attached into a window's mount point and shown, or detached and hidden.
    /// </summary>
    public abstract class AbstractPanel : MonoBehaviour
    {
        public void Attach(Transform parent)
        {
            transform.SetParent(parent, false);
            gameObject.SetActive(true);
        }

        public void Detach()
        {
            gameObject.SetActive(false);
        }

        public virtual void Unlisten()
        {
        }
    }
}
