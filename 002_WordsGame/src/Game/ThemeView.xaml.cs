/*
 * Passes the theme and the page's navigation to its ThemeViewModel binding context, then relays
 * the page's appearing and disappearing events to that view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Game
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ThemeView : ContentPage
	{
		public ThemeView(Constants.Theme theme)
		{
			InitializeComponent();

			(BindingContext as ThemeViewModel).Init(theme, Navigation);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			(BindingContext as Base.ViewModelBase).OnAppearing();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			(BindingContext as Base.ViewModelBase).OnDisappearing();
		}
	}
}
