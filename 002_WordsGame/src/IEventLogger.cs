/*
 * Contract for logging level, theme-unlock and prompt-use events.
 */
namespace WordsGame
{
    public interface IEventLogger
    {
        void LogLevelAchieved(int level);
        void LogThemeUnlocked(string theme);
        void LogPromptUsed(int level, int promptsRemains);
    }
}
