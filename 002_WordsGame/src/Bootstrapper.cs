/*
 * Registers the app's services in TinyIoC's current container, mostly as singletons. The database
 * layer is registered and initialized before the other services are registered.
 */
using TinyIoC;
using WordsGame.DataBase;
using WordsGame.Game;
using WordsGame.Ads;

namespace WordsGame
{
    public static class Bootstrapper
    {
        
        private static TinyIoCContainer _container;

        public static void Run()
        {
            _container = TinyIoCContainer.Current;
            _container.Register<DbLayer>().AsSingleton();
            InitDb();
            _container.Register<GameProgress>().AsSingleton();
            _container.Register<AchievementsManager>().AsSingleton();
            _container.Register<AdsManager>().AsSingleton();
            // These two are registered as ready-made instances under their interfaces.
            _container.Register<IRewardedDelayManager>(new RewardedDelayManager());
            _container.Register<IRewardedVideoManager>(new UnityAdsRewardedVideoManager());
        }

        private static void InitDb()
        {
            var db = TinyIoCContainer.Current.Resolve<DbLayer>();
            db.Init();
        }
    }
}
