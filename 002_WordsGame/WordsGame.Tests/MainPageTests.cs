/*
 * Tests the main page, themes, Play, the level generator, the daily bonus and the progress and
 * word-placement classes. Most tests start a game with GameRun.Started, sometimes after SQL
 * changes to its database, and then read the screen. Solve wins a board by swiping every word
 * stored for it, Tap clears the achievement popups that follow a tap, and Locks counts locked
 * themes by their lock icon. Two tests build GameProgress, WordsChoosing and GridFillAlgorithm
 * directly, after a GameRun has set up the data folder and culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TinyIoC;
using WordsGame.Algo;
using WordsGame.Game;
using Xunit;

namespace WordsGame.Tests
{
    // The main page, themes, Play, the level generator and the daily bonus.
    public class MainPageTests
    {
        /// <summary>
        /// Opens theme 2 (Colors) and all its boards. GameRun.Change splits the string at "; " into
        /// two statements.
        /// </summary>
        private const string OpenColors = "update BoardInfo set IsOpened = 1 where ThemeId = 2; update ThemeInfo set IsThemeOpened = 1 where ThemeId = 2";

        // Swipes every word of the board and waits past the 2.5 s pause after the win (with room for a busy machine).
        private static void Solve(GameRun game, int boardId)
        {
            using (var db = game.Database())
            {
                // Replacing the semicolons with spaces turns a stored CoordSeq into the swipe
                // argument form, for example "0,0;0,1;0,2" into "swipe 0,0 0,1 0,2".
                foreach (var coords in db.QueryScalars<string>("select CoordSeq from BoardWord where BoardId = ?", boardId))
                {
                    game.Do("swipe " + coords.Replace(';', ' '));
                }
            }
            game.Do("wait 4");
        }

        // Taps, then closes the achievement popups that come with it.
        private static void Tap(GameRun game, string text)
        {
            game.Tap(text);
            // Keeps closing popups until no achievement popup is left, so the caller always ends
            // on the page behind them.
            while (game.Screen.Contains("Achievement unlocked"))
            {
                game.Tap("OK");
            }
        }

        private static int Locks(GameRun game) => Regex.Matches(game.Screen, @"\(ic_lock_outline\.png\)").Count;

        [Fact]
        public void MainPageShowsEveryThemeWithItsMarkAndPercentAndTheHeaderFollowsPlay()
        {
            var game = GameRun.Started();
            // A new player sees 21 lock icons; Animals is shown without one, while Colors and
            // Space are locked.
            Assert.Equal(21, Locks(game));
            Assert.Contains("] Animals\n0%\n[9] Colors (ic_lock_outline.png)\n0%\n", game.Screen);
            Assert.Contains("] Space (ic_lock_outline.png)\n0%\n", game.Screen);

            game.Tap("Play");
            Solve(game, 101);
            Tap(game, "Next level");
            game.Do("wait 1", "back");
            Assert.StartsWith("Page: MainPage", game.Screen);
            // Header field [4] shows the coins and [6] the prompts beside the crystal icon. After
            // winning level 101 they read 9 and 120, and Animals shows 14%, one of its seven
            // boards (1/7 rounded down).
            Assert.Contains("[4] 9\n[5] crystall.png\n[6] 120\n", game.Screen);
            Assert.Contains("] Animals\n14%\n", game.Screen);
        }

        [Fact]
        public void AnOpenThemeListsItsLevelsNumberedOnWithTicksAndStartsOne()
        {
            // Completing board 201 makes Colors 50%, since it is one of the theme's two boards,
            // 201 and 202.
            var game = GameRun.Started("en", OpenColors, "update BoardInfo set IsCompleted = 1 where BoardId in (101, 201)");
            Assert.Contains("] Colors\n50%\n", game.Screen);

            game.Tap("Colors");
            Assert.StartsWith("Page: ThemeView", game.Screen);
            // Level numbers carry on from the seven Animals boards, so Colors lists Level 8 and
            // Level 9, and the completed one carries tick.png.
            Assert.Matches(@"\nColors\n\[7\] Level 8 \(colors\.png\)\n<tick\.png>\n\[8\] Level 9 \(colors\.png\)\n*$", game.Screen);
            game.Tap("Level 9");
            Assert.Contains("Colors\nBoard 5x5:", game.Screen);
        }

        [Fact]
        public void UnlockingAThemeWithEnoughCoinsPaysOpensItsLevelsAndKeepsItOpen()
        {
            var game = GameRun.Started("en", "update GamePoints set Points = 35");
            game.Tap("Colors");
            Assert.Contains("Theme is locked. Do you want to unlock it for 30 coins?", game.Screen);
            game.Tap("Yes");
            Assert.StartsWith("Page: ThemeView", game.Screen);
            // 35 coins minus the 30-coin unlock price leaves 5 in the header.
            Assert.Contains("[4] 5\n", game.Screen);
            game.Tap("Level 8");
            Assert.Contains("Colors\nBoard 4x4:", game.Screen);

            // The restart reads the unlock back from the database: 5 coins, Colors at 0%, and one
            // lock fewer (20).
            var again = game.Restart();
            Assert.Contains("[4] 5\n", again.Screen);
            Assert.Contains("] Colors\n0%\n", again.Screen);
            Assert.Equal(20, Locks(again));
        }

        [Fact]
        public void UnlockingWithoutEnoughCoinsOrAnsweringNoLeavesTheThemeLocked()
        {
            var game = GameRun.Started("en", "update GamePoints set Points = 35");
            // With 35 coins, Yes on Fruits and berries ends in Not enough coins, and No on Colors
            // returns to the main page. Neither pays, so coins stay at 35 and only one theme is
            // open in the database.
            game.Tap("Fruits and berries");
            game.Tap("Yes");
            Assert.Contains("Not enough coins", game.Screen);
            game.Tap("OK");
            game.Do("wait 1");
            game.Tap("Colors");
            game.Tap("No");
            Assert.StartsWith("Page: MainPage", game.Screen);
            Assert.Contains("[4] 35\n", game.Screen);
            Assert.Equal(21, Locks(game));
            Assert.Equal(1, game.Database().ExecuteScalar<int>("select count(*) from ThemeInfo where IsThemeOpened"));
        }

        [Fact]
        public void PlayStartsTheFirstLevelThenOpenLevelsLeftAcrossThemesUntilNoneIsLeft()
        {
            var first = GameRun.Started();
            first.Tap("Play");
            // With nothing completed, Play starts level 101, whose rows read DAC, OTB and GEE.
            Assert.Equal(new[] { "DAC", "OTB", "GEE" }, first.Board);

            // Every Animals board except 106 and every Colors board except 202 is marked
            // completed, which leaves one open level in each theme. Play may start either one, so
            // the test reads the theme from the screen and solves the other level next.
            first.Change(OpenColors, "update BoardInfo set IsCompleted = 1 where BoardId in (101, 102, 103, 104, 105, 107, 201)");
            var game = first.Restart();
            game.Tap("Play");
            var animals = game.Screen.Contains("Animals\nBoard");
            Solve(game, animals ? 106 : 202);
            Tap(game, "Next level");
            Assert.Contains(animals ? "Colors\nBoard 5x5" : "Animals\nBoard 5x5", game.Screen);

            Solve(game, animals ? 202 : 106);
            Tap(game, "To themes");
            // With both themes done, each shows the check icon at 100%, and Play then finds no
            // open level.
            Assert.Contains("] Animals (ic_check_circle_outline.png)\n100%\n", game.Screen);
            Assert.Contains("] Colors (ic_check_circle_outline.png)\n100%\n", game.Screen);
            game.Do("wait 1");
            game.Tap("Play");
            Assert.Contains("Unlock new themes to play", game.Screen);
        }

        [Fact]
        public void LevelGeneratorOpensWithTenThemesAndPlaysAGeneratedBoard()
        {
            var first = GameRun.Started();
            first.Tap("Level generator");
            // With one theme open the generator refuses. After themes 1 to 10 and their boards are
            // opened and Prompts is set to 200, it opens.
            Assert.Contains("You have to have at least 10 themes unlocked to open the level generator", first.Screen);

            first.Change("update ThemeInfo set IsThemeOpened = 1 where ThemeId <= 10", "update BoardInfo set IsOpened = 1 where ThemeId <= 10",
                "update BoardInfo set IsCompleted = 1 where ThemeId <= 2", "update GamePoints set Prompts = 200");
            var game = first.Restart();
            game.Tap("Level generator");
            Assert.StartsWith("Page: RandomLevelView", game.Screen);
            // After option 4 is picked, the generated board has 4 rows of 3 letters.
            game.Do($"pick {game.Number("Picker")} 4");
            game.Tap("Generate");
            Assert.Equal(4, game.Board.Length);
            Assert.All(game.Board, row => Assert.Equal(3, row.Length));

            // A hint colours one word ForestGreen and costs 10 prompts (200 to 190). A new board
            // drops the old hint, so the next hint again leaves exactly one green word.
            game.Tap("Use a hint");
            Assert.Single(Regex.Matches(game.Screen, ":ForestGreen"));
            Assert.Contains("[6] 190\n", game.Screen);
            game.Tap("Generate");
            game.Tap("Use a hint");
            Assert.Single(Regex.Matches(game.Screen, ":ForestGreen"));
            // The remaining hints finish the board; after the wait the popup pays 1 coin, and the
            // GeneratedLevelCompleted counter reads 1.
            for (var i = 1; i < 12; i++)
            {
                Tap(game, "Use a hint");
            }
            game.Do("wait 4");
            Assert.Contains("Level completed!\nYour reward\n<coin.png>\n1\n", game.Screen);
            Tap(game, "OK");
            Assert.Contains("[4] 1\n", game.Screen);
            Assert.Equal(1, game.Database().ExecuteScalar<int>("select Counter from EventsCounter where EventType = ?", (int)Constants.EventType.GeneratedLevelCompleted));

            game.Tap("Generate");
            // The next generated board has no coloured letters and keeps the chosen 4 rows.
            Assert.DoesNotContain(":#", game.Screen);
            Assert.Equal(4, game.Board.Length);
        }

        [Fact]
        public void GameProgressKeepsOpenedAndCompletedStatusesTogetherAndInTheDatabase()
        {
            new GameRun();
            // Resolves the GameProgress that the started game registered, so the in-memory maps
            // below belong to the running app.
            var progress = TinyIoCContainer.Current.Resolve<GameProgress>();
            Assert.True(progress.ThemeIdToBoardIdToOpenedNotCompleted[1][102]);
            Assert.False(progress.ThemeIdToBoardIdToOpenedNotCompleted[2][201]);

            // Opening theme 2 and its boards marks each board opened and not completed. Completing
            // 201 clears its flag, but the theme counts as completed only once 202 is done too.
            progress.SetThemeOpenedStatus(2, true);
            progress.SetAllThemeBoardsOpenedStatus(2, true);
            Assert.True(progress.BoardIdToOpenedNotCompleted[201]);
            Assert.True(progress.ThemeIdToBoardIdToOpenedNotCompleted[2][202]);
            progress.SetBoardCompleted(2, 201, true);
            Assert.False(progress.ThemeIdToBoardIdToOpenedNotCompleted[2][201]);
            Assert.False(progress.ThemeIdToCompletedStatus[2]);
            progress.SetBoardCompleted(2, 202, true);
            Assert.True(progress.ThemeIdToCompletedStatus[2]);

            // A new GameProgress loads from the database, so the statuses set above must have been
            // stored, while theme 3 stays closed.
            var reloaded = new GameProgress();
            Assert.True(reloaded.ThemeIdToOpenedStatus[2]);
            Assert.True(reloaded.ThemeIdToCompletedStatus[2]);
            Assert.False(reloaded.BoardIdToOpenedNotCompleted[202]);
            Assert.False(reloaded.ThemeIdToOpenedStatus[3]);
            Assert.False(reloaded.ThemeIdToBoardIdToOpenedNotCompleted[3][301]);
        }

        [Fact]
        public void DailyBonusGrowsWithConsecutiveDaysUpToSeventyAndStartsAgainAfterAGap()
        {
            var game = GameRun.Started();
            // Each tuple holds the earlier consecutive days, the days since the last open, the
            // expected bonus and the days stored afterwards. A one-day gap continues the run (0 to
            // 1 gives 20, 8 to 9 gives the cap of 70), and a two-day gap resets it to 0 with a
            // bonus of 10.
            foreach (var (days, daysAgo, bonus, daysAfter) in new[] { (0, 1, 20, 1), (8, 1, 70, 9), (4, 2, 10, 0) })
            {
                // Moves the last open time back by whole days of 86400 seconds instead of changing
                // the clock.
                game.Change($"update UserData set LastAppOpenTimeInSec = LastAppOpenTimeInSec - {daysAgo * 86400}, DaysAppOpenedConsequently = {days}");
                game = game.Restart();
                Assert.Contains($"Your daily bonus is\n<crystall.png>\n{bonus}\n", game.Screen);
                Assert.Equal(daysAfter, game.Database().ExecuteScalar<int>("select DaysAppOpenedConsequently from UserData"));
                game.Tap("OK");
            }
            Assert.Contains("[6] 210\n", game.Screen);
        }

        [Fact]
        public void WordsChoosingAndGridFillFillTheGridExactlyWithConnectedWords()
        {
            new GameRun();
            var pool = new List<string> { "DOG", "CAT", "BEE", "LION", "HORSE", "GOAT", "SHEEP", "ZEBRA", "TIGER", "MONKEY", "CAMEL", "RABBIT", "MOUSE" };
            foreach (var (columns, rows) in new[] { (3, 3), (5, 4), (7, 7) })
            {
                // ChooseWords must return distinct words whose lengths add up to exactly the cell
                // count, for example 9 letters for 3x3, such as DOG, CAT and BEE.
                var words = new WordsChoosing().ChooseWords(columns * rows, pool);
                Assert.Equal(columns * rows, words.Sum(w => w.Length));
                Assert.Equal(words.Count, words.Distinct().Count());

                // Each word maps to its cells in letter order. Every cell of the grid is used
                // exactly once, and consecutive letters sit one step apart horizontally or
                // vertically (Manhattan distance 1).
                var cells = new GridFillAlgorithm(words, columns, rows).GetFilledCells();
                Assert.Equal(words.OrderBy(w => w), cells.Keys.OrderBy(w => w));
                var points = cells.Values.SelectMany(c => c.Keys).ToList();
                Assert.Equal(columns * rows, points.Distinct().Count(p => p.X >= 0 && p.X < columns && p.Y >= 0 && p.Y < rows));
                foreach (var word in cells)
                {
                    Assert.Equal(word.Key, string.Concat(word.Value.Values.Select(c => c.Letter)));
                    Assert.All(word.Value.Keys.Zip(word.Value.Keys.Skip(1)), p => Assert.Equal(1, Math.Abs(p.First.X - p.Second.X) + Math.Abs(p.First.Y - p.Second.Y)));
                }
            }
            // Two three-letter words cannot fill 9 cells; Assert.Throws requires exactly
            // System.Exception, not a subtype.
            Assert.Throws<Exception>(() => new WordsChoosing().ChooseWords(9, new List<string> { "DOG", "CAT" }));
        }
    }
}
