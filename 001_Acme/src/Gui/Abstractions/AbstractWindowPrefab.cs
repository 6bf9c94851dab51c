using System;
using UnityEngine;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// The scene object of a window. Show and Hide run onComplete when the view is done, so the manager
    /// listens only once the view is shown.
    /// </summary>
    public abstract class AbstractWindowPrefab : MonoBehaviour
    {
        public virtual void Show(Action onComplete)
        {
            gameObject.SetActive(true);
            onComplete();
        }

        public virtual void Hide(Action onComplete)
        {
            gameObject.SetActive(false);
            onComplete();
        }

        public abstract void Unlisten();
    }
}
