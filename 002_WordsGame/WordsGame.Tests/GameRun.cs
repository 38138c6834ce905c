using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SQLite;
using WordsGame.Extensions;
using WordsGame.Host;
using Xamarin.Forms.Platform;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordsGame.Tests
{
    // Starts the game as its host does, in a data folder of its own, and drives it through the text device.
    public sealed class GameRun
    {
        private readonly TextDevice _device;

        public GameRun(string language = "en", string dataFolder = null)
        {
            // A restart passes the existing folder, so the second start sees the first one's
            // databases.
            DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("wordsgame-").FullName;
            // Set before Program.Start so the game keeps its databases in DataFolder, where
            // Database() opens them. This variable, Console and the culture are process-wide,
            // which is why test parallelization is off.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            // Set before the start, so the first screen is already in this language.
            LocalizationResourceManager.Instance.SetCulture(CultureInfo.GetCultureInfo(language));
            _device = Program.Start();
            Screen = _device.Screen();
        }

        public string DataFolder { get; }

        public string Screen { get; private set; }

        // A new player past the daily bonus, on the main page; with changes made to its database, started again.
        public static GameRun Started(string language = "en", params string[] changes)
        {
            var game = new GameRun(language);
            // Closes the daily bonus popup; the Russian button is spelled in Cyrillic.
            game.Tap(language == "ru" ? "ОК" : "OK");
            if (changes.Length == 0)
            {
                return game;
            }
            // The database changes only take effect after the restart that follows.
            game.Change(changes);
            return game.Restart(language);
        }

        // What the host's stand-ins print (sound, particles, ads, launcher, email) from here on.
        public static StringWriter Printed()
        {
            var printed = new StringWriter();
            // Replaces the process-wide Console output, so anything printed afterwards in this run
            // lands in the returned writer.
            Console.SetOut(printed);
            return printed;
        }

        // A second start of the app on the same data folder.
        public GameRun Restart(string language = "en") => new GameRun(language, DataFolder);

        public string Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                Screen = _device.Execute(command);
            }
            return Screen;
        }

        // Taps the numbered element whose text starts with the given text.
        public string Tap(string text) => Do("tap " + Number(text));

        public int Number(string text)
        {
            // Multiline makes ^ match each line start; the text is escaped, so the dot in
            // "menu.png" is literal. The text only has to match the start of the element's text.
            var match = Regex.Match(Screen, @"^\[(\d+)\] " + Regex.Escape(text), RegexOptions.Multiline);
            Assert.True(match.Success, $"no [n] {text} on the screen:\n{Screen}");
            return int.Parse(match.Groups[1].Value);
        }

        // The board as rows of letters.
        public string[] Board => Screen.Split('\n').SkipWhile(l => !l.StartsWith("Board ")).Skip(1).TakeWhile(l => l.StartsWith("  "))
            .Select(l => string.Concat(l.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => c[0]))).ToArray();

        public void Change(params string[] statements)
        {
            using var db = Database();
            // One string may hold several statements joined by "; ". A semicolon with no space
            // after it is not split.
            foreach (var statement in statements.SelectMany(s => s.Split("; ")))
            {
                db.Execute(statement);
            }
        }

        /// <summary>
        /// Each language has its own database file; any language other than "ru" opens the English
        /// one.
        /// </summary>
        public SQLiteConnection Database(string language = "en") =>
            new SQLiteConnection(Path.Combine(DataFolder, language == "ru" ? "WordsGame_ru.db" : "WordsGame.db"));
    }
}
