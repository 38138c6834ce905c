/*
 * A content page whose constructor only builds the controls declared in its compiled XAML.
 */
using WordsGame.Resource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutMenuPage : ContentPage
    {
        public FlyoutMenuPage()
        {
            // Fields for named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
