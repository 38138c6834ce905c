// The Android head's part on the text device: Forms on the stand-in, the platform services, the app, the device.
using System;
using WordsGame.Ads;
using WordsGame.Audio;
using Xamarin.Forms;
using Xamarin.Forms.Platform;

namespace WordsGame.Host
{
    public static class Program
    {
        public static void Main()
        {
            Start().Run(Console.In, Console.Out);
        }

        public static TextDevice Start()
        {
            Forms.Init(typeof(Program).Assembly);
            DependencyService.Register<IAudio, AudioStandIn>();
            DependencyService.Register<IAppVersionGetter, AppVersionGetter>();
            DependencyService.Register<IParticlesEmitter, ParticlesEmitter>();
            DependencyService.Register<IUnityAdsAndroidLayer, UnityAdsStandIn>();
            return new TextDevice(new App());
        }
    }
}
