/*
 * Forwards list selection and page appearing or disappearing events to the view model in
 * BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Game
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguageSettingsView : ContentPage
    {
        public LanguageSettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler passes no selected item, so the BindingContext must already be a
        /// LanguageSettingsViewModel that tracks the selection itself.
        /// </summary>
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            (this.BindingContext as LanguageSettingsViewModel).ChangeLanguage();
        }

        protected override void OnAppearing()
        {
            // The base page runs its own appearing step before the view model is told.
            base.OnAppearing();
            (this.BindingContext as WordsGame.Base.ViewModelBase).OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (this.BindingContext as WordsGame.Base.ViewModelBase).OnDisappearing();
        }
    }
}
