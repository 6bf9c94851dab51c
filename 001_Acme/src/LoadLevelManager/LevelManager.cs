/*
 * Loads scenes by name after firing the level-unload signal, so its listeners, such as the window
 * stack's Unload, run before the load starts. The installer binds the manager as a single instance
 * and declares that signal.
 */
using LoadLevelManager.Signals;
using UnityEngine.SceneManagement;
using Zenject;

namespace LoadLevelManager
{
    public class LevelManager
    {
        private readonly UnLoadLevel _unLoadLevel;

        public LevelManager(UnLoadLevel unLoadLevel)
        {
            _unLoadLevel = unLoadLevel;
        }

        public void LoadScene(string name)
        {
            _unLoadLevel.Fire();
            SceneManager.LoadScene(name);
        }
    }

    public class ManagerInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<LevelManager>().AsSingle();
            // Declaring the signal makes UnLoadLevel injectable for LevelManager and for its
            // listeners.
            Container.DeclareSignal<UnLoadLevel>();
        }
    }
}
