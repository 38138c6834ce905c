/*
 * Exercises the flyout pages, achievements, the about page, language choice and the settings
 * switches through GameRun. Tests check the screens, the database of each language, and the lines
 * printed for audio, the launcher and email. WinFirstLevel solves level 101 from the main page
 * with three fixed swipes. Open waits, opens the flyout through its menu icon, taps an item and
 * returns the new screen. Several tests restart the game on the same data folder to check what was
 * kept.
 */
using System.Linq;
using WordsGame.Extensions;
using WordsGame.Game;
using Xunit;

namespace WordsGame.Tests
{
    // The header and flyout menu, achievements, about, language and settings.
    public class MenuTests
    {
        // DOG, CAT, BEE (English) on level 101; the level-completed popup after the pause.
        private static void WinFirstLevel(GameRun game)
        {
            game.Tap("Play");
            // Swipes list x,y cells: 0,0 0,1 0,2 runs down column 0 of the DAC/OTB/GEE board and
            // spells DOG. The wait outlasts the pause before the completed popup.
            game.Do("swipe 0,0 0,1 0,2", "swipe 2,0 1,0 1,1", "swipe 2,1 2,2 1,2", "wait 4");
        }

        private static string Open(GameRun game, string item)
        {
            game.Do("wait 1");
            game.Tap("menu.png");
            return game.Tap(item);
        }

        [Fact]
        public void MenuOpensEachPageAndBackReturns()
        {
            var game = GameRun.Started();

            Assert.StartsWith("Flyout: FlyoutMenuPage", game.Tap("menu.png"));
            Assert.Contains("[1] Shop\n[2] Achievements\n[3] About\n[4] Language settings\n", game.Screen);
            // Back closes the flyout and returns to the main page without opening anything.
            Assert.StartsWith("Page: MainPage", game.Do("back"));

            Assert.StartsWith("Page: ShopView \"Shop\"", Open(game, "Shop"));
            Assert.StartsWith("Page: MainPage", game.Tap("back.png"));
            Assert.StartsWith("Page: AchievementsView \"Achievements\"", Open(game, "Achievements"));
            Assert.StartsWith("Page: MainPage", game.Do("back"));
            Assert.StartsWith("Page: AboutView \"About\"", Open(game, "About"));
            Assert.StartsWith("Page: MainPage", game.Tap("back.png"));
            Assert.StartsWith("Page: LanguageSettingsView \"Language settings\"", Open(game, "Language settings"));
            Assert.StartsWith("Page: MainPage", game.Do("back"));

            // The crystal icon in the header is a shortcut to the shop.
            Assert.StartsWith("Page: ShopView", game.Tap("crystall.png"));
        }

        [Fact]
        public void CompletingTheFirstLevelUnlocksItsAchievementAndThePageListsIt()
        {
            var game = GameRun.Started();
            WinFirstLevel(game);

            game.Tap("Next level");
            Assert.StartsWith("Popup: DisplayAlertView", game.Screen);
            Assert.Contains("Achievement unlocked: 1 level completed!", game.Screen);
            game.Tap("OK");
            var db = game.Database();
            Assert.Equal(new[] { 1, 1, 0, 0, 3, 0, 0 }, db.Table<DataBase.EventsCounter>().OrderBy(e => e.EventType).Select(e => e.Counter));
            // After one win, only achievement 201 is unlocked.
            Assert.Equal(new[] { 201 }, db.Table<DataBase.Achievement>().Where(a => a.IsUnlocked).Select(a => a.Id));

            game.Do("wait 1", "back");
            Open(game, "Achievements");
            Assert.Contains("1/27 Unlocked\n", game.Screen);
            // The unlocked achievement is listed with star.png, and the next one in its series (9
            // levels) follows without the icon.
            Assert.Contains("\nstar.png 1 level completed!\n9 levels completed!\n", game.Screen);
        }

        [Fact]
        public void AnAchievementUnlocksOnceAtItsAmount()
        {
            var game = GameRun.Started();
            // Starts 2 to 4 show no popup. The fifth start, with Russian texts, shows the
            // five-launches achievement, and the sixth does not show it again, leaving the counter
            // at 6 and only achievement 101 unlocked.
            for (int launch = 2; launch <= 4; launch++)
            {
                Assert.StartsWith("Page: MainPage", game.Restart().Screen);
            }

            var fifth = game.Restart("ru");
            Assert.StartsWith("Popup: DisplayAlertView", fifth.Screen);
            Assert.Contains("Достижение получено: Игра запущена 5 раз!", fifth.Screen);

            Assert.StartsWith("Page: MainPage", game.Restart().Screen);
            var db = game.Database();
            Assert.Equal(6, db.ExecuteScalar<int>("SELECT Counter FROM EventsCounter WHERE EventType = ?", (int)Constants.EventType.AppLaunched));
            Assert.Equal(new[] { 101 }, db.Table<DataBase.Achievement>().Where(a => a.IsUnlocked).Select(a => a.Id));
        }

        [Fact]
        public void RussianAchievementNamesTakeTheirPluralForms()
        {
            var game = GameRun.Started("ru");

            Open(game, "Достижения");
            // Russian names take plural forms by the number: 1, 21 and 101 take the singular form;
            // 3, 22 and 64 take the few form; 5, 11 and 12 take the many form.
            Assert.Contains("0/27 получено\nИгра запущена 5 раз!\n", game.Screen);
            foreach (var name in new[] { "64 уровня пройдено!", "11 подсказок использовано!", "101 подсказка использована!", "1 тема пройдена!", "Видео с наградой просмотрено 3 раза!" })
            {
                Assert.Contains("\n" + name + "\n", game.Screen);
            }
            Assert.Equal("1 уровень пройден!", KostylRusAchievementsNameHelper.GetRusAchievementsName(Constants.EventType.LevelCompleted, 1));
            Assert.Equal("21 слово найдено!", KostylRusAchievementsNameHelper.GetRusAchievementsName(Constants.EventType.WordFound, 21));
            Assert.Equal("12 слов найдено!", KostylRusAchievementsNameHelper.GetRusAchievementsName(Constants.EventType.WordFound, 12));
            Assert.Equal("Игра запущена 22 раза!", KostylRusAchievementsNameHelper.GetRusAchievementsName(Constants.EventType.AppLaunched, 22));
        }

        [Fact]
        public void AboutShowsTheVersionAndOpensLinksAndEmail()
        {
            var game = GameRun.Started();
            // The version shown is the app assembly version cut to three parts, for example 1.2.3
            // from 1.2.3.0.
            var version = typeof(App).Assembly.GetName().Version.ToString(3);

            Assert.Contains($"Words Game\nVersion\n{version}\n", Open(game, "About"));
            // Console output is captured only after About is open, so the lines below come from
            // the four taps.
            var printed = GameRun.Printed();
            game.Tap("Telegram");
            game.Tap("Facebook");
            game.Tap("Rate 5 stars");
            game.Tap("Send email");

            // Each link tap prints a launcher open line, and Send email prints the recipient and a
            // subject carrying the version.
            Assert.Contains("launcher: open https://telegram.me/examplestudio\n", printed.ToString());
            Assert.Contains("launcher: open https://www.facebook.com/profile.php?id=000000000000000\n", printed.ToString());
            Assert.Contains("launcher: open market://details?id=com.example.wordsgame\n", printed.ToString());
            Assert.Contains($"email: to support@studio.example; subject Words Game ver.{version};", printed.ToString());
        }

        [Fact]
        public void ChoosingRussianChangesTheTextsAndTheMainPage()
        {
            var game = GameRun.Started();

            Open(game, "Language settings");
            game.Tap("Русский");
            Assert.Contains("Язык\nУ каждого языка свои уровни и прогресс\n", game.Screen);
            game.Do("back");
            // After the switch, the main page shows Russian texts and Animals at 0%, the progress
            // stored for Russian.
            Assert.Contains("[7] Играть\n[8] Животные\n0%\n[9] Цвета (ic_lock_outline.png)\n", game.Screen);
            Assert.Contains("[1] Магазин\n[2] Достижения\n[3] Об игре\n[4] Язык\n", game.Tap("menu.png"));
        }

        [Fact]
        public void EachLanguageKeepsItsOwnDatabaseAndProgress()
        {
            var game = GameRun.Started();
            WinFirstLevel(game);
            game.Tap("Next level");
            game.Tap("OK");
            // One English win leaves 9 coins, 120 prompts and Animals at 14%, while the Russian
            // database starts at 0 coins, 100 prompts and 0%.
            Assert.Contains("[4] 9\n[5] crystall.png\n[6] 120\n[7] Play\n[8] Animals\n14%\n", game.Do("wait 1", "back"));

            Open(game, "Language settings");
            game.Tap("Русский");
            Assert.Contains("[4] 0\n[5] crystall.png\n[6] 100\n[7] Играть\n[8] Животные\n0%\n", game.Do("back"));
            game.Tap("Играть");
            // Russian level 101 is a different board whose first row is КОТ, and it stays
            // uncompleted there while the English row is completed.
            Assert.Equal("КОТ", game.Board[0]);
            Assert.Equal(0, game.Database("ru").ExecuteScalar<int>("SELECT IsCompleted FROM BoardInfo WHERE BoardId = 101"));
            Assert.Equal(1, game.Database().ExecuteScalar<int>("SELECT IsCompleted FROM BoardInfo WHERE BoardId = 101"));
            game.Do("back");

            Open(game, "Язык");
            game.Tap("English");
            // Switching back shows the English header and progress unchanged.
            Assert.Contains("[4] 9\n[5] crystall.png\n[6] 120\n[7] Play\n[8] Animals\n14%\n", game.Do("back"));
        }

        [Fact]
        public void SettingsSwitchesAreKeptAndDriveMusicAndSounds()
        {
            var game = GameRun.Started();
            var printed = GameRun.Printed();

            // Music starts off and sound on; each tap on switch 1 toggles the music and prints
            // play or stop.
            Assert.Contains("Music\n[1] Switch: off\nSound\n[2] Switch: on\n", game.Tap("settings.png"));
            game.Do("tap 1");
            Assert.Contains("audio: background music plays\n", printed.ToString());
            game.Do("tap 1");
            Assert.Contains("audio: background music stops\n", printed.ToString());
            // With music back on and sound still on, winning prints the button and level-completed
            // sounds.
            game.Do("tap 1", "tap 3");
            WinFirstLevel(game);
            Assert.Contains("audio: button pressed\n", printed.ToString());
            Assert.Contains("audio: level completed\n", printed.ToString());

            game.Tap("Next level");
            game.Tap("OK");
            game.Tap("settings.png");
            printed.GetStringBuilder().Clear();
            // With sound turned off through switch 2, a second win prints no audio lines at all.
            game.Do("tap 2", "tap 3", "swipe 2,1 2,0 1,0 1,1", "swipe 0,0 0,1 0,2 1,2 2,2", "wait 4");
            Assert.StartsWith("Popup: LevelCompletedPopupView", game.Screen);
            Assert.DoesNotContain("audio:", printed.ToString());

            // The restart keeps music on and sound off, so background music plays at start.
            var second = game.Restart();
            Assert.Contains("audio: background music plays\n", printed.ToString());
            Assert.Contains("Music\n[1] Switch: on\nSound\n[2] Switch: off\n", second.Tap("settings.png"));
        }
    }
}
