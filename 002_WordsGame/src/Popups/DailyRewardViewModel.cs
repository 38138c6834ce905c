/*
 * Backs a daily-reward popup by holding the reward prompt count and an OK command that sets
 * ReturnValue to true and pops the top popup. Taps within one second of the last accepted tap are
 * ignored.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace WordsGame.Popups
{
    public class DailyRewardViewModel
    {
        private DateTime _lastTimeButtonClicked;
        public bool ReturnValue { get; set; }
        public ICommand OkCommand { get; protected set; }
        public int DailyRewardPrompts { get; set; }

        public DailyRewardViewModel(int dailyRewardPrompts)
        {
            DailyRewardPrompts = dailyRewardPrompts;
            // Starting at MinValue lets the first tap pass the one-second check.
            _lastTimeButtonClicked = DateTime.MinValue;
            OkCommand = new Command(async () =>
            {
                // For example, taps at 0.0 s and 0.6 s close the popup only once.
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    await ClosePopUp();
                }
            });
        }

        private async Task ClosePopUp()
        {
                ReturnValue = true;
                await PopupNavigation.Instance.PopAsync();
        }
    }
}
