/*
 * Common contract for rewarded-video providers: load and show calls, a bindable loaded flag, and
 * events raised when the user is rewarded and when the ad closes.
 */
using System;
using System.ComponentModel;

namespace WordsGame.Ads
{
    public interface IRewardedVideoManager : INotifyPropertyChanged
    {
        bool IsRewardedVideoLoaded { get; }

        void LoadRewardedVideo();
        void ShowRewardedVideo();

        event Action AdRewarded;
        event Action AdClosed;
    }
}
