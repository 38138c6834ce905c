/*
 * Platform contract for controlling background music and for button-press and level-completed
 * sounds.
 */
namespace WordsGame.Audio
{
    public interface IAudio
    {
        void BackgroungMusicPlay();
        void BackgroundMusicStop();
        void BackgroundMusicPause();
        void BackgroundMusicResume();
        void ButtonPressed();
        void LevelCompleted();
    }
}
