using System;

namespace Acme.Interfaces
{
    /// <summary>
    /// An on-screen control that reports two axes to its listeners every frame.
    /// </summary>
    public interface IJoypad
    {
        void Listen(Action<float> x, Action<float> y);
        void Unlisten();
    }
}
