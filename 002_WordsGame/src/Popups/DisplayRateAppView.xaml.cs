/*
 * Shows a rate-the-app popup and reports the user's choice: PopupClosedTask completes with the
 * view model's ReturnValue when the page disappears, and each appearance starts a fresh task.
 */
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace WordsGame.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisplayRateAppView : PopupPage
    {
        TaskCompletionSource<bool> _taskCompletionSource;
        /// <summary>
        /// The source is only created in OnAppearing, so read this after the popup has appeared.
        /// </summary>
        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        public DisplayRateAppView()
        {
            InitializeComponent();
            BindingContext = new DisplayRateAppViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // These subscriptions are released by the matching Dispose calls in OnDisappearing.
            CloseButton.Subscribe();
            RateButton.Subscribe();

            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            CloseButton.Dispose();
            RateButton.Dispose();

            base.OnDisappearing();

            _taskCompletionSource.SetResult(((DisplayRateAppViewModel)BindingContext).ReturnValue);
        }
    }
}
