/*
 * Backs a settings popup with two on/off switches stored in device preferences; the music switch
 * also starts or stops background music through an audio service looked up once at construction.
 * The OK command, limited to one accepted tap per second, sets ReturnValue and closes the top
 * popup with animation. The setters raise PropertyChanged so bound controls refresh.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using WordsGame.Audio;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WordsGame.Popups
{
    public class SettingsPopupViewModel: INotifyPropertyChanged
    {
        private DateTime _lastTimeButtonClicked;
        private readonly IAudio _audioService;
        public ICommand OkCommand { get; protected set; }

        public SettingsPopupViewModel()
        {
            _audioService = DependencyService.Get<IAudio>();
            OkCommand = new Command(async () =>
            {
                // The first tap always passes because _lastTimeButtonClicked starts at
                // DateTime.MinValue. The timestamp is stored before awaiting, so a repeat tap
                // during the closing animation is ignored.
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    await ClosePopUp();
                }
            });
        }
        private async Task ClosePopUp()
        {
            ReturnValue = true;
            await PopupNavigation.Instance.PopAsync(true);
        }
        public bool MusicEnabled
        {
            // Reads false until a value has been saved.
            get => Preferences.Get(nameof(MusicEnabled), false);
            set
            {
                Preferences.Set(nameof(MusicEnabled), value);
                NotifyPropertyChanged();
                // Reads the saved value back through the getter, so play or stop follows what was
                // just stored.
                if (MusicEnabled)
                {
                    _audioService.BackgroungMusicPlay();
                }
                else
                {
                    _audioService.BackgroundMusicStop();
                }
            }
        }
        public bool SoundEnabled
        {
            get => Preferences.Get(nameof(SoundEnabled), false);
            set
            {
                Preferences.Set(nameof(SoundEnabled), value);
                NotifyPropertyChanged();
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool ReturnValue { get; set; }
    }
}
