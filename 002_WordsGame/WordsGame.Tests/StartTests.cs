/*
 * Checks a first start: a daily bonus of 10 crystals over MainPage, only the button sound on OK,
 * 21 locked entries, 0 coins and 110 crystals, and no bonus popup on the next start.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace WordsGame.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsTheDailyBonusOverTheMainPageWithEveryTheme()
        {
            var game = new GameRun();

            Assert.StartsWith("Popup: DailyRewardView (over MainPage)", game.Screen);
            Assert.Contains("Your daily bonus is\n<crystall.png>\n10\n", game.Screen);

            // Output is captured from here, so only the OK tap's sound is compared.
            var printed = GameRun.Printed();
            game.Tap("OK");
            Assert.Equal("audio: button pressed\n", printed.ToString());
            Assert.StartsWith("Page: MainPage", game.Screen);
            Assert.Matches(@"\[\d+\] Animals\n", game.Screen);
            Assert.Equal(21, Regex.Matches(game.Screen, @"\(ic_lock_outline\.png\)").Count);
            Assert.Contains("[3] coin.png\n[4] 0\n[5] crystall.png\n[6] 110\n", game.Screen);

            var second = game.Restart();
            Assert.StartsWith("Page: MainPage", second.Screen);
        }
    }
}
