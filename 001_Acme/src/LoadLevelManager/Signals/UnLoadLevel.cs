/*
 * Payload-free Zenject signal fired just before a new scene is loaded, so listeners can release
 * per-level state.
 */
using Zenject;

namespace LoadLevelManager.Signals
{
    public class UnLoadLevel :Signal<UnLoadLevel>
    {
        
    }
}
