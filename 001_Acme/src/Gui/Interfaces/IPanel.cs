using UnityEngine;

namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A part of a window that is attached into one of its mount points.
    /// </summary>
    public interface IPanel
    {
        string Uid { get; }
        void Attach(Transform parent);
        void Detach();
        void Listen();
        void Unlisten();
    }
}
