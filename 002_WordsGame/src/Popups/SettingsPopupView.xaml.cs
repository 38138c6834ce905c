/*
 * Shows a settings popup and hands its view model's ReturnValue to callers awaiting
 * PopupClosedTask, which completes when the popup disappears.
 */
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace WordsGame.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPopupView : PopupPage
    {
        private TaskCompletionSource<bool> _taskCompletionSource;

        /// <summary>
        /// Only valid after OnAppearing has created the source.
        /// </summary>
        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        public SettingsPopupView()
        {
            InitializeComponent();

            BindingContext = new SettingsPopupViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A fresh source per appearance gives each showing its own task.
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            OkButton.Dispose();

            base.OnDisappearing();

            _taskCompletionSource.SetResult((BindingContext as SettingsPopupViewModel).ReturnValue);
        }
    }
}
