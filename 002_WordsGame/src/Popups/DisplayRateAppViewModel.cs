/*
 * View model for a rate-the-app popup, offering one command that opens the app's store page
 * through a market URI and one that sets ReturnValue and pops the current popup. Both commands
 * share a single click timestamp, so a tap on either button within one second of the last accepted
 * tap is ignored.
 */
namespace WordsGame.Popups
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class DisplayRateAppViewModel
    {
        /// <summary>
        /// MinValue makes the first tap always pass the one-second check.
        /// </summary>
        private DateTime _lastTimeButtonClicked = DateTime.MinValue;

        public bool ReturnValue { get; set; }

        public ICommand CloseCommand { get; protected set; }
        
        public ICommand OpenPlayMarketCommand { get; set; }

        public DisplayRateAppViewModel()
        {
            OpenPlayMarketCommand = new Command(async () =>
            {
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    // Stamped before awaiting, so repeat taps during the awaited call are also
                    // dropped.
                    _lastTimeButtonClicked = DateTime.Now;
                    await OpenPlayMarket();
                }
            });

            CloseCommand = new Command(async () =>
            {
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    await ClosePopUp();
                }
            });
        }

        public async Task OpenPlayMarket()
        {
            await Launcher.OpenAsync(new Uri("market://details?id=com.example.wordsgame"));
        }

        private async Task ClosePopUp()
        {
            // Set before popping so code reading ReturnValue after the popup closes sees true.
            ReturnValue = true;
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
