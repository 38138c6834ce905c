/*
 * Limits rewarded videos by counting watches in a counter that DbLayer persists; the 20th watch
 * resets the counter, stores the reset time and starts a five-minute lockout. During the lockout,
 * a one-second Device timer recomputes IsWatchAvaliable and RemainingWaitTime, raising
 * PropertyChanged on each tick, and stops once the period has passed. The constructor restores the
 * counter and the last reset time from DbLayer, so a lockout survives an app restart and resumes
 * its countdown.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WordsGame.DataBase;
using Xamarin.Forms;

namespace WordsGame.Ads
{
    public class RewardedDelayManager : IRewardedDelayManager, INotifyPropertyChanged
    {
        private const int VIDEO_WATCHES_TO_RESET = 20;
        /// <summary>
        /// The comparisons use a strict "greater than", so an elapsed time of exactly five minutes
        /// still counts as locked.
        /// </summary>
        private readonly TimeSpan FORBIDDEN_PERIOD_AFTER_RESET = TimeSpan.FromMinutes(5);

        public TimeSpan RemainingWaitTime
        {
            get => _remainingWaitTime;
            set
            {
                _remainingWaitTime = value;
                // The notification fires on every assignment, even when the value has not changed,
                // so bound views hear about each timer tick.
                NotifyPropertyChanged();
            }
        }

        public bool IsWatchAvaliable
        {
            get => _isWatchAvaliable;
            set
            {
                _isWatchAvaliable = value;
                NotifyPropertyChanged();
            }
        }

        private DbLayer _dbLayer;
        private int _watchCounter;
        private DateTime _lastResetTimeUTC;
        private TimeSpan _remainingWaitTime;
        private bool _isWatchAvaliable;

        public RewardedDelayManager()
        {
            // DbLayer must already be registered with the container, because Resolve indexes its
            // factory dictionary and throws for an unknown type.
            _dbLayer = TinyIoC.TinyIoCContainer.Current.Resolve<DbLayer>();

            _watchCounter = _dbLayer.GetRewardedVideoWatchCounter();

            _lastResetTimeUTC = _dbLayer.GetRewardedVideoWatchCounterLastResetTime();

            var timeFromLastReset = DateTime.UtcNow - _lastResetTimeUTC;
            if (timeFromLastReset > FORBIDDEN_PERIOD_AFTER_RESET)
            {
                IsWatchAvaliable = true;
                RemainingWaitTime = TimeSpan.Zero;
            }
            else
            {
                IsWatchAvaliable = false;
                // Example: if the reset was two minutes ago, the remaining time is 5 − 2 = 3
                // minutes, watching is marked unavailable and the countdown timer starts.
                RemainingWaitTime = FORBIDDEN_PERIOD_AFTER_RESET - timeFromLastReset;
                CreateTimer();
            }
        }

        public void CreateTimer()
        {
            // Device.StartTimer invokes the callback every second on the UI thread and keeps
            // repeating for as long as the callback returns true.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                return TimerCallback();
            });
        }

        /// <summary>
        /// Returning false ends the timer once the lockout is over, after availability has been
        /// restored and the remaining time set to zero.
        /// </summary>
        private bool TimerCallback()
        {
            var timeFromLastReset = DateTime.UtcNow - _lastResetTimeUTC;
            if (timeFromLastReset > FORBIDDEN_PERIOD_AFTER_RESET)
            {
                IsWatchAvaliable = true;
                RemainingWaitTime = TimeSpan.Zero;
                return false;
            }
            else
            {
                IsWatchAvaliable = false;
                RemainingWaitTime = FORBIDDEN_PERIOD_AFTER_RESET - timeFromLastReset;
                return true;
            }
        }

        void IncreaseWatchCounter(int amount)
        {
            _watchCounter += amount;
            _dbLayer.UpdateRewardedVideoWatchCounter(_watchCounter);
        }

        void ResetWatchCounter()
        {
            _watchCounter = 0;
            _dbLayer.UpdateRewardedVideoWatchCounter(_watchCounter);
        }

        /// <summary>
        /// Example: when the counter reaches 20, the reset time becomes now and the counter returns
        /// to 0; the availability flag turns false only at the timer's first tick, about one second
        /// later.
        /// </summary>
        public void CountWatchedVideo()
        {
            IncreaseWatchCounter(1);

            if (_watchCounter >= VIDEO_WATCHES_TO_RESET)
            {
                // The reset time has to be stored before CreateTimer runs, because the timer
                // callback measures elapsed time from _lastResetTimeUTC.
                ResetLastWatchedTime();
                ResetWatchCounter();

                CreateTimer();
            }
        }

        void ResetLastWatchedTime()
        {
            _lastResetTimeUTC = DateTime.UtcNow;
            _dbLayer.UpdateRewardedVideoWatchCounterLastResetTime(_lastResetTimeUTC);
        }

        #region PropertyChanged event

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
