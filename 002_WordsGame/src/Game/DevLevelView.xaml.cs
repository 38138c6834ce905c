/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Game
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DevLevelView : ContentPage
	{
		public DevLevelView()
		{
			// Builds the page's XAML-defined content; named elements exist only after this.
			InitializeComponent();
		}
	}
}
