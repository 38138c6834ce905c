/*
 * Shows a modal popup with a title, text and an input mode, and reports how it was closed through
 * a task. The page creates a fresh TaskCompletionSource each time it appears and completes it when
 * it disappears, using the view model's ReturnValue and InputText. The view model's CloseCommand
 * parses the pressed button's parameter into EnumOutputType, ignores repeat presses within one
 * second and pops the popup, which in turn triggers completion.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using WordsGame.Audio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisplayAlertView : PopupPage
    {
        private TaskCompletionSource<Tuple<EnumOutputType, string>> _taskCompletionSource;

        /// <summary>
        /// Read this only after the page has appeared, because the source is created in OnAppearing
        /// and is null before then.
        /// </summary>
        public Task<Tuple<EnumOutputType, string>> PopupClosedTask => _taskCompletionSource.Task;

        public DisplayAlertView(string title, string text, EnumInputType inputType)
        {
            InitializeComponent();
            BindingContext = new DisplayAlertViewModel(title, text, inputType);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new source is created on each appearance, so every appear/disappear pair completes
            // exactly one task.
            _taskCompletionSource = new TaskCompletionSource<Tuple<EnumOutputType, string>>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            var viewModel = (DisplayAlertViewModel)BindingContext;
            // ReturnValue keeps its default of Ok if the page closes without CloseCommand running,
            // and InputText is whatever was last assigned to it, which is null if it was never
            // set.
            _taskCompletionSource.SetResult(new Tuple<EnumOutputType, string>(viewModel.ReturnValue, viewModel.InputText));
        }
    }

    public class DisplayAlertViewModel
    {
        private DateTime _lastTimeButtonClicked = DateTime.MinValue;

        public string Title { get; }
        public string Text { get; }
        public EnumInputType InputType { get; }
        public string InputText { get; set; }
        public EnumOutputType ReturnValue { get; set; }
        public ICommand CloseCommand { get; }

        public DisplayAlertViewModel(string title, string text, EnumInputType inputType)
        {
            Title = title;
            Text = text;
            InputType = inputType;
            CloseCommand = new Command<string>(async output =>
            {
                // Debounce: a press is accepted only if more than one second has passed since the
                // last accepted press; for example, presses at 0 s and 0.5 s pop the popup only
                // once.
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    // The command parameter must be an EnumOutputType member name, for example
                    // "Cancel" gives Cancel; any other string makes Enum.Parse throw.
                    ReturnValue = (EnumOutputType)Enum.Parse(typeof(EnumOutputType), output);
                    await PopupNavigation.Instance.PopAsync();
                }
            });
        }
    }

    public enum EnumInputType
    {
        Ok,
        YesNo,
        OkCancel,
        OkCancelWithInput
    }

    public enum EnumOutputType
    {
        Ok,
        Yes,
        No,
        Cancel
    }

    public enum LevelCompletedOutputType
    {
        ToNextLevel,
        ToThemes,
    }
}
