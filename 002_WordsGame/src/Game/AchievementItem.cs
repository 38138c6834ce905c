/*
 * One achievement row for display: its text, image and unlocked state.
 */
using Xamarin.Forms;

namespace WordsGame.Game
{
    public class AchievementItem
    {
        public string Description { get; set; }
        public ImageSource ImageSource { get; set; }
        public bool IsUnlocked { get; set; }
    }
}
