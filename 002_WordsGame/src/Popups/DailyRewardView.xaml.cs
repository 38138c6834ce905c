/*
 * Shows a daily reward popup built from a prompt count and lets callers await its closing. Each
 * appearance creates a new completion source, and disappearing completes it with the view model's
 * ReturnValue.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WordsGame.Resource;

namespace WordsGame.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DailyRewardView : PopupPage
    {
        private TaskCompletionSource<bool> _taskCompletionSource;
        /// <summary>
        /// The source is null until OnAppearing runs, so read this only after the popup has
        /// appeared.
        /// </summary>
        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        public DailyRewardView(int dailyRewardPrompts)
        {
            InitializeComponent();
            BindingContext = new DailyRewardViewModel(dailyRewardPrompts);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            OkButton.Dispose();

            base.OnDisappearing();
            // Runs after the base call, completing the awaited task with the view model's result.
            _taskCompletionSource.SetResult(((DailyRewardViewModel)BindingContext).ReturnValue);
        }
    }
}
