/*
 * Code-behind of a content view whose text, font size, command and crystal count are bindable
 * properties, so its XAML, styles and bindings from the page that hosts it can set them. Each CLR
 * property only reads and writes through its BindableProperty, so a value set by code, a binding
 * or a style lands in the same store and raises the same change notifications.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.CustomVisual
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsePromptButton : ContentView
    {
        /// <summary>
        /// No default value is passed to any of these, so Text and CrystalsAmount read as null and
        /// FontSize as 0.0 until something sets them.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(UsePromptButton));

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(UsePromptButton));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(UsePromptButton));

        /// <summary>
        /// CrystalsAmount is held as a string, so a caller binds already formatted text rather than
        /// a number.
        /// </summary>
        public static readonly BindableProperty CrystalsAmountProperty =
            BindableProperty.Create(nameof(CrystalsAmount), typeof(string), typeof(UsePromptButton));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public string CrystalsAmount
        {
            get => (string)GetValue(CrystalsAmountProperty);
            set => SetValue(CrystalsAmountProperty, value);
        }

        public UsePromptButton()
        {
            // Builds the view tree from the compiled XAML; without it the view has no content.
            InitializeComponent();
        }
    }
}
