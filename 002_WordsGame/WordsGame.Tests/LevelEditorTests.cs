/*
 * Drives the level editor through GameRun: each test types values into the numbered fields, taps
 * Reload or Save, and then reads both the screen and the SQLite tables behind it. OpenEditor gives
 * each test a fresh game on the editor page. Rows turns the tables into one text snapshot, and
 * Words turns each saved word into its text and its board cells, so stored levels can be checked
 * against the board that was shown.
 */
using System.Linq;
using System.Text.RegularExpressions;
using WordsGame.DataBase;
using Xunit;

namespace WordsGame.Tests
{
    // The level editor (DevLevelView). Its fields: [1] prize, [2] theme cost, [3] columns, [4] rows,
    // [5] Reload, [6] theme, [7] board id, [8] Save.
    public class LevelEditorTests
    {
        private static GameRun OpenEditor()
        {
            var game = GameRun.Started();
            game.Tap("Level editor");
            Assert.StartsWith("Page: DevLevelView", game.Screen);
            return game;
        }

        [Fact]
        public void EditorShowsItsFieldsAndAColouredBoardAndReloadMakesABoardOfTheTypedSize()
        {
            var game = OpenEditor();

            // The editor opens with prize 25, theme cost 0, a 5x5 board, theme Science and board
            // id 2203.
            Assert.Contains("Prize\n[1] Entry: 25\nThemeCost\n[2] Entry: 0\n[3] Entry: 5\n[4] Entry: 5\nBoard 5x5:", game.Screen);
            Assert.Contains("Theme\n[6] Entry: Science\nBoardId\n[7] Entry: 2203\n[8] Save", game.Screen);
            Assert.Equal(5, game.Board.Length);
            Assert.All(game.Board, row => Assert.Equal(5, row.Length));
            // Each letter is printed as letter:#RRGGBB. More than one distinct colour means the
            // cells are not all painted alike, and no cell may carry the Lavender colour.
            Assert.True(Regex.Matches(game.Screen, @"\w:#[0-9A-F]{6}").Select(m => m.Value.Substring(2)).Distinct().Count() > 1);
            Assert.DoesNotContain(":Lavender", game.Screen);

            // Typing a new size alone leaves the board at 5x5. Only Reload (field 5) rebuilds it,
            // so 4 columns and 6 rows then give six rows of four letters.
            game.Do("type 3 4", "type 4 6");
            Assert.Contains("Board 5x5:", game.Screen);
            game.Do("tap 5");
            Assert.Contains("Board 4x6:", game.Screen);
            Assert.Equal(6, game.Board.Length);
            Assert.All(game.Board, row => Assert.Equal(4, row.Length));
        }

        [Fact]
        public void SaveStoresTheShownBoardInANewThemeAndMovesToTheNextId()
        {
            var game = OpenEditor();
            // Reload runs before the board is read, so the words that Save stores can be traced on
            // the shown 4x4 board.
            game.Do("type 1 30", "type 2 15", "type 3 4", "type 4 4", "type 6 MyTheme", "tap 5");
            var board = game.Board;

            game.Do("tap 8");
            Assert.Contains("[7] Entry: 2204", game.Screen);
            Assert.Contains("Board 4x4:", game.Screen);

            var db = game.Database();
            var theme = db.Table<ThemeInfo>().Single(t => t.Name == "MyTheme");
            // The new theme is stored with id 23, cost 15 and stays locked. The board keeps prize
            // 30 with one prize prompt, and is opened but not completed.
            Assert.Equal((23, 15, false), (theme.ThemeId, theme.Cost, theme.IsThemeOpened));
            var info = db.Find<BoardInfo>(2203);
            Assert.Equal((23, 4, 4, 30, 1, true, false), (info.ThemeId, info.Columns, info.Rows, info.Prize, info.PrizePrompts, info.IsOpened, info.IsCompleted));
            var words = Words(db, 2203);
            // Cells are (x, y), so each word is read as board[y][x]; taken together, the words
            // must cover all 16 cells of the 4x4 board.
            foreach (var (word, cells) in words)
            {
                Assert.Equal(word, string.Concat(cells.Select(c => board[c.Y][c.X])));
            }
            Assert.Equal(16, words.SelectMany(w => w.Cells).Distinct().Count());
            Assert.All(words, w => Assert.Equal(23, db.Table<WordInfo>().Single(i => i.Word == w.Word).ThemeId));

            // The next board of the same theme: the theme is not made again, the board is closed, its words are new.
            game.Do("tap 8");
            // The second Save reuses MyTheme rather than adding another row, and the id field has
            // moved on to 2204.
            Assert.Single(db.Table<ThemeInfo>().Where(t => t.Name == "MyTheme").ToList());
            Assert.False(db.Find<BoardInfo>(2204).IsOpened);
            Assert.Empty(Words(db, 2204).Select(w => w.Word).Intersect(words.Select(w => w.Word)));
        }

        [Fact]
        public void SavingAtAnExistingIdThrowsAndChangesNoLevel()
        {
            var game = OpenEditor();
            var db = game.Database();
            var before = Rows(db);

            // Id 101 already holds a level, so Save shows the exception, keeps 101 in the field,
            // and the Rows snapshot must be unchanged.
            game.Do("type 7 101", "tap 8");
            Assert.Contains("! Exception: One or more records with boardId = 101 already exist in table BoardWord or BoardInfo", game.Screen);
            Assert.Contains("[7] Entry: 101", game.Screen);
            Assert.Equal(before, Rows(db));
        }

        [Fact]
        public void ALevelSavedIntoAThemeIsListedInItAfterTheNextStart()
        {
            var game = GameRun.Started();
            game.Tap("Animals");
            // These three swipes win level 101 from the main page, as in MenuTests, and the wait
            // outlasts the pause after the win.
            game.Do("swipe 0,0 0,1 0,2", "swipe 2,0 1,0 1,1", "swipe 2,1 2,2 1,2", "wait 4");
            var editor = game.Restart();
            editor.Tap("Level editor");
            editor.Do("type 6 Animals", "tap 8");
            Assert.Contains("[7] Entry: 2204", editor.Screen);

            var second = editor.Restart();
            second.Tap("Animals");
            Assert.StartsWith("Page: ThemeView", second.Screen);
            // After a restart Animals lists only Level 7 and Level 8, with the saved board at the
            // end of the list.
            Assert.Matches(@"\[\d+\] Level 7 \(animals\.png\)\n\[\d+\] Level 8 \(animals\.png\)\n", second.Screen);
            Assert.DoesNotContain("Level 9", second.Screen);

            // Animals has levels already: the saved one is closed and does not open.
            second.Do("wait 1");
            second.Tap("Level 8");
            Assert.StartsWith("Page: ThemeView", second.Screen);
        }

        /// <summary>
        /// Joins the rows of the four tables that Save writes into one string, so a failed Save can
        /// be shown to have left them all as they were.
        /// </summary>
        private static string Rows(SQLite.SQLiteConnection db) => string.Join("\n",
            db.Table<BoardWord>().ToList().Select(w => $"{w.BoardId} {w.WordId} {w.CoordSeq}")
                .Concat(db.Table<BoardInfo>().ToList().Select(b => $"{b.BoardId} {b.ThemeId} {b.Columns}x{b.Rows}"))
                .Concat(db.Table<ThemeInfo>().ToList().Select(t => t.Name))
                .Concat(db.Table<WordInfo>().ToList().Select(i => i.Word)));

        /// <summary>
        /// CoordSeq holds x,y pairs separated by semicolons; for example "0,0;0,1;0,2" gives the
        /// cells (0,0), (0,1) and (0,2) in letter order.
        /// </summary>
        private static (string Word, (int X, int Y)[] Cells)[] Words(SQLite.SQLiteConnection db, int boardId) =>
            db.Table<BoardWord>().Where(w => w.BoardId == boardId).ToList()
                .Select(w => (db.Find<WordInfo>(w.WordId).Word, w.CoordSeq.Split(';').Select(c => c.Split(','))
                    .Select(c => (int.Parse(c[0]), int.Parse(c[1]))).ToArray()))
                .ToArray();
    }
}
