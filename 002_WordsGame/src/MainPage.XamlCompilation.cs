using Microsoft.AppCenter.Analytics;
using System.Runtime.CompilerServices;
using WordsGame.DataBase;
using WordsGame.Popups;
using WordsGame.Resource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
    }
}
