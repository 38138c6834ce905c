/*
 * Shows a level-completed popup whose content comes from a view model built from the constructor's
 * arguments. Each time the popup appears, it subscribes its three buttons and starts a fresh
 * pending result. When it disappears, it releases the buttons and completes that result with the
 * view model's ReturnValue, so callers can await PopupClosedTask to learn what the player chose.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WordsGame.Base;
using WordsGame.Ads;

namespace WordsGame.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LevelCompletedPopupView : PopupPage
    {
        /// <summary>
        /// This is assigned only in OnAppearing, so PopupClosedTask must be read after the popup
        /// has appeared.
        /// </summary>
        TaskCompletionSource<LevelCompletedOutputType> _taskCompletionSource;
       

        public Task<LevelCompletedOutputType> PopupClosedTask => _taskCompletionSource.Task;

        public LevelCompletedPopupView(string text, int coinsReward, int promptsReward, bool showRewardedVideoButton, IRewardedVideoManager rewardedVideoManager, 
            bool showChooseAnotherThemeText, bool showAnotherThemeButton, bool isLastLevelInTheme, bool isLevelGenerator)
        {
            InitializeComponent();
            BindingContext = new LevelCompletedPopupViewModel(text, coinsReward, promptsReward, showRewardedVideoButton, rewardedVideoManager,
                showChooseAnotherThemeText, showAnotherThemeButton, isLastLevelInTheme, isLevelGenerator);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ShowRewardedButton.Subscribe();
            GoToThemesButton.Subscribe();
            NextLevelButton.Subscribe();
            (BindingContext as ViewModelBase).OnAppearing();
            // A new source is created on every appearance, so a task read during an earlier
            // showing is not reused.
            _taskCompletionSource = new TaskCompletionSource<LevelCompletedOutputType>();
        }

        protected override void OnDisappearing()
        {
            ShowRewardedButton.Dispose();
            GoToThemesButton.Dispose();
            NextLevelButton.Dispose();
            base.OnDisappearing();
            // The result is read from the view model before its own OnDisappearing hook runs.
            _taskCompletionSource.SetResult((BindingContext as LevelCompletedPopupViewModel).ReturnValue);
            (BindingContext as ViewModelBase).OnDisappearing();
        }


    }
}
