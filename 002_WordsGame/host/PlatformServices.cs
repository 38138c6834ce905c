// Stand-ins for the Android head's platform services: sound, app version, particles and the Unity Ads layer.
using System;
using Android.App;
using Com.Solromex.Leonids;
using WordsGame.Ads;
using WordsGame.Audio;
using Xamarin.Forms;

namespace WordsGame.Host
{
    // Writes the sound it would play.
    public class AudioStandIn : IAudio
    {
        public void BackgroungMusicPlay() => Console.WriteLine("audio: background music plays");

        public void BackgroundMusicStop() => Console.WriteLine("audio: background music stops");

        public void BackgroundMusicPause() => Console.WriteLine("audio: background music pauses");

        public void BackgroundMusicResume() => Console.WriteLine("audio: background music resumes");

        public void ButtonPressed() => Console.WriteLine("audio: button pressed");

        public void LevelCompleted() => Console.WriteLine("audio: level completed");
    }

    public class AppVersionGetter : IAppVersionGetter
    {
        public string GetVersionName() => typeof(App).Assembly.GetName().Version.ToString(3);
    }

    // What the Android head does with 001: a Leonids particle burst fired from the board.
    public class ParticlesEmitter : IParticlesEmitter
    {
        private const int StarDrawableId = 0x7f080001;

        private readonly Activity _activity = new Activity();
        private readonly Android.Views.View _board = new Android.Views.View();

        public void Emit()
        {
            var particles = new ParticleSystem(_activity, 80, StarDrawableId, 1000);
            particles.SetSpeedRange(0.1f, 0.25f);
            particles.SetRotationSpeed(144);
            particles.SetFadeOut(300);
            particles.OneShot(_board, 60);
        }
    }

    // An ads SDK stand-in: a video loads at once, shows as watched to the end, an interstitial is always loaded.
    public class UnityAdsStandIn : IUnityAdsAndroidLayer
    {
        public bool IsRewardedAdLoaded { get; set; }

        public bool IsInterstitialLoaded => true;

        public void LoadRewardedVideo()
        {
            IsRewardedAdLoaded = true;
            MessagingCenter.Send(new MessagingInstance(), "IsRewardedVideoLoadedChanged");
        }

        public void ShowRewardedVideo()
        {
            Console.WriteLine("ads: rewarded video shown");
            IsRewardedAdLoaded = false;
            MessagingCenter.Send(new MessagingInstance(), "IsRewardedVideoLoadedChanged");
            MessagingCenter.Send(new MessagingInstance(), "AdRewarded");
            MessagingCenter.Send(new MessagingInstance(), "AdClosed");
        }

        public void LoadInterstitial()
        {
        }

        public void ShowInterstitial()
        {
            Console.WriteLine("ads: interstitial shown");
            MessagingCenter.Send(new MessagingInstance(), "InterstitialClosed");
        }
    }
}
