using Acme.Ad;
using Acme.Advertising;
using Acme.Cloud.DataService;
using Acme.Cloud.DataService.Interfaces;
using Other;
using Statistics.Signals;
using Survival.Models;
using Zenject;

namespace Survival.Installers
{
    /// <summary>
    /// The services both scenes use: the local save, analytics, ads, the banner, the leaderboard, the
    /// statistics and the scene's audio player.
    /// </summary>
    public class ServicesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IDataService>().To<LocalDataService>().AsSingle();
            Container.Bind<AdSdk>().AsSingle();
            Container.Bind<PaidAdvertise>().AsSingle();
            Container.Bind<RegularAdvertise>().AsSingle();
            Container.Bind<BannerController>().AsSingle();
            Container.Bind<Leaderboard>().AsSingle();
            Container.DeclareSignal<StatisticsInc>();
            Container.Bind<global::Statistics.StatisticsManager>().AsSingle().NonLazy();
            Container.Bind<AudioPlayer>().FromComponentInHierarchy().AsSingle();
        }
    }
}
