using Rg.Plugins.Popup.Services;
using WordsGame.Audio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Popups
{
    public enum EnumInputType
    {
        Ok,
        YesNo,
        OkCancel,
        OkCancelWithInput
    }

    public enum EnumOutputType
    {
        Ok,
        Yes,
        No,
        Cancel
    }

    public enum LevelCompletedOutputType
    {
        ToNextLevel,
        ToThemes,
    }
}
