/*
 * Keeps a player's word-game data in two local SQLite files, one for Russian and one shared that
 * also holds English levels, and reads and writes boards, themes, words, hints, points, counters,
 * achievements and ad or user settings in them. Init must run before any other call: it copies
 * each file from an embedded resource on first launch, opens both connections, runs version
 * migrations in order, and then picks the active language connection. Level data (boards, words,
 * themes, exposed words, prompts, points) goes through the active connection, which
 * ChangeLanguageDb switches by the current culture. Events, achievements, settings and user
 * statistics always go to the shared connection, whatever the language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using SQLite;
using Xamarin.Forms;
using WordsGame.Extensions;
using static WordsGame.Game.Constants;


namespace WordsGame.DataBase
{
	public class DbLayer
	{
		// When the database structure is changed, it is necessary to change the constant CURRENT_DB_VERSION.
		private const int CURRENT_DB_VERSION = 13;

		// This variable depends on language (application locale).
		private SQLiteConnection _connection;

		// This variable always contains connection for English database.
		private SQLiteConnection _connectionShared;

		// This variable always contains connection for Russian database.
		private SQLiteConnection _connectionRU;

		/// <summary>
		/// Manifest resource names of the bundled databases; they are copied into app data on first
		/// launch and reread by CopyNewLevelsToExistingDb when new levels are merged.
		/// </summary>
		private readonly string SHARED_DB_PATH = "WordsGame.DataBase.WordsGame.db";
		private readonly string RU_DB_PATH = "WordsGame.DataBase.WordsGame_ru.db";

		/// <summary>
		/// Must be called once before any read or write, since every connection field stays null
		/// until here.
		/// </summary>
		public void Init()
		{
			// Both working copies live in the app's local data folder, so user progress in them
			// survives between launches.
			var localDBPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WordsGame.db");
			var localDBPathRU = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WordsGame_ru.db");

			// Both resource streams are opened up front, but each is read only when its local file
			// is missing.
			var assembly = typeof(App).GetTypeInfo().Assembly;
			using Stream dbFromResource = assembly.GetManifestResourceStream(SHARED_DB_PATH);
			using Stream dbFromResourceRU = assembly.GetManifestResourceStream(RU_DB_PATH);

			// The resource is copied only if no local file exists, so an existing file with the
			// user's progress is never overwritten; updates to it come through the migrations
			// below.
			if (!File.Exists(localDBPath))
			{
				using (var fileStream = File.Create(localDBPath))
				{
					dbFromResource.Seek(0, SeekOrigin.Begin);
					dbFromResource.CopyTo(fileStream);
				}
			}

			if (!File.Exists(localDBPathRU))
			{
				using (var fileStream = File.Create(localDBPathRU))
				{
					dbFromResourceRU.Seek(0, SeekOrigin.Begin);
					dbFromResourceRU.CopyTo(fileStream);
				}
			}

			// The English file becomes both the shared connection and the initial active one;
			// ChangeLanguageDb at the end may switch the active one to Russian.
			_connection = new SQLiteConnection(localDBPath, true);
			_connectionRU = new SQLiteConnection(localDBPathRU, true);
			_connectionShared = _connection;

			// Migration DBs.
			int dbVersion = _connectionShared.Table<Settings>().First().DbVersion;
			// Each check compares against the version read once before any step runs, so every
			// later step also runs and the steps apply in order; for example a stored version of 9
			// runs the steps to 10, 11, 12 and 13 and then records 13.
			if (dbVersion < 3)
			{
				// Steps depend on earlier ones, such as the 8-to-9 step adding columns to the
				// UserData table that the 7-to-8 step recreates, so their order must be kept.
				UpdateDbFromVer2OrLowerTo3();
			}
			if (dbVersion < 4)
			{
				UpdateDbFromVer3OrLowerTo4();
			}
			if (dbVersion < 5)
			{
				// This step recreates Settings with DbVersion 5, but the local dbVersion was read
				// earlier and does not change, so the later steps still run.
				UpdateDbFromVer4OrLowerTo5();
			}
			if (dbVersion < 6)
			{
				UpdateDbFromVer5OrLowerTo6();
			}
			if (dbVersion < 7)
			{
				UpdateDbFromVer6OrLowerTo7();
			}
			if (dbVersion < 8)
			{
				UpdateDbFromVer7OrLowerTo8();
			}
			if (dbVersion < 9)
			{
				UpdateDbFromVer8OrLowerTo9();
			}
			if (dbVersion < 10)
			{
				UpdateDbFromVer9OrLowerTo10();
			}
			if (dbVersion < 11)
			{
				UpdateDbFromVer10OrLowerTo11();
			}
			if (dbVersion < 12)
			{
				UpdateDbFromVer11OrLowerTo12();
			}
			// CURRENT_DB_VERSION is 13 here, so this is the 12-to-13 step; when the constant is
			// raised, a new step must be added before the version write below.
			if (dbVersion < CURRENT_DB_VERSION)
			{
				UpdateDbFromVer12OrLowerTo13();
			}
			// Runs after every step, so the stored version changes only once all needed migrations
			// have finished.
			if (dbVersion < CURRENT_DB_VERSION)
			{
				UpdateSharedDbVersion();
			}

			// The Russian file keeps its own version in a separate SettingsLocalDB table and
			// migrates on its own, starting at 12.
			int dbVersionRu = _connectionRU.Table<SettingsLocalDB>().First().DbVersion;
			if (dbVersionRu < 12)
			{
				UpdateDbRuFromVer11OrLowerTo12();
			}
			if (dbVersionRu < CURRENT_DB_VERSION)
			{
				UpdateDbRuFromVer12OrLowerTo13();
			}
			if (dbVersionRu < CURRENT_DB_VERSION)
			{
				UpdateRuDbVersion();
			}

			// Sets the correct db connection.
			ChangeLanguageDb();
		}

		/// <summary>
		/// Rewrites the Word text of the single WordInfo row with id 27 in the shared database.
		/// </summary>
		private void UpdateDbFromVer2OrLowerTo3()
		{
			// WordInfo with WordId = 27 has incorrect word. It must be changed.
			var newWord = "CHAMELEON";
			var wordId = 27;
			_connectionShared.Execute("UPDATE WordInfo SET Word = ? WHERE WordId = ?", newWord, wordId);
		}

		/// <summary>
		/// Arguments are inclusive id ranges, in order: boards 1401–1506, board words 748–897,
		/// themes 14–15 and word infos 748–897.
		/// </summary>
		private void UpdateDbFromVer3OrLowerTo4()
		{
			// Copy new levels from localDbResource to localDB.
			CopyNewLevelsToExistingDb(1401, 1506, 748, 897, 14, 15, 748, 897);
		}

		/// <summary>
		/// Dropping the table discards any earlier Settings row; the new single row starts with ads
		/// enabled and version 5.
		/// </summary>
		private void UpdateDbFromVer4OrLowerTo5()
		{
			// Settings table for storing DB version.
			_connectionShared.DropTable<Settings>();
			_connectionShared.CreateTable<Settings>();
			_connectionShared.Insert(new Settings { DbVersion = 5, IsAdsDisabled = false });
		}

		/// <summary>
		/// Creates the UserData table and its single row, which the UserData getters later read
		/// with First().
		/// </summary>
		private void UpdateDbFromVer5OrLowerTo6()
		{
			// UserData table for storing user data and statistics.
			_connectionShared.CreateTable<UserData>();
			_connectionShared.Insert(new UserData { InterstitialUserActivity = 0 });
		}

		private void UpdateDbFromVer6OrLowerTo7()
		{
			// Copy new levels from localDbResource to localDB.
			CopyNewLevelsToExistingDb(1601, 1608, 898, 961, 16, 16, 898, 961);
		}

		/// <summary>
		/// Recreating UserData resets the interstitial counter to 0 and adds the rewarded-video
		/// counters, so earlier values in this table are lost.
		/// </summary>
		private void UpdateDbFromVer7OrLowerTo8()
		{
			// Update information.
			_connectionShared.DropTable<UserData>();
			_connectionShared.CreateTable<UserData>();
			_connectionShared.Insert(new UserData { InterstitialUserActivity = 0, RewardedVideoWatchCounter = 0, RewardedVideoWatchCounterLastResetTimeInSec = 0 });
		}

		/// <summary>
		/// New columns default to 0, so the existing single UserData row reads as timestamp 0 and 0
		/// consecutive days.
		/// </summary>
		private void UpdateDbFromVer8OrLowerTo9()
		{
			// Update information.
			_connectionShared.Execute("ALTER TABLE UserData ADD COLUMN LastAppOpenTimeInSec INTEGER DEFAULT 0");
			_connectionShared.Execute("ALTER TABLE UserData ADD COLUMN DaysAppOpenedConsequently INTEGER DEFAULT 0");
		}

		/// <summary>
		/// Merges boards 1701–1907, board words 962–1129, themes 17–19 and word infos 962–1129 from
		/// the bundled file.
		/// </summary>
		private void UpdateDbFromVer9OrLowerTo10()
		{
			// Copy new levels from localDbResource to localDB.
			CopyNewLevelsToExistingDb(1701, 1907, 962, 1129, 17, 19, 962, 1129);
		}

		/// <summary>
		/// Copies each theme's opened flag onto all of its boards, so that board-level IsOpened
		/// matches the theme flags.
		/// </summary>
		private void UpdateDbFromVer10OrLowerTo11()
		{
			// Update IsOpened field of BoardInfo table due to refactoring.
			// Create comma-separated string out of theme ids that have IsThemeOpened = true.
			var openedThemeIds = _connectionShared.Table<ThemeInfo>().Where(x => x.IsThemeOpened).Select(x => x.ThemeId).ToList();
			// Ids [1, 2] become the text "1, 2" and are inlined into the SQL as IN (1, 2); they
			// are integers taken from the database itself.
			var openedThemeIdsString = String.Join(", ", openedThemeIds);

			// Open boards whose themeId is in openedThemeIds list.
			_connectionShared.Execute($"UPDATE BoardInfo SET IsOpened = 1 WHERE ThemeId IN ({openedThemeIdsString})");

			// Close boards whose themeId is not in openedThemeIds list.
			_connectionShared.Execute($"UPDATE BoardInfo SET IsOpened = 0 WHERE ThemeId NOT IN ({openedThemeIdsString})");
		}

		/// <summary>
		/// Applies only to the row with Id 1, which is the row the other points methods use; for
		/// example 3 prompts become 30.
		/// </summary>
		private void UpdateDbFromVer11OrLowerTo12()
		{
			// UPDATE DATABASE DUE TO CHANGE OF PROMPT COST. FROM 1 TO 10.
			// The prompts must be multiplied by 10.
			int currentPrompts = _connectionShared.Table<GamePoints>().First(x => x.Id == 1).Prompts;
			_connectionShared.Execute("UPDATE GamePoints SET Prompts = ? WHERE Id = 1", currentPrompts * 10);
		}

		private void UpdateDbFromVer12OrLowerTo13()
		{
			// Copy new levels from localDbResource to localDB.
			CopyNewLevelsToExistingDb(2001, 2207, 1130, 1331, 20, 22, 1130, 1331);
		}

		/// <summary>
		/// Does the same prompt scaling as the shared step, but on the Russian file; for example 7
		/// prompts become 70.
		/// </summary>
		private void UpdateDbRuFromVer11OrLowerTo12()
		{
			// UPDATE DATABASE DUE TO CHANGE OF PROMPT COST. FROM 1 TO 10.
			// The prompts must be multiplied by 10.
			int currentPrompts = _connectionRU.Table<GamePoints>().First(x => x.Id == 1).Prompts;
			_connectionRU.Execute("UPDATE GamePoints SET Prompts = ? WHERE Id = 1", currentPrompts * 10);
		}

		/// <summary>
		/// Rewrites the Word text of the WordInfo row with id 680 in the Russian file, then merges
		/// that file's new levels.
		/// </summary>
		private void UpdateDbRuFromVer12OrLowerTo13()
		{
			var newRusWord = "ЩЕРБЕТ";
			var wordIdForNewWord = 680;
			_connectionRU.Execute("UPDATE WordInfo SET Word = ? WHERE WordId = ?", newRusWord, wordIdForNewWord);

			// Copy new levels from localDbResource to localDB.
			CopyNewLevelsToExistingDb(2001, 2206, 1110, 1313, 20, 22, 1110, 1313, true);
		}

		/// <summary>
		/// Merges rows whose ids fall in the given inclusive ranges from a fresh copy of the
		/// bundled database into the user's file. InsertOrReplace overwrites rows with the same
		/// primary key, so running it again gives the same result, but a replaced row takes the
		/// resource's values.
		/// </summary>
		private void CopyNewLevelsToExistingDb(int boardIdStart, int boardIdEnd, int boardWordIdStart, int boardWordIdEnd, int themeIdStart, int themeIdEnd, int wordInfoIdStart, int wordInfoIdEnd, bool isRusDb = false)
		{
			// Copies new board information from resource DB to users' DB.

			var assembly = typeof(App).GetTypeInfo().Assembly;
			// isRusDb picks the resource and connection together, so source and target always
			// belong to the same language.
			var dbPath = isRusDb ? RU_DB_PATH : SHARED_DB_PATH;
			var connection = isRusDb ? _connectionRU : _connectionShared;

			// A fixed temporary file name is used for both languages; each call deletes any
			// leftover copy first.
			var localDBPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WordsGameTEMP.db");

			Stream localDbResource = assembly.GetManifestResourceStream(dbPath);

			// On Android, database doesn't delete when uninstalling the application.
			if (File.Exists(localDBPath))
			{
				File.Delete(localDBPath);
			}

			// The resource is copied to a file because SQLiteConnection opens a path, not a
			// stream.
			using (var fileStream = File.Create(localDBPath))
			{
				localDbResource.Seek(0, SeekOrigin.Begin);
				localDbResource.CopyTo(fileStream);
			}

			SQLiteConnection localDbTemp = new SQLiteConnection(localDBPath, true);

			// The four tables are copied one after another, and each copy runs as separate inserts
			// with no surrounding transaction.
			var boardInfoToCopy = localDbTemp.Table<BoardInfo>().Where(x => boardIdStart <= x.BoardId && x.BoardId <= boardIdEnd);
			foreach (var bi in boardInfoToCopy)
			{
				connection.InsertOrReplace(bi);
			}

			var boardWordsToCopy = localDbTemp.Table<BoardWord>().Where(x => boardWordIdStart <= x.Id && x.Id <= boardWordIdEnd);
			foreach (var bw in boardWordsToCopy)
			{
				connection.InsertOrReplace(bw);
			}

			var themesToCopy = localDbTemp.Table<ThemeInfo>().Where(x => themeIdStart <= x.ThemeId && x.ThemeId <= themeIdEnd);
			foreach (var t in themesToCopy)
			{
				connection.InsertOrReplace(t);
			}

			var wordsInfoToCopy = localDbTemp.Table<WordInfo>().Where(x => wordInfoIdStart <= x.WordId && x.WordId <= wordInfoIdEnd);
			foreach (var word in wordsInfoToCopy)
			{
				connection.InsertOrReplace(word);
			}

			try
			{
				// After Close, the collection and finalizer wait run finalizers of objects left
				// unreferenced, which may still hold the file, so that the delete can succeed.
				localDbTemp.Close();
				GC.Collect();
				GC.WaitForPendingFinalizers();

				File.Delete(localDBPath);
			}
			catch (Exception ex)
			{
				// A failed delete is only reported to App Center Crashes and does not stop
				// start-up; the leftover file is removed on the next merge.
				Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
			}
		}

		/// <summary>
		/// Points the active connection at the Russian file when the culture's two-letter code is
		/// "ru"; any other language uses the shared file. Call it again after a culture change so
		/// that later level queries hit the right file.
		/// </summary>
		public void ChangeLanguageDb()
		{
			if (LocalizationResourceManager.Instance.CurrentCulture.TwoLetterISOLanguageName == "ru")
			{
				_connection = _connectionRU;
			}
			else
			{
				_connection = _connectionShared;
			}
		}

		/// <summary>
		/// Writes to the file that is not active: the shared file when the culture is Russian, and
		/// the Russian file otherwise. For each theme id it marks the theme and all of its boards
		/// as opened.
		/// </summary>
		public void OpenThemesOfAnotherLanguage(List<int> themeIds)
		{
			var connection = LocalizationResourceManager.Instance.CurrentCulture.TwoLetterISOLanguageName == "ru"
				? _connectionShared
                : _connectionRU;

			foreach (var themeId in themeIds)
			{
				connection.Execute("UPDATE ThemeInfo SET IsThemeOpened = ? WHERE ThemeId = ?", true, themeId);
				connection.Execute("UPDATE BoardInfo SET IsOpened = ? WHERE ThemeId = ?", true, themeId);
			}
		}

		/// <summary>
		/// Resolves the word's id by text and theme; Single throws if no row or more than one row
		/// matches.
		/// </summary>
		public int InsertBoardWord(int boardId, string word, int themeId, List<Point> coords)
		{
			WordInfo wordInfo = _connection.Table<WordInfo>().Where(x => x.Word == word && x.ThemeId == themeId).Single();
			return InsertBoardWord(boardId, wordInfo.WordId, coords);
		}

		/// <summary>
		/// Coordinates are stored as one text column; see CoordsToString for the format.
		/// </summary>
		public int InsertBoardWord(int boardId, int wordId, List<Point> coords)
		{
			string coordsString = CoordsToString(coords);
			return _connection.Insert(new BoardWord { BoardId = boardId, WordId = wordId, CoordSeq = coordsString });
		}

		/// <summary>
		/// Theme lookup by name uses Single and throws when the theme is missing. Returns the
		/// inserted row count, 1, or 0 when the word already exists in that theme.
		/// </summary>
		public int InsertWordInfoIfNotExists(string word, string theme)
		{
			_connection.Table<WordInfo>().ToList();
			ThemeInfo themeInfo = _connection.Table<ThemeInfo>().Where(x => x.Name == theme).Single();
			if (!_connection.Table<WordInfo>().Where(x => x.Word == word && x.ThemeId == themeInfo.ThemeId).Any())
			{
				return _connection.Insert(new WordInfo { Word = word, ThemeId = themeInfo.ThemeId });
			}
			return 0;
		}

		/// <summary>
		/// Only the first theme inserted into an empty table starts opened; every later theme
		/// starts locked. Returns 1 when inserted, 0 when a theme with that name exists.
		/// </summary>
		public int InsertThemeInfoIfNotExists(string theme, int cost)
		{
			bool lastThemesCounter = _connection.Table<ThemeInfo>().ToList().Count > 0;
			if (!_connection.Table<ThemeInfo>().Where(x => x.Name == theme).Any())
			{
				return _connection.Insert(new ThemeInfo { Name = theme, Cost = cost, IsThemeOpened = !lastThemesCounter });
			}
			return 0;
		}

		/// <summary>
		/// Only the first board inserted for a theme starts opened; later boards of that theme
		/// start locked, and all start not completed.
		/// </summary>
		public int InsertBoardInfo(int boardId, int themeId, int columns, int rows, int prize, int prizePrompts)
		{
			bool lastBoardCounter = _connection.Table<BoardInfo>()
				.Where(x => x.ThemeId == themeId)
				.ToList()
				.Count > 0;
			return _connection.Insert(new BoardInfo
			{
				BoardId = boardId,
				ThemeId = themeId,
				Columns = columns,
				Rows = rows,
				Prize = prize,
				PrizePrompts = prizePrompts,
				IsOpened = !lastBoardCounter,
				IsCompleted = false
			});
		}

		/// <summary>
		/// Adds a whole board in dependency order: theme, then board, then for each word its
		/// WordInfo and its BoardWord. Throws if any BoardWord or BoardInfo row already uses this
		/// board id, so one board is never written twice.
		/// </summary>
		public void InsertWordsForBoard(int boardId, int columns, int rows, int prize, int prizePrompts, string theme, int cost, Dictionary<string, List<Point>> wordsWithCoords)
		{
			List<BoardWord> boardWordsForBoard = _connection.Table<BoardWord>().Where(x => x.BoardId == boardId).ToList();
			List<BoardInfo> boardInfoForBoard = _connection.Table<BoardInfo>().Where(x => x.BoardId == boardId).ToList();
			if (!boardWordsForBoard.Any() && !boardInfoForBoard.Any())
			{
				InsertThemeInfoIfNotExists(theme, cost);
				// The theme is read back after the insert because its id is assigned by the
				// database.
				ThemeInfo themeInfo = _connection.Table<ThemeInfo>().Where(x => x.Name == theme).Single();
				InsertBoardInfo(boardId, themeInfo.ThemeId, columns, rows, prize, prizePrompts);
				foreach (KeyValuePair<string, List<Point>> word in wordsWithCoords)
				{
					InsertWordInfoIfNotExists(word.Key, theme);
					InsertBoardWord(boardId, word.Key, themeInfo.ThemeId, word.Value);
				}
			}
			else
			{
				throw new Exception($"One or more records with boardId = {boardId} already exist in table BoardWord or BoardInfo");
			}
		}

		/// <summary>
		/// Matches the first WordInfo with this text in any theme. Stores the color as a hex
		/// string, which GetExposedWords turns back into a Color. Returns 0 and stores nothing for
		/// an unknown word.
		/// </summary>
		public int InsertExposedWord(int boardId, string word, Color color)
		{
			var wordInfoRec = _connection.Table<WordInfo>().FirstOrDefault(x => x.Word == word);
			if (wordInfoRec != null)
			{
				var wordIdToExpose = wordInfoRec.WordId;
				return _connection.Insert(new ExposedWord { BoardId = boardId, WordId = wordIdToExpose, ColorHex = color.ToHex() });
			}
			return 0;
		}

		/// <summary>
		/// Keeps at most one prompt row per board and word: an existing row gets its symbol count
		/// replaced, otherwise a row is inserted. Unknown words are ignored.
		/// </summary>
		public void InsertOrUpdateExposedPromptedWord(int boardId, string word, int symbols)
		{
			var wordInfoRec = _connection.Table<WordInfo>().FirstOrDefault(x => x.Word == word);
			if (wordInfoRec != null)
			{
				var wordIdToExpose = wordInfoRec.WordId;

				if (_connection.Table<ExposedPrompt>().Where(x => x.WordId == wordIdToExpose && x.BoardId == boardId).ToList().Count > 0)
				{
					_connection.Execute("UPDATE ExposedPrompt SET SymbolsAmount = ? WHERE BoardId = ? AND WordId = ?", symbols, boardId, wordIdToExpose);
				}
				else
				{
					_connection.Insert(new ExposedPrompt { BoardId = boardId, WordId = wordIdToExpose, SymbolsAmount = symbols });
				}
			}
		}

		/// <summary>
		/// Replaces every column of the row with primary key 1, so both values must be passed, not
		/// only the changed one.
		/// </summary>
		public void UpdateGamePoints(int points, int prompts)
		{
			_connection.Update(new GamePoints { Id = 1, Points = points, Prompts = prompts });
		}

		public void UpdateThemeOpenedStatus(int themeId, bool isOpened)
		{
			_connection.Execute("UPDATE ThemeInfo SET IsThemeOpened = ? WHERE ThemeId = ?", isOpened, themeId);
		}

		public void UpdateBoardOpenedStatus(int boardId, bool isOpened)
		{
			_connection.Execute("UPDATE BoardInfo SET IsOpened = ? WHERE BoardId = ?", isOpened, boardId);
		}

		/// <summary>
		/// Sets the same flag on every board of the theme at once.
		/// </summary>
		public void UpdateBoardsOpenedStatuses(int themeId, bool isOpened)
		{
			_connection.Execute("UPDATE BoardInfo SET IsOpened = ? WHERE ThemeId = ?", isOpened, themeId);
		}

		public void UpdateBoardCompletedStatus(int boardId, bool isCompleted)
		{
			_connection.Execute("UPDATE BoardInfo SET IsCompleted = ? WHERE BoardId = ?", isCompleted, boardId);
		}

		/// <summary>
		/// Counters, achievements, settings and user data always use the shared connection, so they
		/// are kept across language switches.
		/// </summary>
		public void UpdateEventsCounter(EventType eventType, int counter)
		{
			_connectionShared.Execute("UPDATE EventsCounter SET Counter = ? WHERE EventType = ?", counter, eventType);
		}

		public void UpdateAchievement(int id, bool unlocked)
		{
			_connectionShared.Execute("UPDATE Achievement SET IsUnlocked = ? WHERE Id = ?", unlocked, id);
		}

		/// <summary>
		/// Sets the version on every Settings row; the migrations leave that table with a single
		/// row.
		/// </summary>
		private void UpdateSharedDbVersion()
		{
			_connectionShared.Execute("UPDATE Settings SET DbVersion = ?", CURRENT_DB_VERSION);
		}

		private void UpdateRuDbVersion()
		{
			_connectionRU.Execute("UPDATE SettingsLocalDB SET DbVersion = ?", CURRENT_DB_VERSION);
		}

		public void UpdateIsAdsDisabled(bool isAdsDisabled)
		{
			_connectionShared.Execute("UPDATE Settings SET IsAdsDisabled = ?", isAdsDisabled);
		}

		public void UpdateUserInterstitialActivity(int activityCounter)
		{
			_connectionShared.Execute("UPDATE UserData SET InterstitialUserActivity = ?", activityCounter);
		}

		public void UpdateRewardedVideoWatchCounter(int rewardedVideoCounter)
		{
			_connectionShared.Execute("UPDATE UserData SET RewardedVideoWatchCounter = ?", rewardedVideoCounter);
		}

		/// <summary>
		/// Time values are stored as Unix seconds in integer columns and converted back by the
		/// matching getters.
		/// </summary>
		public void UpdateRewardedVideoWatchCounterLastResetTime(DateTime resetTime)
		{
			var unixTimeStamp = resetTime.ConvertToUnixTimestamp();
			_connectionShared.Execute("UPDATE UserData SET RewardedVideoWatchCounterLastResetTimeInSec = ?", unixTimeStamp);
		}

		public void UpdateLastAppOpenTime(DateTime lastAppOpenTime)
		{
			var unixTimeStamp = lastAppOpenTime.ConvertToUnixTimestamp();
			_connectionShared.Execute("UPDATE UserData SET LastAppOpenTimeInSec = ?", unixTimeStamp);
		}

		public void UpdateDaysAppOpenedConsequently(int days)
		{
			_connectionShared.Execute("UPDATE UserData SET DaysAppOpenedConsequently = ?", days);
		}

		/// <summary>
		/// Joins the board's BoardWord rows in memory with all WordInfo rows to map word text to
		/// parsed coordinates. ToDictionary throws if two of the board's entries share the same
		/// word text.
		/// </summary>
		public Dictionary<string, List<Point>> GetWordsWithCoordsForBoard(int boardId)
		{
			List<BoardWord> boardWords = _connection.Table<BoardWord>().Where(x => x.BoardId == boardId).ToList();
			TableQuery<WordInfo> wordsWithId = _connection.Table<WordInfo>();
			Dictionary<string, List<Point>> wordsWithCoords = boardWords
				.Join(
					wordsWithId,
					boardWord => boardWord.WordId,
					wordInfo => wordInfo.WordId,
					(boardWord, wordInfo) => new { wordInfo.Word, boardWord.CoordSeq }
				).ToDictionary(
					x => x.Word,
					x => StringToCoords(x.CoordSeq)
					);
			return wordsWithCoords;
		}

		public List<string> GetWordsByTheme(string theme)
		{
			ThemeInfo themeInfo = _connection.Table<ThemeInfo>().Where(x => x.Name == theme).Single();
			return GetWordsByTheme(themeInfo.ThemeId);
		}

		public List<string> GetWordsByTheme(int themeId)
		{
			return _connection.Table<WordInfo>().Where(x => x.ThemeId == themeId).Select(x => x.Word).ToList();
		}

		/// <summary>
		/// Returns the words of every completed board with one board query each; a word on several
		/// completed boards appears once per board.
		/// </summary>
		public List<string> GetWordsFromCompletedBoards()
		{
			List<int> completedBoardIds = _connection.Table<BoardInfo>().Where(x => x.IsCompleted).Select(x => x.BoardId).ToList();
			return completedBoardIds.SelectMany(
				boardId => GetWordsWithCoordsForBoard(boardId).Select(x => x.Key)
			).ToList();
		}

		/// <summary>
		/// Single throws if no theme or more than one theme has this name.
		/// </summary>
		public int GetThemeId(string theme)
		{
			return _connection.Table<ThemeInfo>()
				.Where(x => x.Name == theme)
				.Select(x => x.ThemeId)
				.Single();
		}

		public int GetThemeIdByBoardId(int boardId)
		{
			return _connection.Table<BoardInfo>()
				.Where(x => x.BoardId == boardId)
				.Select(x => x.ThemeId)
				.Single();
		}

		public Dictionary<int, int> GetThemeIdToCost()
		{
			return _connection.Table<ThemeInfo>()
				.Select(x => new KeyValuePair<int, int>(x.ThemeId, x.Cost))
				.ToDictionary(x => x.Key, x => x.Value);
		}

		/// <summary>
		/// Counts boards of every theme with a smaller id; for example, for theme 3 it counts the
		/// boards of themes 1 and 2.
		/// </summary>
		public int GetPrevThemesBoardsAmount(int themeId)
		{
			return _connection.Table<BoardInfo>().Where(x => x.ThemeId < themeId).Count();
		}

		public Dictionary<int, bool> GetThemeIdToOpenedStatus()
		{
			return _connection.Table<ThemeInfo>()
				.Select(x => new KeyValuePair<int, bool>(x.ThemeId, x.IsThemeOpened))
				.ToDictionary(x => x.Key, x => x.Value);
		}

		public List<int> GetBoardIdsByTheme(int themeId)
		{
			return _connection.Table<BoardInfo>()
				.Where(x => x.ThemeId == themeId)
				.Select(x => x.BoardId)
				.ToList();
		}

		public BoardInfo GetBoardInfo(int boardId)
		{
			return _connection.Table<BoardInfo>()
				.Where(x => x.BoardId == boardId)
				.Single();
		}

		/// <summary>
		/// Builds theme id, then board id, to opened flag; themes with no boards are absent from
		/// the result.
		/// </summary>
		public Dictionary<int, Dictionary<int, bool>> GetThemeIdToBoardIdToOpenedStatus()
		{
			var themeToBoards = new Dictionary<int, Dictionary<int, bool>>();

			var boardsGroupedByTheme = _connection.Table<BoardInfo>()
				.GroupBy(x => x.ThemeId)
				.ToList();

			foreach (var theme in boardsGroupedByTheme)
			{
				themeToBoards[theme.Key] = theme
					.Select(x => new KeyValuePair<int, bool>(x.BoardId, x.IsOpened))
					.ToDictionary(x => x.Key, x => x.Value);
			}

			return themeToBoards;
		}

		/// <summary>
		/// Keyed by board id across all themes; BoardId is unique as the key, otherwise
		/// ToDictionary throws.
		/// </summary>
		public Dictionary<int, bool> GetBoardIdToCompleted()
		{
			return _connection.Table<BoardInfo>()
                .ToDictionary(x => x.BoardId, x => x.IsCompleted);
        }

		public Dictionary<int, Dictionary<int, bool>> GetThemeIdToBoardIdToCompletedStatus()
		{
			var themeToBoards = new Dictionary<int, Dictionary<int, bool>>();

			var boardsGroupedByTheme = _connection.Table<BoardInfo>()
				.GroupBy(x => x.ThemeId)
				.ToList();

			foreach (var theme in boardsGroupedByTheme)
			{
				themeToBoards[theme.Key] = theme
					.Select(x => new KeyValuePair<int, bool>(x.BoardId, x.IsCompleted))
					.ToDictionary(x => x.Key, x => x.Value);
			}

			return themeToBoards;
		}

		/// <summary>
		/// Maps word text to color for one board. Duplicate rows for the same word are collapsed to
		/// the first, so ToDictionary does not throw on them.
		/// </summary>
		public Dictionary<string, Color> GetExposedWords(int boardId)
		{
			// Group by because of UNIQUE constraint failed, if app was killed after exposing a word.
			var wordIdToColor = _connection.Table<ExposedWord>()
				.Where(x => x.BoardId == boardId)
				.GroupBy(x => x.WordId)
				.Select(x => x.First())
				.ToDictionary(x => x.WordId, x => Color.FromHex(x.ColorHex));

			var wordIds = wordIdToColor.Keys;

			// Looks up only the words found above, so the final indexer finds every key as long as
			// each exposed word id still exists in WordInfo.
			var wordsByIds = _connection.Table<WordInfo>()
				.Where(x => wordIds.Contains(x.WordId))
				.ToDictionary(x => x.WordId, x => x.Word);

			return wordIdToColor.ToDictionary(x => wordsByIds[x.Key], x => x.Value);
		}

		/// <summary>
		/// Returns the first prompt row for the board as (word, revealed symbol count), or null
		/// when there is none or its word no longer exists.
		/// </summary>
		public Tuple<string, int> GetExposedPromptedWord(int boardId)
		{
			var exposedPromptRec = _connection.Table<ExposedPrompt>().FirstOrDefault(x => x.BoardId == boardId);
			if (exposedPromptRec != null)
			{
				var promptedWordId = exposedPromptRec.WordId;
				var wordInfoRec = _connection.Table<WordInfo>().FirstOrDefault(x => x.WordId == promptedWordId);

				if (wordInfoRec != null)
				{
					return new Tuple<string, int>(wordInfoRec.Word, exposedPromptRec.SymbolsAmount);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns 0 for an empty table, so a caller adding one gets 1 as the first id.
		/// </summary>
		public int GetMaximumBoardId()
		{
			List<int> boardIds = _connection.Table<BoardInfo>().Select(x => x.BoardId).ToList();
			if (boardIds.Any())
			{
				return boardIds.Max();
			}
			return 0;
		}

		/// <summary>
		/// Single throws unless the table holds exactly one row.
		/// </summary>
		public GamePoints GetGamePoints()
		{
			return _connection.Table<GamePoints>().Single();
		}

		public Dictionary<EventType, int> GetEventsCounter()
		{
			return _connectionShared.Table<EventsCounter>().ToDictionary(
					x => x.EventType,
					x => x.Counter);
		}

		public List<Achievement> GetAchievements()
		{
			return _connectionShared.Table<Achievement>().ToList();
		}

		public List<AchievementImage> GetAchievementImages()
		{
			return _connectionShared.Table<AchievementImage>().ToList();
		}

		/// <summary>
		/// These getters read the first row with First(), which throws if the table is empty.
		/// </summary>
		public bool GetIsAdsDisabled()
		{
			return _connectionShared.Table<Settings>().First().IsAdsDisabled;
		}

		public int GetUserInterstitialActivity()
		{
			return _connectionShared.Table<UserData>().First().InterstitialUserActivity;
		}

		public int GetRewardedVideoWatchCounter()
		{
			return _connectionShared.Table<UserData>().First().RewardedVideoWatchCounter;
		}

		public DateTime GetRewardedVideoWatchCounterLastResetTime()
		{
			var unixTimeStamp = _connectionShared.Table<UserData>().First().RewardedVideoWatchCounterLastResetTimeInSec;
			return DateTimeConverter.ConvertFromUnixTimestamp(unixTimeStamp);
		}

		public DateTime GetLastAppOpenTime()
		{
			var unixTimeStamp = _connectionShared.Table<UserData>().First().LastAppOpenTimeInSec;
			return DateTimeConverter.ConvertFromUnixTimestamp(unixTimeStamp);
		}

		public int GetDaysAppOpenedConsequently()
		{
			return _connectionShared.Table<UserData>().First().DaysAppOpenedConsequently;
		}

		/// <summary>
		/// Used to clear a board's saved progress; the prompt rows are cleared separately by
		/// DeleteExposedPrompts.
		/// </summary>
		public void DeleteExposedWords(int boardId)
		{
			_connection.Table<ExposedWord>().Delete(x => x.BoardId == boardId);
		}

		public void DeleteExposedPrompts(int boardId)
		{
			_connection.Table<ExposedPrompt>().Delete(x => x.BoardId == boardId);
		}

		/// <summary>
		/// Creates only the missing tables on the active connection and seeds the new ones. Seeded
		/// rows are added only when their table is created in this call, so running it again adds
		/// no duplicates.
		/// </summary>
		[Obsolete("This method is obsolete. Used for _connectionShared")]
		public void CreateTablesIfNotExist()
		{
			if (!TableExists("BoardWord"))
			{
				_connection.CreateTable<BoardWord>(CreateFlags.AutoIncPK);
			}
			if (!TableExists("ThemeInfo"))
			{
				_connection.CreateTable<ThemeInfo>(CreateFlags.AutoIncPK);
			}
			if (!TableExists("WordInfo"))
			{
				_connection.CreateTable<WordInfo>(CreateFlags.AutoIncPK);
			}
			if (!TableExists("BoardInfo"))
			{
				_connection.CreateTable<BoardInfo>();
			}
			if (!TableExists("ExposedWord"))
			{
				_connection.CreateTable<ExposedWord>(CreateFlags.AutoIncPK);
			}
			if (!TableExists("ExposedPrompt"))
			{
				_connection.CreateTable<ExposedPrompt>(CreateFlags.AutoIncPK);
			}
			if (!TableExists("GamePoints"))
			{
				_connection.CreateTable<GamePoints>(CreateFlags.ImplicitPK);
				// Seeds the single points row with id 1 that UpdateGamePoints and the prompt
				// migrations rely on.
				_connection.Insert(new GamePoints { Id = 1, Points = 0, Prompts = 10 });
			}
			if (!TableExists("EventsCounter"))
			{
				// One counter row per event type, each starting at 0; UpdateEventsCounter only
				// updates rows, so a type without a row here is never counted.
				_connection.CreateTable<EventsCounter>();
				_connection.Insert(new EventsCounter { EventType = EventType.AppLaunched, Counter = 0 });
				_connection.Insert(new EventsCounter { EventType = EventType.LevelCompleted, Counter = 0 });
				_connection.Insert(new EventsCounter { EventType = EventType.ThemeCompleted, Counter = 0 });
				_connection.Insert(new EventsCounter { EventType = EventType.PromptUsed, Counter = 0 });
				_connection.Insert(new EventsCounter { EventType = EventType.WordFound, Counter = 0 });
				_connection.Insert(new EventsCounter { EventType = EventType.GeneratedLevelCompleted, Counter = 0 });
				_connection.Insert(new EventsCounter { EventType = EventType.RewardedVideoWatched, Counter = 0 });
			}
			if (!TableExists("Achievement"))
			{
				// Ids are grouped by event type in hundreds, and each row carries the event count
				// needed to unlock it.
				_connection.CreateTable<Achievement>(CreateFlags.ImplicitPK);
				_connection.Insert(new Achievement { Id = 101, Name = "Launched 5 times!", Description = "Launched 5 times!", EventType = EventType.AppLaunched, EventsAmountToUnlock = 5, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 102, Name = "Launched 50 times!", Description = "Launched 50 times!", EventType = EventType.AppLaunched, EventsAmountToUnlock = 50, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 103, Name = "Launched 500 times!", Description = "Launched 500 times!", EventType = EventType.AppLaunched, EventsAmountToUnlock = 500, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 104, Name = "Launched 5000 times!", Description = "Launched 5000 times!", EventType = EventType.AppLaunched, EventsAmountToUnlock = 5000, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 201, Name = "1 level completed!", Description = "1 level completed!", EventType = EventType.LevelCompleted, EventsAmountToUnlock = 1, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 202, Name = "9 levels completed!", Description = "9 levels completed!", EventType = EventType.LevelCompleted, EventsAmountToUnlock = 9, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 203, Name = "25 levels completed!", Description = "25 levels completed!", EventType = EventType.LevelCompleted, EventsAmountToUnlock = 25, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 204, Name = "64 levels completed!", Description = "64 levels completed!", EventType = EventType.LevelCompleted, EventsAmountToUnlock = 64, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 205, Name = "100 levels completed!", Description = "100 levels completed!", EventType = EventType.LevelCompleted, EventsAmountToUnlock = 100, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 206, Name = "169 levels completed!", Description = "169 levels completed!", EventType = EventType.LevelCompleted, EventsAmountToUnlock = 169, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 301, Name = "11 hints used!", Description = "11 hints used!", EventType = EventType.PromptUsed, EventsAmountToUnlock = 11, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 302, Name = "101 hints used!", Description = "101 hints used!", EventType = EventType.PromptUsed, EventsAmountToUnlock = 101, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 303, Name = "1001 hints used!", Description = "1001 hints used!", EventType = EventType.PromptUsed, EventsAmountToUnlock = 1001, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 401, Name = "1 theme completed!", Description = "1 theme completed!", EventType = EventType.ThemeCompleted, EventsAmountToUnlock = 1, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 402, Name = "5 themes completed!", Description = "5 themes completed!", EventType = EventType.ThemeCompleted, EventsAmountToUnlock = 5, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 403, Name = "10 themes completed!", Description = "10 themes completed!", EventType = EventType.ThemeCompleted, EventsAmountToUnlock = 10, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 404, Name = "15 themes completed!", Description = "15 themes completed!", EventType = EventType.ThemeCompleted, EventsAmountToUnlock = 15, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 501, Name = "100 words found!", Description = "100 words found!", EventType = EventType.WordFound, EventsAmountToUnlock = 100, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 502, Name = "1000 words found!", Description = "1000 words found!", EventType = EventType.WordFound, EventsAmountToUnlock = 1000, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 503, Name = "2000 words found!", Description = "2000 words found!", EventType = EventType.WordFound, EventsAmountToUnlock = 2000, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 601, Name = "10 generated levels completed!", Description = "10 generated levels completed!", EventType = EventType.GeneratedLevelCompleted, EventsAmountToUnlock = 10, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 602, Name = "50 generated levels completed!", Description = "50 generated levels completed!", EventType = EventType.GeneratedLevelCompleted, EventsAmountToUnlock = 50, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 603, Name = "200 generated levels completed!", Description = "200 generated levels completed!", EventType = EventType.GeneratedLevelCompleted, EventsAmountToUnlock = 200, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 604, Name = "500 generated levels completed!", Description = "500 generated levels completed!", EventType = EventType.GeneratedLevelCompleted, EventsAmountToUnlock = 500, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 701, Name = "Rewarded video watched 3 times!", Description = "Rewarded video watched 3 times!", EventType = EventType.RewardedVideoWatched, EventsAmountToUnlock = 3, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 702, Name = "Rewarded video watched 33 times!", Description = "Rewarded video watched 33 times!", EventType = EventType.RewardedVideoWatched, EventsAmountToUnlock = 33, IsUnlocked = false });
				_connection.Insert(new Achievement { Id = 703, Name = "Rewarded video watched 333 times!", Description = "Rewarded video watched 333 times!", EventType = EventType.RewardedVideoWatched, EventsAmountToUnlock = 333, IsUnlocked = false });
			}
			if (!TableExists("AchievementImage"))
			{
				// Each image row points at an achievement id seeded above; all use the same
				// embedded image resource name.
				_connection.CreateTable<AchievementImage>(CreateFlags.ImplicitPK);
				_connection.Insert(new AchievementImage { AchievementId = 101, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 102, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 103, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 104, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 201, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 202, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 203, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 204, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 205, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 206, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 301, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 302, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 303, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 401, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 402, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 403, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 404, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 501, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 502, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 503, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 601, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 602, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 603, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 604, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 701, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 702, ImagePath = "WordsGame.Images.star.png" });
				_connection.Insert(new AchievementImage { AchievementId = 703, ImagePath = "WordsGame.Images.star.png" });
			}
			if (!TableExists("Settings"))
			{
				// Created without a row, while the Settings getters and Init read the first row.
				_connection.CreateTable<Settings>();
			}
		}

		[Obsolete("This method is obsolete. Used for _connectionShared")]
		public bool TableExists(string tableName)
		{
			string query = "SELECT name FROM sqlite_master WHERE type='table' AND tbl_name=?";
			// Looks the name up in sqlite_master on the active connection; the scalar is null when
			// no table matches.
			return _connection.CreateCommand(query, tableName).ExecuteScalar<string>() != null;
		}

		/// <summary>
		/// Drops the five tables kept on the shared connection; their getters fail until the tables
		/// are recreated.
		/// </summary>
		public void DropSharedTables()
		{
			_connectionShared.DropTable<EventsCounter>();
			_connectionShared.DropTable<Achievement>();
			_connectionShared.DropTable<AchievementImage>();
			_connectionShared.DropTable<Settings>();
			_connectionShared.DropTable<UserData>();
		}

		/// <summary>
		/// Formats points as "x,y" joined by ";"; for example (1,2) and (3,4) give "1,2;3,4".
		/// Aggregate has no seed, so an empty list throws.
		/// </summary>
		private string CoordsToString(List<Point> coords)
		{
			return coords.Select(point => $"{point.X},{point.Y}").Aggregate((acc, p) => acc + ";" + p);
		}

		/// <summary>
		/// Reverses CoordsToString: "1,2;3,4" splits into "1,2" and "3,4", which become points
		/// (1,2) and (3,4). int.Parse throws on a part that is not a number.
		/// </summary>
		private List<Point> StringToCoords(string coordsString)
		{
			return coordsString.Split(';').Select(point => {
				var coords = point.Split(',');
				return new Point(int.Parse(coords.First()), int.Parse(coords.Last()));
			}).ToList();
		}
	}
}
