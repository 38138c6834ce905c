using System.Collections.Generic;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using TinyIoC;
using WordsGame.Game;
using static WordsGame.Game.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            // App Center is started with the Analytics and Crashes services first, so the
            // AppStarted event tracked below goes to a started SDK.
            AppCenter.Start("android=00000000-0000-0000-0000-000000000000",
                               typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Crashes));
            // The experimental Brush flag must be set before InitializeComponent loads the XAML.
            Device.SetFlags(new List<string>() { "Brush_Experimental" });
            InitializeComponent();
            // Runs before MainPage is built and before OnStart resolves AchievementsManager from
            // the TinyIoC container.
            Bootstrapper.Run();
            MainPage = new MainPageWrapper();
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("AppStarted");
        }

        protected override void OnStart()
        {
            // Reports AppLaunched to the achievements manager whenever the platform calls OnStart.
            TinyIoCContainer.Current.Resolve<AchievementsManager>().RegisterEvent(EventType.AppLaunched);
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
