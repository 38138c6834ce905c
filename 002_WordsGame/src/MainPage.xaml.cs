/*
 * Loads the page's XAML, hands its navigation stack to the bound view model, and pushes other
 * pages onto that stack.
 */
using WordsGame.Game;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            // Runs first, so the XAML is loaded before the binding context is read and cast on the
            // next line.
            InitializeComponent();
            (BindingContext as MainPageViewModel).Init(Navigation);
        }

        public void ChangeContent(Page page)
        {
            Navigation.PushAsync(page);
        }
    }
}
