/*
 * Yes/no alert that shows the app's name and asks whether the user likes the game; its
 * PopupClosedTask hides the base one and keeps only Item1 of the base task's result.
 */
using System.Threading.Tasks;
using WordsGame.Resource;

namespace WordsGame.Popups
{
    public class DisplayAppReviewQuestionView : DisplayAlertView
    {
        public DisplayAppReviewQuestionView()
            : base(AppResources.AppNameFull, AppResources.DoYouLikeTheGame, EnumInputType.YesNo)
        {
        }

        public new Task<EnumOutputType> PopupClosedTask => GetAnswer();

        private async Task<EnumOutputType> GetAnswer()
        {
            return (await base.PopupClosedTask).Item1;
        }
    }
}
