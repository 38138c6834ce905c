/*
 * Contract for analytics logging: a general event call that takes an event id with no parameters,
 * one name/value pair or a dictionary of string parameters, along with typed helpers for level
 * start and end, prompt use, shop actions and purchases, theme unlocks, the achievements page and
 * rewarded-video starts.
 */
using System.Collections.Generic;

namespace WordsGame.Analytics
{
    /// <summary>
    /// Logs firebase analytics events
    /// https://firebase.google.com/docs/analytics/events
    /// </summary>
    public interface IFirebaseAnalyticsService
    {
        /// <summary>
        /// The three overloads differ only in how parameters are supplied: none, a single
        /// name/value pair, or a dictionary of names to string values.
        /// </summary>
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string value);
        void LogEvent(string eventId, IDictionary<string, string> parameters);

        void SetUserId(string userId);

        void LogLevelStart(int level, bool isRus);
        void LogLevelEnd(int level, bool isRus);

        void LogPromptUsed(int level, int promptsRemain);

        void LogShopPageOpened(int promptsRemain);
        void LogShopBuyButtonPressed(int promptsToBuy, int promptsRemain);
        void LogItemPurchased(int promptsToBuy, int promptsRemain);

        void LogThemeUnlocked(int themeId);

        void LogAchievementsPageOpened();

        void LogRewardedVideoStarted(bool isFromShop);
    }
}
