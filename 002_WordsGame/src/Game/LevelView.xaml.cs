/*
 * Shows a game level page: the constructor passes the board id, theme and play mode to the page's
 * view model, and the appearing and disappearing events are forwarded to it. When the page follows
 * a previous level, it waits for the page transition to finish after loading and then drops the
 * page beneath it from the navigation stack.
 */
using WordsGame.Base;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Constants = WordsGame.Game.Constants;

namespace WordsGame.Game
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LevelView
    {
        /// <summary>
        /// Set once by the constructor and read only when the page loads.
        /// </summary>
        private bool _isFromPreviousLevel;

        public LevelView(int boardId, Constants.Theme? theme, bool isFromPreviousLevel, Constants.PlayMode playMode)
        {
            InitializeComponent();
            _isFromPreviousLevel = isFromPreviousLevel;

            (BindingContext as LevelViewModel).Init(boardId, theme, playMode, Navigation, false);
        }

        private async void ViewLifecycleEffect_OnLoaded(object sender, System.EventArgs e)
        {
            if (_isFromPreviousLevel)
            {
                // The resource is unboxed as a long before the int cast, so it must be stored as a
                // long; the extra 50 ms lets the transition end before the stack changes.
                await Task.Delay((int)(long)Application.Current.Resources["PageTransitionDuration"] + 50);

                // Index Count - 2 is the page just below this one; the check skips removal when
                // the stack holds fewer than two pages.
                if (Navigation?.NavigationStack.Count - 2 >= 0)
                    Navigation?.RemovePage(Navigation?.NavigationStack[Navigation.NavigationStack.Count - 2]);
            }
        }

        private void ViewLifecycleEffect_OnUnloaded(object sender, System.EventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            (this.BindingContext as ViewModelBase).OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            (this.BindingContext as ViewModelBase).OnDisappearing();
        }
    }
}
