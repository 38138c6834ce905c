/*
 * Draws a button over an offset back frame that serves as its shadow. Pressing darkens the frame
 * and shifts it; releasing restores it and may play a sound. The bindable properties expose text,
 * command, command parameter, image and two flags for binding, and the code here only stores and
 * reads them. The audio service is resolved once in the constructor and used only on release.
 */
using System;
using System.Windows.Input;
using WordsGame.Audio;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.CustomVisual
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShadowButton : ContentView
    {
        public static readonly Color ReleasedFrameColor = Color.Gray;
        public static readonly Color PressedFrameColor = Color.FromHex("#757575");

        /// <summary>
        /// Released 5,5,2,2 and pressed 4,4,3,3 both total 7 horizontally and 7 vertically, so
        /// pressing moves the frame one unit up and left without resizing it.
        /// </summary>
        public static readonly Thickness ReleasedFrameMargin = new Thickness(5, 5, 2, 2);
        public static readonly Thickness PressedFrameMargin = new Thickness(4, 4, 3, 3);

        /// <summary>
        /// No default value is given, so the property reads false until set.
        /// </summary>
        public static readonly BindableProperty IsSuperEnabledProperty = BindableProperty.Create(
            nameof(IsSuperEnabled),
            typeof(bool),
            typeof(ShadowButton));

        public static readonly BindableProperty IsLevelGeneratorProperty = BindableProperty.Create(
            nameof(IsLevelGenerator),
            typeof(bool),
            typeof(ShadowButton));

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(ShadowButton));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command),
            typeof(ICommand),
            typeof(ShadowButton));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            nameof(CommandParameter),
            typeof(object),
            typeof(ShadowButton));

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
            nameof(ImageSource),
            typeof(ImageSource),
            typeof(ShadowButton));

        private IAudio _audioService;

        public bool IsSuperEnabled
        {
            get { return (bool)GetValue(IsSuperEnabledProperty); }
            set { SetValue(IsSuperEnabledProperty, value); }
        }

        public bool IsLevelGenerator
        {
            get { return (bool)GetValue(IsLevelGeneratorProperty); }
            set { SetValue(IsLevelGeneratorProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public ShadowButton()
        {
            InitializeComponent();

            // DependencyService.Get returns null when no implementation is registered, which is
            // why the release handler calls the service through ?.
            _audioService = DependencyService.Get<IAudio>();
        }

        /// <summary>
        /// Only sets the pressed look; nothing here restores it except OnButtonReleased.
        /// </summary>
        private void OnButtonPressed(object sender, EventArgs e)
        {
            BackFrame.BackgroundColor = PressedFrameColor;
            BackFrame.Margin = PressedFrameMargin;
        }

        /// <summary>
        /// Restores both the color and the margin, so the frame returns to its initial released
        /// state.
        /// </summary>
        private void OnButtonReleased(object sender, EventArgs e)
        {
            BackFrame.BackgroundColor = ReleasedFrameColor;
            BackFrame.Margin = ReleasedFrameMargin;

            // A missing "SoundEnabled" key counts as false, so the sound plays only when the
            // preference is explicitly true, and only on release.
            if (Preferences.Get("SoundEnabled", false)) _audioService?.ButtonPressed();
        }
    }
}
