/*
 * Contract for counting watched rewarded videos and for exposing, with change notifications,
 * whether watching is allowed now and how long to wait.
 */
using System;
using System.ComponentModel;

namespace WordsGame.Ads
{
    public interface IRewardedDelayManager : INotifyPropertyChanged
    {
        void CountWatchedVideo();
        bool IsWatchAvaliable { get; set; }
        TimeSpan RemainingWaitTime { get; set; }
    }
}
