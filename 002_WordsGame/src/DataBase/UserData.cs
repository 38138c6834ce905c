/*
 * Plain record of user activity counters and times, with the times kept as whole seconds in int
 * properties.
 */
namespace WordsGame.DataBase
{
    public class UserData
    {
        public int InterstitialUserActivity { get; set; }
        public int RewardedVideoWatchCounter { get; set; }
        public int RewardedVideoWatchCounterLastResetTimeInSec { get; set; }
        public int LastAppOpenTimeInSec { get; set; }
        public int DaysAppOpenedConsequently { get; set; }
    }
}
