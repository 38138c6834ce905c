/*
 * Play tests drive the game through GameRun's text commands (tap, swipe, wait, back) and check its
 * printed screen, board rows, console output and database rows. Most tests go through Open, which
 * starts a new player with board 101 marked completed plus any given SQL changes, then taps a
 * theme and a level. Swipe sends each word of one of the Level constants as its own swipe, and
 * Counters reads EventsCounter rows in the order of the types asked for. On the screen, [4] after
 * coin.png is the coin count and [6] after crystall.png the crystal count.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static WordsGame.Game.Constants;

namespace WordsGame.Tests
{
    public class PlayTests
    {
        // The cells of each word of a seed board, swiped in order.
        private const string Level102 = "2,1 2,0 1,0 1,1|0,0 0,1 0,2 1,2 2,2";
        /// <summary>
        /// Each constant covers every cell once: 4 + 5 = 9 cells for board 102's 3-by-3 grid, and
        /// 25 for these 5-by-5 boards.
        /// </summary>
        private const string Level107 = "4,2 3,2 2,2 2,1 3,1 3,0 4,0 4,1|4,4 3,4 2,4 1,4 1,3 2,3 3,3 4,3|1,2 0,2 0,3 0,4|0,0 0,1 1,1 1,0 2,0";
        private const string Level402 = "2,0 2,1 3,1 3,0 4,0 4,1 4,2 3,2|1,1 1,0 0,0 0,1 0,2 1,2|2,2 2,3 1,3 0,3 0,4|4,4 4,3 3,3 3,4 2,4 1,4";
        private const string Level502 = "0,3 1,3 2,3 3,3 3,4 2,4 1,4 0,4|4,0 4,1 3,1 2,1 1,1 0,1 0,2|1,2 2,2 3,2 4,2 4,3 4,4|0,0 1,0 2,0 3,0";
        /// <summary>
        /// Rows of board 102 once LION is found: found letters turn #EB8282 and the rest stay
        /// Lavender. Cells are column,row, so the swipe 2,1 2,0 1,0 1,1 reads L, I, O, N, and 0,0
        /// 0,1 0,2 1,2 2,2 reads HORSE.
        /// </summary>
        private const string LionFound = "  H:Lavender O:#EB8282 I:#EB8282\n  O:Lavender N:#EB8282 L:#EB8282\n  R:Lavender S:Lavender E:Lavender\n";

        [Fact]
        public void AFoundWordIsColouredAndStaysFoundWhenTheLevelIsOpenedAgain()
        {
            var game = Open("Level 2");
            game.Do("swipe 2,1 2,0 1,0 1,1");
            Assert.Contains(LionFound, game.Screen);

            // Restart gives a new run on the same data, so matching colours after reopening the
            // level show the found word is kept across starts.
            var again = game.Restart();
            again.Tap("Animals");
            again.Tap("Level 2");
            Assert.Contains(LionFound, again.Screen);
        }

        [Fact]
        public void AllWordsFoundRewardAndOpenTheThemesNextLevel()
        {
            var output = GameRun.Printed();
            var game = Open("Level 2");
            Swipe(game, Level102);
            Assert.Contains("audio: level completed", output.ToString());
            // The host ParticlesEmitter's OneShot call on the Leonids binding shows up in the
            // output under this Java method name.
            Assert.Contains("com/solromex/leonids/ParticleSystem.oneShot", output.ToString());

            game.Do("wait 4");
            Assert.StartsWith("Popup: LevelCompletedPopupView", game.Screen);
            Assert.Contains("Level completed!\nYour reward\n<coin.png>\n9\n<crystall.png>\n10\n", game.Screen);
            game.Tap("Next level");
            game.Tap("OK");
            game.Do("wait 1");
            Assert.Equal(new[] { "PES", "GEH", "OAT" }, game.Board);
            // Coins go from 0 to 9 and crystals from 110 to 120, the reward of 9 and 10 added to a
            // started player's totals.
            Assert.Contains("[4] 9\n[5] crystall.png\n[6] 120\n", game.Screen);
            // One level and two words, LION and HORSE; board 101 was only marked completed by SQL,
            // so it adds nothing.
            Assert.Equal(new[] { 1, 2 }, Counters(game, EventType.LevelCompleted, EventType.WordFound));
            Assert.DoesNotContain("ads:", output.ToString()); // 102 is one of the first levels, shown no ads

            game.Tap("back.png");
            Assert.StartsWith("Page: ThemeView", game.Screen);
            // Back on the theme page, the finished level carries a tick.
            Assert.Contains("Level 2 (animals.png)\n<tick.png>\n", game.Screen);
        }

        [Theory]
        [InlineData("en", "0,0 0,1 0,2", "2,0 1,0 1,1", "2,1 2,2 1,2", "DCB")]
        [InlineData("ru", "0,0 1,0 2,0", "1,1 0,1 0,2", "2,1 2,2 1,2", "КБЛ")]
        public void TheFirstLevelTakesItsThreeWordsOnlyInOrderWithTheFingerOnTheNext(string language, string first, string second, string third, string fingers)
        {
            // A fresh player in the given language, starting on the first level that Open skips.
            var game = new GameRun(language);
            // Items are tapped by number, which stays the same in both languages while the labels
            // differ.
            game.Do("tap 1", "tap 8");
            // The cursor image marks the letter where the next word to find starts; fingers holds
            // that letter for each of the three words.
            Assert.Contains(fingers[0] + ":Lavender+cursor.png", game.Screen);
            game.Do("swipe " + second, "swipe " + third);
            // The second and third words swiped before the first find nothing: all 9 cells stay
            // Lavender.
            Assert.Equal(9, Regex.Matches(game.Screen, "Lavender").Count);

            game.Do("swipe " + first, "swipe " + third);
            // Only the first word is taken, leaving 9 − 3 = 6 Lavender cells; the third is still
            // refused and the cursor moves on to the second word.
            Assert.Equal(6, Regex.Matches(game.Screen, "Lavender").Count);
            Assert.Contains(fingers[1] + ":Lavender+cursor.png", game.Screen);

            game.Do("swipe " + second);
            Assert.Contains(fingers[2] + ":Lavender+cursor.png", game.Screen);
            game.Do("swipe " + third, "wait 4");
            Assert.StartsWith("Popup: LevelCompletedPopupView", game.Screen);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AfterLevel107TheReviewQuestionLeadsToRatingOrFeedbackThenToThemes(bool likes)
        {
            var output = GameRun.Printed();
            // Boards below 107 are marked completed first; with them done, finishing 107 is
            // followed by the review question and a ThemeCompleted count of 1.
            var game = Open("Level 7", "Animals", "update BoardInfo set IsCompleted = 1 where BoardId < 107");
            Swipe(game, Level107);
            game.Do("wait 4");
            Assert.Contains("Do you like the game?", game.Screen);

            game.Tap(likes ? "Yes" : "No");
            game.Tap(likes ? "Rate 5 stars" : "Feedback");
            // The output shows the market link for rating or the feedback email.
            Assert.Contains(likes ? "launcher: open market://" : "email: to feedback@", output.ToString());
            game.Do("wait 1");
            game.Tap(likes ? "Close" : "No, thanks");
            Assert.StartsWith("Popup: LevelCompletedPopupView", game.Screen);

            game.Tap("To themes");
            // To themes returns to MainPage, named on the first screen line.
            Assert.Contains("MainPage", game.Screen.Split('\n')[0]);
            Assert.Equal(new[] { 1 }, Counters(game, EventType.ThemeCompleted));
        }

        [Fact]
        public void AHintLightsALetterThatIsKeptAndHintsOrASwipeOfTheRestFindTheWord()
        {
            var game = Open("Level 2");
            game.Tap("Use a hint");
            game.Do("wait 1");
            game.Tap("Use a hint");
            // Each hint costs 10 crystals: two bring 110 down to 90.
            Assert.Contains("[6] 90\n", game.Screen);

            game = game.Restart();
            game.Tap("Animals");
            game.Tap("Level 2");
            // Both hint letters are kept across a restart.
            Assert.Equal(2, Regex.Matches(game.Screen, "ForestGreen").Count);
            var lion = game.Screen.Contains("L:ForestGreen");
            game.Do(lion ? "swipe 1,0 1,1" : "swipe 0,2 1,2 2,2");
            Assert.Equal(lion ? 5 : 4, Regex.Matches(game.Screen, "Lavender").Count);

            // One hint per letter still unlit, 5 for HORSE or 4 for LION, finds the last word and
            // leaves no Lavender or ForestGreen cell.
            for (var i = lion ? 5 : 4; i > 0; i--)
            {
                game.Do("wait 1");
                game.Tap("Use a hint");
            }
            Assert.DoesNotContain("Lavender", game.Screen);
            Assert.DoesNotContain("ForestGreen", game.Screen);
        }

        [Fact]
        public void WithoutCrystalsForAHintTheGameOffersTheShop()
        {
            // Prompts holds the crystal count shown at [6]; 5 is below the 10 a hint costs.
            var game = Open("Level 2", "Animals", "update GamePoints set Prompts = 5");
            game.Tap("Use a hint");
            Assert.Contains("You are out of hints. Go to the shop?", game.Screen);
            game.Tap("Yes");
            Assert.StartsWith("Page: ShopView", game.Screen);
            Assert.Contains("[6] 5\n", game.Screen);
        }

        [Fact]
        public void OnlyNeighbourCellsInTheWordsOrderFindItAndAnUnknownWordTwiceIsNotOnTheLevel()
        {
            var game = Open("Level 6");
            // The swipe starts at W, jumps to L and turns back on it; afterwards E and Y of that
            // row stay Lavender while L, O and W show as found.
            game.Do("swipe 4,0 2,0 3,0 2,0 2,1");
            Assert.Contains("  E:Lavender Y:Lavender L:#EB8282 O:#EB8282 W:#EB8282\n", game.Screen);

            game.Do("swipe 0,4 0,3 0,2 0,1 1,1 1,0");
            Assert.Contains("Try a different sequence", game.Screen);
            // After the wait, tap 1 leaves the level showing again with F found.
            game.Do("wait 1", "tap 1");
            Assert.Contains("  K:Lavender E:Lavender F:#EB8282", game.Screen);

            // EY is not a word of this level: the first swipe shows no message, only the second
            // says it is not present.
            game.Do("swipe 0,0 1,0");
            Assert.StartsWith("Page: LevelView", game.Screen);
            game.Do("swipe 0,0 1,0");
            Assert.Contains("\"EY\" is not present at this level", game.Screen);
        }

        [Fact]
        public void AnInterstitialFollowsALevelPastTheFirstOnesAtMostOnceAMinute()
        {
            var output = GameRun.Printed();
            // Opens themes 4 and 5 and their boards, so the Nature and Family levels can be
            // played.
            var game = Open("Level 13", "Nature", "update BoardInfo set IsOpened = 1 where ThemeId in (4, 5)",
                "update ThemeInfo set IsThemeOpened = 1 where ThemeId in (4, 5)");
            Swipe(game, Level402);
            game.Do("wait 4");
            game.Tap("Next level");
            // Level 13 is past the first levels, so Next level shows an interstitial.
            Assert.Contains("ads: interstitial shown", output.ToString());

            game.Tap("OK");
            game.Do("wait 1", "back", "back");
            game.Tap("Family");
            game.Tap("Level 15");
            Swipe(game, Level502);
            game.Do("wait 4");
            game.Tap("Next level");
            // The second completion, within the same minute, shows none: the output holds a single
            // interstitial.
            Assert.Single(Regex.Matches(output.ToString(), "interstitial shown"));
        }

        [Fact]
        public void ReplayingACompletedLevelGivesNoSecondReward()
        {
            // Board 102 is already completed, so finishing it again goes straight to the next
            // board without a popup.
            var game = Open("Level 2", "Animals", "update BoardInfo set IsCompleted = 1 where BoardId = 102");
            Swipe(game, Level102);
            game.Do("wait 4");
            Assert.StartsWith("Page: LevelView", game.Screen);
            Assert.Equal(new[] { "PES", "GEH", "OAT" }, game.Board);
            // Coins stay 0 and crystals 110, and neither counter moves.
            Assert.Contains("[4] 0\n[5] crystall.png\n[6] 110\n", game.Screen);
            Assert.Equal(new[] { 0, 0 }, Counters(game, EventType.LevelCompleted, EventType.WordFound));
        }

        [Fact]
        public void TheTestWordsAddHintsAndCoinsAndToggleAds()
        {
            // Boards 106 and 107 spelled anew so that their cells, swiped row by row as a snake, spell the test words.
            var game = Open("Level 7", "Animals", "update WordInfo set Word = case WordId when 14 then 'ZZOGUZZZ' when 15 then 'ZZZZRWP' "
                + "when 16 then 'ZZAWFO' when 17 then 'OSAA' when 18 then 'SOOWALOW' when 19 then 'ZZZZRUAS' when 20 then 'RRLZ' when 21 then 'GAPOF' else Word end");
            // Twenty cells, four rows of five read alternately forward and back; each cell takes
            // four characters with its space.
            const string snake = "0,0 1,0 2,0 3,0 4,0 4,1 3,1 2,1 1,1 0,1 0,2 1,2 2,2 3,2 4,2 4,3 3,3 2,3 1,3 0,3";
            // snake[..^4] drops the last cell, " 0,3", giving 19 cells for one word and all 20 for
            // the next; together they add 50 coins and 150 crystals, 110 to 260.
            game.Do("swipe " + snake[..^4], "swipe " + snake);
            Assert.Contains("[4] 50\n[5] crystall.png\n[6] 260\n", game.Screen);

            game.Tap("back.png");
            game.Do("wait 1");
            game.Tap("Level 6");
            // snake[..55] keeps 14 cells: 14 × 4 characters less the trailing space.
            game.Do("swipe " + snake[..55]);
            Assert.Contains("Ads disabled.", game.Screen);
            using var db = game.Database();
            Assert.Equal(1, db.ExecuteScalar<int>("select IsAdsDisabled from Settings"));
        }

        // A new player whose first level is done (and the given changes made), started again, in the theme's level.
        private static GameRun Open(string level, string theme = "Animals", params string[] changes)
        {
            // The changes are SQL statements given to Started after the one marking board 101
            // completed; tests of the first level itself start without it.
            var game = GameRun.Started("en", changes.Prepend("update BoardInfo set IsCompleted = 1 where BoardId = 101").ToArray());
            game.Tap(theme);
            game.Tap(level);
            return game;
        }

        /// <summary>
        /// Each '|'-separated word becomes one swipe command, all sent in one Do call.
        /// </summary>
        private static void Swipe(GameRun game, string words) =>
            game.Do(words.Split('|').Select(w => "swipe " + w).ToArray());

        private static int[] Counters(GameRun game, params EventType[] eventTypes)
        {
            using var db = game.Database();
            // One counter per type, in the order given; ExecuteScalar binds the type's number to
            // the ? parameter.
            return eventTypes.Select(t => db.ExecuteScalar<int>("select Counter from EventsCounter where EventType = ?", (int)t)).ToArray();
        }
    }
}
