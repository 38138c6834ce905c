/*
 * A reusable content view configured through bindable properties: texts, images, a right-side text
 * and image with visibility flags, font size, a command with its parameter, and an
 * IsLevelGenerator flag. Each CLR property only reads and writes its BindableProperty, so values
 * set from XAML, bindings or code all go through the same store, and no property here reacts to a
 * change by itself.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.CustomVisual
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomButton : ContentView
    {
        /// <summary>
        /// Registered under nameof(Text), the CLR property's name, which bindings and XAML use to
        /// find it; no default is given, so the string properties start null.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomButton));

        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomButton));

        public static readonly BindableProperty RightImageProperty =
            BindableProperty.Create(nameof(RightImage), typeof(string), typeof(CustomButton));

        public static readonly BindableProperty RightTextProperty =
            BindableProperty.Create(nameof(RightText), typeof(string), typeof(CustomButton));

        /// <summary>
        /// No default value is passed; for a value type Forms uses its default, so the flags start
        /// false, which the getter's cast needs since a null would not unbox.
        /// </summary>
        public static readonly BindableProperty IsRightTextVisibleProperty =
            BindableProperty.Create(nameof(IsRightTextVisible), typeof(bool), typeof(CustomButton));

        public static readonly BindableProperty IsRightImageVisibleProperty =
            BindableProperty.Create(nameof(IsRightImageVisible), typeof(bool), typeof(CustomButton));

        /// <summary>
        /// FontSize starts at 0 unless it is set.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CustomButton));

        /// <summary>
        /// Command and CommandParameter are only stored; nothing in these properties or the
        /// constructor invokes the command.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomButton));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomButton));

        public static readonly BindableProperty IsLevelGeneratorProperty =
            BindableProperty.Create(nameof(IsLevelGenerator), typeof(bool), typeof(CustomButton));

        /// <summary>
        /// SetValue raises property-changed notifications when the value changes, which is how
        /// bound controls see new values.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public string RightImage
        {
            get => (string)GetValue(RightImageProperty);
            set => SetValue(RightImageProperty, value);
        }

        public string RightText
        {
            get => (string)GetValue(RightTextProperty);
            set => SetValue(RightTextProperty, value);
        }

        public bool IsRightTextVisible
        {
            get => (bool)GetValue(IsRightTextVisibleProperty);
            set => SetValue(IsRightTextVisibleProperty, value);
        }

        public bool IsRightImageVisible
        {
            get => (bool)GetValue(IsRightImageVisibleProperty);
            set => SetValue(IsRightImageVisibleProperty, value);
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

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool IsLevelGenerator
        {
            get => (bool)GetValue(IsLevelGeneratorProperty);
            set => SetValue(IsLevelGeneratorProperty, value);
        }

        public CustomButton()
        {
            // Loads the layout compiled from XAML, as the XamlCompilation attribute asks.
            InitializeComponent();
        }
    }
}
