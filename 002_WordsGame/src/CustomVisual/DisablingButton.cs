/*
 * A Xamarin.Forms button that swaps its own Style to match its state and plays a click sound when
 * sound is on. When IsEnabled, IsSuperEnabled or IsLevelGenerator changes, the PropertyChanged
 * handler picks one style in priority order: super-enabled, level-generator, the remembered
 * enabled style, then the disabled style. Any Style set from outside the handler is remembered as
 * the enabled style. Dispose detaches both handlers and Subscribe re-attaches them, with a flag
 * keeping them from being added twice.
 */
using System;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using WordsGame.Audio;

namespace WordsGame.CustomVisual
{
    public class DisablingButton : Button, IDisposable
    {
        #region Bindable Properties
        /// <summary>
        /// The three style properties have empty change callbacks, so a new style value takes
        /// effect only on the next change of IsEnabled, IsSuperEnabled or IsLevelGenerator.
        /// </summary>
        public static readonly BindableProperty DisabledStyleProperty =
            BindableProperty.Create(
                propertyName: "DisabledStyle",
                returnType: typeof(Style),
                declaringType: typeof(DisablingButton),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (obj, oldValue, newValue) =>
                {
                });
        public static readonly BindableProperty SuperEnabledStyleProperty =
            BindableProperty.Create(
                propertyName: "SuperEnabledStyle",
                returnType: typeof(Style),
                declaringType: typeof(DisablingButton),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (obj, oldValue, newValue) =>
                {
                });
        public static readonly BindableProperty LevelGeneratorStyleProperty =
            BindableProperty.Create(
                propertyName: "LevelGeneratorStyle",
                returnType: typeof(Style),
                declaringType: typeof(DisablingButton),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay,
                 propertyChanged: (obj, oldValue, newValue) =>
                 {
                 });
        public static readonly BindableProperty IsSuperEnabledProperty =
            BindableProperty.Create(
                propertyName: "IsSuperEnabled",
                returnType: typeof(bool),
                declaringType: typeof(DisablingButton),
                defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty IsLevelGeneratorProperty =
            BindableProperty.Create(
                propertyName: "IsLevelGenerator",
                returnType: typeof(bool),
                declaringType: typeof(DisablingButton),
                defaultBindingMode: BindingMode.OneWay);
        #endregion
        private IAudio _audioService;
        // Remembers the enabled style assigned in XAML.
        private Style _enabledStyle;
        // Keeps track of whether event has been subscribed to.
        private bool _isSubscribedToEvents;

        public DisablingButton()
        {
            // Only the starting value; later Style assignments reach the handler's Style branch
            // and replace it.
            _enabledStyle = Style;

            // DependencyService.Get returns null when no IAudio is registered, which is why the
            // click handler calls it with ?.
            _audioService = DependencyService.Get<IAudio>(DependencyFetchTarget.GlobalInstance);
            if (!_isSubscribedToEvents)
            {
                // Setting the flag keeps a later Subscribe call from attaching the same handlers a
                // second time.
                _isSubscribedToEvents = true;
                PropertyChanged += DisablingButtonOnPropertyChanged;
                Clicked += DisablingButton_Clicked;
            }
        }

        #region Region must have properties
        public Style DisabledStyle
        {
            get => (Style)GetValue(DisabledStyleProperty);
            set => SetValue(DisabledStyleProperty, value);
        }
        public Style SuperEnabledStyle
        {
            get => (Style)GetValue(SuperEnabledStyleProperty);
            set => SetValue(SuperEnabledStyleProperty, value);
        }
        public Style LevelGeneratorStyle
        {
            get => (Style)GetValue(LevelGeneratorStyleProperty);
            set => SetValue(LevelGeneratorStyleProperty, value);
        }
        #endregion
        public bool IsSuperEnabled
        {
            get => (bool)GetValue(IsSuperEnabledProperty);
            set => SetValue(IsSuperEnabledProperty, value);
        }
        public bool IsLevelGenerator
        {
            get => (bool)GetValue(IsLevelGeneratorProperty);
            set => SetValue(IsLevelGeneratorProperty, value);

        }
        private void DisablingButtonOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsEnabled"
                || e.PropertyName == "IsSuperEnabled"
                || e.PropertyName == "IsLevelGenerator")
            {
                // Detaching while assigning Style keeps this handler's own Style change from
                // reaching the Style branch, which would otherwise overwrite _enabledStyle with a
                // super, level-generator or disabled style.
                PropertyChanged -= DisablingButtonOnPropertyChanged;
                // Priority example: IsSuperEnabled true with SuperEnabledStyle set and IsEnabled
                // false still gives SuperEnabledStyle. If the button is disabled and DisabledStyle
                // is null, no branch matches and Style is left unchanged.
                if (IsSuperEnabled && SuperEnabledStyle != null)
                {
                    Style = SuperEnabledStyle;
                }
                else if (IsLevelGenerator && LevelGeneratorStyle != null) 
                {
                    Style = LevelGeneratorStyle;
                }
                else if (IsEnabled)
                {
                    Style = _enabledStyle;
                }
                else if (DisabledStyle != null)
                {
                    Style = DisabledStyle;
                }
                // Re-attached whether or not a style was assigned, so the handler keeps watching
                // later changes.
                PropertyChanged += DisablingButtonOnPropertyChanged;
            }
            else if (e.PropertyName == "Style")
            {
                // A Style assigned from outside, such as from XAML, becomes the style restored
                // whenever the button is enabled without a higher-priority state.
                _enabledStyle = Style;
            }
        }
        private void DisablingButton_Clicked(object sender, EventArgs e)
        {
            // The SoundEnabled preference reads as false when it has never been stored, so no
            // sound plays until it is set to true.
            if (Preferences.Get("SoundEnabled", false))
            {
                 _audioService?.ButtonPressed();
            }
        }
        #region Public Methods
        public void Subscribe()
        {
            if (!_isSubscribedToEvents)
            {
                _isSubscribedToEvents = true;
                PropertyChanged += DisablingButtonOnPropertyChanged;
                Clicked += DisablingButton_Clicked;
            }
        }
        /// <summary>
        /// Removing a handler that is not attached has no effect on a C# event, so this is harmless
        /// to call twice; clearing the flag lets Subscribe attach the handlers again.
        /// </summary>
        public void Dispose()
        {
            PropertyChanged -= DisablingButtonOnPropertyChanged;
            Clicked -= DisablingButton_Clicked;
            _isSubscribedToEvents = false;
        }
        #endregion
    }
}
