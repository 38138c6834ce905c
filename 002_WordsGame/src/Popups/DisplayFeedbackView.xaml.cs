/*
 * Shows a popup asking whether to send feedback and reports, through a task, how it closed. The
 * constructor sets up the view model; each appearance subscribes the two buttons and creates a
 * fresh completion source. Disappearing disposes the buttons and completes that source with the
 * view model's ReturnValue. NoCommand sets ReturnValue to true and pops the popup, while
 * FeedbackCommand opens an email draft and leaves the popup open.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using WordsGame.Resource;
using Xamarin.Forms.Xaml;

namespace WordsGame.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisplayFeedbackView : PopupPage
    {
        /// <summary>
        /// Assigned only in OnAppearing, so PopupClosedTask is null until the page has first
        /// appeared.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompletionSource;

        public Task<bool> PopupClosedTask
        {
            get { return _taskCompletionSource.Task; }
        }

        public DisplayFeedbackView()
        {
            InitializeComponent();

            BindingContext = new DisplayFeedbackViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            NoButton.Subscribe();
            FeedbackButton.Subscribe();

            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            NoButton.Dispose();
            FeedbackButton.Dispose();

            base.OnDisappearing();

            // A new source per appearance means each appear/disappear pair calls SetResult exactly
            // once.
            _taskCompletionSource.SetResult(((DisplayFeedbackViewModel)BindingContext).ReturnValue);
        }
    }    

    public class DisplayFeedbackViewModel
    {
        private string _appVersionName;
        /// <summary>
        /// Starting at MinValue makes the first tap pass the one-second check. Both commands share
        /// this timestamp.
        /// </summary>
        private System.DateTime _lastTimeButtonClicked;

        public bool ReturnValue { get; set; }
        public System.Windows.Input.ICommand NoCommand { get; set; }
        public System.Windows.Input.ICommand FeedbackCommand { get; set; }

        public DisplayFeedbackViewModel()
        {
            IAppVersionGetter appVersionGetter = Xamarin.Forms.DependencyService.Get<IAppVersionGetter>();
            _appVersionName = appVersionGetter.GetVersionName();

            _lastTimeButtonClicked = System.DateTime.MinValue;

            NoCommand = new Xamarin.Forms.Command(async () =>
            {
                // A tap is accepted if more than a second has passed since the last accepted tap.
                // For example, after a tap at 0.5s, a tap at 1.2s (a gap of 0.7s) is ignored.
                if (System.DateTime.Now - _lastTimeButtonClicked > System.TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = System.DateTime.Now;

                    await ClosePopUp();
                }
            });

            FeedbackCommand = new Xamarin.Forms.Command(async () =>
            {
                if (System.DateTime.Now - _lastTimeButtonClicked > System.TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = System.DateTime.Now;

                    await GiveFeedback();
                }
            });
        }

        private async Task ClosePopUp()
        {
            // This is set before PopAsync because popping triggers OnDisappearing, which reads
            // ReturnValue.
            ReturnValue = true;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();            
        }

        private async Task GiveFeedback()
        {            
            // The subject is the full app name, then " ver.", then the version name; the body is
            // empty and there is one recipient.
            await SendEmail(AppResources.AppNameFull + " ver." + _appVersionName, "", new System.Collections.Generic.List<string> { "feedback@wordsgame.example" });
        }

        public async Task SendEmail(string subject, string body, System.Collections.Generic.List<string> recipients)
        {
            // Any exception from composing is caught here, so the command returns normally.
            try
            {
                var message = new Xamarin.Essentials.EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients
                };
                await Xamarin.Essentials.Email.ComposeAsync(message);
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException)
            {
                
            }
            catch (System.Exception)
            {
                
            }
        }        
    }
}
