/*
 * Builds a Russian achievement caption from an event type and a count, picking the noun form that
 * agrees with the number. An event type without its own case gives only the number as text.
 */
using WordsGame.Game;

namespace WordsGame.Extensions
{
    public static class KostylRusAchievementsNameHelper
    {
        public static string GetRusAchievementsName(Constants.EventType eventType, int amount)
        {
            switch (eventType)
            {
                case Constants.EventType.AppLaunched:
                    // The first and third forms are the same word here, so only a count whose form
                    // is few changes it.
                    return $"Игра запущена {amount} {Plural(amount, "раз", "раза", "раз")}!";
                case Constants.EventType.LevelCompleted:
                    return $"{amount} {Plural(amount, "уровень пройден", "уровня пройдено", "уровней пройдено")}!";
                case Constants.EventType.ThemeCompleted:
                    return $"{amount} {Plural(amount, "тема пройдена", "темы пройдено", "тем пройдено")}!";
                case Constants.EventType.PromptUsed:
                    return $"{amount} {Plural(amount, "подсказка использована", "подсказки использовано", "подсказок использовано")}!";
                case Constants.EventType.WordFound:
                    return $"{amount} {Plural(amount, "слово найдено", "слова найдено", "слов найдено")}!";
                case Constants.EventType.GeneratedLevelCompleted:
                    return $"{amount} {Plural(amount, "сгенерированный уровень пройден", "сгенерированных уровня пройдено", "сгенерированных уровней пройдено")}!";
                case Constants.EventType.RewardedVideoWatched:
                    return $"Видео с наградой просмотрено {amount} {Plural(amount, "раз", "раза", "раз")}!";
                default:
                    return amount.ToString();
            }
        }

        // Russian plural forms: 1, 21 ... one; 2-4, 22-24 ... few; 0, 5-20, 25 ... many.
        private static string Plural(int amount, string one, string few, string many)
        {
            // A count ending in 1 takes the first form unless it ends in 11: 21 and 101 give one,
            // while 11 and 111 fall through to many.
            if (amount % 10 == 1 && amount % 100 != 11)
            {
                return one;
            }

            // The teen check keeps 12, 13 and 14 out of few: 12 % 100 is 12, so 12 gives many
            // while 22 gives few. A negative amount gives negative remainders, so it always ends
            // up with many.
            if (amount % 10 >= 2 && amount % 10 <= 4 && (amount % 100 < 12 || amount % 100 > 14))
            {
                return few;
            }

            return many;
        }
    }
}
