/*
 * Header content view that loads its XAML layout, then binds it to a view model given its
 * navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppHeaderView : ContentView
    {
        public AppHeaderView()
        {
            InitializeComponent();

            // Children loaded by InitializeComponent inherit this binding context.
            BindingContext = new AppHeaderViewModel(this.Navigation);
        }
    }
}
