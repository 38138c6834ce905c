/*
 * Code-behind for a page that plays generated levels: the constructor sets up its LevelViewModel
 * in level-generator mode, and each appearance or disappearance subscribes or disposes two
 * buttons, then forwards to the view model.
 */
using WordsGame.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Game
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RandomLevelView : ContentPage
    {
        public RandomLevelView()
        {
            // Must run before reading BindingContext; if that isn't a LevelViewModel, the "as"
            // cast yields null and Init throws.
            InitializeComponent();

            (this.BindingContext as LevelViewModel).Init(
                -1,
                null,
                Constants.PlayMode.LevelGenerator,
                this.Navigation,
                true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resubscribed on every appearance, because OnDisappearing disposes both buttons.
            GenerateButton.Subscribe();
            ShowPromptButton.Subscribe();
            (this.BindingContext as ViewModelBase).OnAppearing();
        }

        protected override void OnDisappearing()
        {
            GenerateButton.Dispose();
            ShowPromptButton.Dispose();
            base.OnDisappearing();
            (this.BindingContext as ViewModelBase).OnDisappearing();
        }
    }
}
