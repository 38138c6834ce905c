/*
 * Backs the app header: shows Points and Prompts from the shared GameProgress resolved from the
 * TinyIoC container, and offers commands to open the menu or go back, show settings and open the
 * shop. It forwards every change event GameProgress raises under the same property name, so
 * bindings to Points and Prompts refresh when GameProgress raises those names. The container must
 * already hold GameProgress when the constructor runs.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

using WordsGame.Game;
using WordsGame.Popups;

namespace WordsGame
{
    public class AppHeaderViewModel : INotifyPropertyChanged
    {
        public ICommand OpenMasterPageCommand { get; set; }
        public ICommand GoToSettingsCommand { get; set; }
        public ICommand GoToShopCommand { get; set; }

        private GameProgress _gameProgress;

        public int Points { get { return _gameProgress.Points; } }
        public int Prompts { get { return _gameProgress.Prompts; } }

        private INavigation _navigation;

        private DateTime _lastTimeSettingsButtonClicked;
        private DateTime _lastTimeShopButtonClicked;

        public AppHeaderViewModel(INavigation navigation)
        {
            _gameProgress = TinyIoC.TinyIoCContainer.Current.Resolve<GameProgress>();
            _gameProgress.PropertyChanged += _gameProgress_PropertyChanged;

            _navigation = navigation;

            _lastTimeSettingsButtonClicked = DateTime.MinValue;
            _lastTimeShopButtonClicked = DateTime.MinValue;

            OpenMasterPageCommand = new Command<object>((bindingContext) =>
            {
                // On the main page the header button opens the flyout menu; on any other page it
                // pops one page from the navigation stack.
                if (bindingContext is MainPageViewModel)
                {
                    var flyoutPage = Xamarin.Forms.Application.Current.MainPage as FlyoutPage;
                    flyoutPage.IsPresented = true;
                }
                else
                {
                    _navigation?.PopAsync();
                }
            });

            GoToSettingsCommand = new Command(async () =>
            {
                // Ignores repeat taps within one second: a tap at 0.5 s after an accepted one is
                // dropped, and only accepted taps reset the time.
                if (DateTime.Now - _lastTimeSettingsButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeSettingsButtonClicked = DateTime.Now;
                    await ShowSettingsPopup();
                }
            });

            GoToShopCommand = new Command<object>(async (bindingContext) =>
            {
                if (DateTime.Now - _lastTimeShopButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeShopButtonClicked = DateTime.Now;
                    // Skips pushing a second shop page when the header is already on the shop,
                    // though the tap still counts toward the one-second limit.
                    if (!(bindingContext is ShopViewModel))
                    {
                        await _navigation?.PushAsync(new ShopView());
                    }
                }
            });
        }

        private async Task ShowSettingsPopup()
        {
            var popup = new SettingsPopupView();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
            // Waits until the popup closes, so the settings command's task ends only then.
            await popup.PopupClosedTask;
        }

        private void _gameProgress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no argument, the calling member's name is sent as the property name.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
