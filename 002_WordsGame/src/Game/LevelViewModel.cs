/*
 * Runs one word-search board. It lays out letter cells in a grid, turns a drag across neighbouring
 * cells into a candidate word and marks words found. It also sells prompts that reveal one letter
 * at a time, and once every word is found it awards the prize and moves to another board or back
 * to the root page. Init loads the board's words and coordinates from the database, builds the
 * grid, and restores words and prompt letters revealed in an earlier session; in level-generator
 * mode a random board is built instead from words of completed boards whenever
 * GenerateLevelCommand runs. Touch input arrives through NextCellChoosed for each cell and
 * OnTouchReleased at the end of a drag, and both that path and ShowPrompt end in OnWordFound. On
 * the first level a looping finger animation guides the player through three fixed words,
 * unlocking each in turn.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.InAppBilling;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using TinyIoC;
using WordsGame.Ads;
using WordsGame.Algo;
using WordsGame.Analytics;
using WordsGame.Audio;
using WordsGame.Base;
using WordsGame.DataBase;
using WordsGame.Extensions;
using WordsGame.Popups;
using WordsGame.Resource;
using Xamarin.Essentials;
using Xamarin.Forms;
using XamarinUniversity.Infrastructure;

namespace WordsGame.Game
{
    /// <summary>
    /// Holds all per-board state; one instance serves one board, or, in generator mode, a series of
    /// generated boards that replace each other.
    /// </summary>
    public class LevelViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region General

        private int _boardId;
        private DbLayer _dbLayer;
        private BoardInfo _boardInfo;

        private GameProgress _gameProgress;
        private AchievementsManager _achievementsManager;
        private IRewardedVideoManager _rewardedVideoManager;
        private AdsManager _adsManager;
        /// <summary>
        /// AllWordsWereFound compares only the count of this list with the board's word count, so
        /// each word must enter it once.
        /// </summary>
        private List<string> _foundWords;
        /// <summary>
        /// Each board word maps to its cells keyed by grid point, with X as column and Y as row;
        /// the adjacency and prompt logic look cells up here by reference.
        /// </summary>
        private Dictionary<string, Dictionary<Point, LetterCell>> _cellsByWord;

        // one touch variables
        private List<LetterCell> _oneTouchChoosedCells;

        /// <summary>
        /// Cells of the word currently being prompted, and the prefix of them already revealed;
        /// both lists are empty when no prompt is in progress.
        /// </summary>
        private List<LetterCell> _promptedWord;
        private List<LetterCell> _promptedPartOfWord;
        /// <summary>
        /// Cleared when the level completes so no prompt can be bought during the win sequence;
        /// GenerateLevel sets it again.
        /// </summary>
        private bool _canUsePrompts;
        /// <summary>
        /// Letters of the previous released drag, kept so a miss is reported only when it repeats.
        /// </summary>
        private string _prevTouchLetters;
        private INavigation _navigation;
        private ColorHelper _colorHelper;

        private IAudio _audioService;
        readonly IEventLogger _eventLogger;
        private readonly IFirebaseAnalyticsService _firebaseAnalyticsService;
        private Random _rnd;
        /// <summary>
        /// Prompt balance charged per revealed letter, read from preferences with 10 as the
        /// default.
        /// </summary>
        private int _promptsCostCrystals;

        private bool _isFirstLevel;
        private bool _isHelpAnimationLaunched;
        private Image _fingerImage;
        private Animation _helpAnimation;
        /// <summary>
        /// Distance the finger image moves per cell, measured once layout has placed the cells.
        /// </summary>
        private double _cellSizePx;

        private const string _animationName = "FirstLevelHelp";
        private const int _firstLevelId = 101;
        /// <summary>
        /// Length in milliseconds of one loop of the help animation; each launch splits it into
        /// move, pause and hidden phases.
        /// </summary>
        private const int _animationDuration = 3400;
        private const string _firstWordEn = "DOG";
        private const string _secondWordEn = "CAT";
        private const string _thirdWordEn = "BEE";
        private const string _firstWordRu = "КОТ";
        private const string _secondWordRu = "БЫК";
        private const string _thirdWordRu = "ЛЕВ";
        /// <summary>
        /// The three first-level words in the current language, filled by Init only for the first
        /// level; the help flow unlocks them in this order.
        /// </summary>
        private string _firstWord;
        private string _secondWord;
        private string _thirdWord;
        private bool _isRus;
        public LevelViewModel()
        {
            _dbLayer = TinyIoCContainer.Current.Resolve<DbLayer>();
            _gameProgress = TinyIoCContainer.Current.Resolve<GameProgress>();
            // OnAppearing runs here, once the database layer and progress are resolved and before
            // the remaining services and collections exist.
            OnAppearing();

            _achievementsManager = TinyIoCContainer.Current.Resolve<AchievementsManager>();
            _rewardedVideoManager = TinyIoCContainer.Current.Resolve<IRewardedVideoManager>();
            _adsManager = TinyIoCContainer.Current.Resolve<AdsManager>();
            _foundWords = new List<string>();
            _oneTouchChoosedCells = new List<LetterCell>();
            _promptedWord = new List<LetterCell>();
            _promptedPartOfWord = new List<LetterCell>();
            _canUsePrompts = true;
            _fingerImage = new Image()
            {
                Source = ImageSource.FromResource("WordsGame.Images.cursor.png"),
                InputTransparent = true,
                Scale = 1
            };
            _isHelpAnimationLaunched = false;

            _audioService = DependencyService.Get<IAudio>(DependencyFetchTarget.GlobalInstance);
            _eventLogger = DependencyService.Get<IEventLogger>();
            _firebaseAnalyticsService = DependencyService.Get<IFirebaseAnalyticsService>(DependencyFetchTarget.GlobalInstance);

            _rnd = new Random();
            // CrystalsAmount shows this same price as text; no property change is raised for it
            // afterwards.
            _promptsCostCrystals = Preferences.Get("PromptsCostCrystals", 10);

            // commands
            ShowPromptCommand = new Command(async () => await ShowPrompt());
            GenerateLevelCommand = new Command(() => GenerateLevel());

            CrystalsAmount = _promptsCostCrystals.ToString();
        }

        public ICommand ShowPromptCommand { get; set; }
        public string CrystalsAmount { get; set; }

        private Constants.Theme? _theme;
        /// <summary>
        /// Empty text when no theme is set, as in generator mode.
        /// </summary>
        public string ThemeEngName => _theme != null ? Constants.GetLocalizedName(_theme.Value) : "";

        private int? _nextBoardId;
        private int? _nextThemeId;

        private bool _isLevelGenerator = false;
        private Constants.PlayMode _playMode;

        /// <summary>
        /// Must be called after construction. For a normal board it stores mode and theme, loads
        /// words with coordinates and the board size, builds cells and grid, then restores saved
        /// progress; with isLevelGenerator it only prepares the generator inputs, and a grid
        /// appears on the first GenerateLevel.
        /// </summary>
        public void Init(int boardId, Constants.Theme? theme, Constants.PlayMode playMode, INavigation navigation, bool isLevelGenerator = false)
        {
            _navigation = navigation;
            // The language picks the first-level word set and the direction of the first help
            // animation.
            _isRus = (LocalizationResourceManager.Instance.CurrentCulture.TwoLetterISOLanguageName == "ru");
            if (!isLevelGenerator)
            {
                _boardId = boardId;
                _theme = theme;
                _playMode = playMode;
                NotifyPropertyChanged(nameof(ThemeEngName));

                _isFirstLevel = _boardId == _firstLevelId;
                if(_isFirstLevel)
                {
                    _firstWord = _isRus ? _firstWordRu : _firstWordEn;
                    _secondWord = _isRus ? _secondWordRu : _secondWordEn;
                    _thirdWord = _isRus ? _thirdWordRu : _thirdWordEn;
                    DependencyService.Get<IFirebaseAnalyticsService>(DependencyFetchTarget.GlobalInstance)?.LogEvent("first_level_enter");
                }
                var wordsWithCoords = _dbLayer.GetWordsWithCoordsForBoard(_boardId);
                _boardInfo = _dbLayer.GetBoardInfo(_boardId);

                // Each word becomes a point-to-cell map by pairing its letters with its
                // coordinates in order; Zip stops at the shorter sequence. Example: key DOG with
                // points (0,0), (0,1), (0,2) gives cells D, O and G down column 0.
                _cellsByWord = wordsWithCoords
                        .ToDictionary(wordWithCoord => wordWithCoord.Key,
                                    wordWithCoord =>
                                    {
                                        var letters = wordWithCoord.Key.ToList();
                                        var coordenates = wordWithCoord.Value;

                                        return letters.Zip(coordenates, (l, c) => new { l, c })
                                        .ToDictionary(x => x.c, x => new LetterCell() { Letter = x.l });
                                    });
                // Sized by the word count so each word can get its own colour.
                _colorHelper = new ColorHelper(wordsWithCoords.Count);

                AddCellsToBoard();
                // Found words are restored before the partial prompt, and the prompt is restored
                // only while no prompt word is set.
                MarkExposedWordsAsFound(_boardId);
                MarkExposedPromptedPartOfWord(_boardId);

                _firebaseAnalyticsService?.LogLevelStart(_isLevelGenerator ? -1 : _boardId, _isRus);
                return;
            }

            InitLevelGenerator();
        }

        /// <summary>
        /// Set after the first found word so LateInit runs only once per view model.
        /// </summary>
        private bool _isLateInitialized;
        private const int PAUSE_AFTER_START_ADS = 1000;
        private const int PAUSE_AFTER_WIN_MS = 2500;

        /// <summary>
        /// Chooses the next board for the current play mode and preloads a rewarded video if none
        /// is loaded. It runs on the first found word rather than in Init, and _nextBoardId must be
        /// known before the completion popup and the final navigation use it.
        /// </summary>
        private void LateInit()
        {
            if (_playMode == Constants.PlayMode.ChooseInThemes)
            {
                SetNextBoardAndThemeIdForChooseInThemesPlayMode();
            }
            else if (_playMode == Constants.PlayMode.ArbitraryLevels)
            {
                SetNextBoardAndThemeIdForArbitraryPlayMode();
            }


            if (!_rewardedVideoManager.IsRewardedVideoLoaded)
            {
                _rewardedVideoManager.LoadRewardedVideo();
            }
        }

        /// <summary>
        /// Within the current theme, takes the first uncompleted board with a higher id, else the
        /// first uncompleted one with a lower id, in the map's enumeration order, so the current
        /// board is never chosen. Example: boards 101 to 104 with 102 current, 103 done and 104
        /// open gives 104. If nothing remains, _nextBoardId stays null and the player later returns
        /// to the root page.
        /// </summary>
        private void SetNextBoardAndThemeIdForChooseInThemesPlayMode()
        {
            if (_theme != null)
            {
                var boardIdToState = _gameProgress.ThemeIdToBoardIdToCompletedStatus[(int)_theme];
                var uncompletedBoardAfterCurrent = boardIdToState
                                                                 .Where(x => x.Key > _boardId && !x.Value);

                if (uncompletedBoardAfterCurrent.Any())
                {
                    _nextBoardId = uncompletedBoardAfterCurrent.First().Key;
                }
                else
                {
                    var uncompletedBoardBeforeCurrent = boardIdToState
                                                                     .Where(x => x.Key < _boardId && !x.Value);
                    if (uncompletedBoardBeforeCurrent.Any())
                    {
                        _nextBoardId = uncompletedBoardBeforeCurrent.First().Key;
                    }
                }

                _nextThemeId = (int)_theme;
            }
        }

        /// <summary>
        /// Rotates across themes that still have an opened, uncompleted board: it takes the theme
        /// after the current one in that list, wrapping to the start, and plays its first open
        /// board. Example: open themes [1, 3] with current theme 3 gives index 2, wrapped to 0, so
        /// theme 1. IndexOf returns -1 when the current theme has no open board, which selects the
        /// first listed theme.
        /// </summary>
        private void SetNextBoardAndThemeIdForArbitraryPlayMode()
        {
            var themes = _gameProgress.ThemeIdToBoardIdToOpenedNotCompleted
                                              .Where(x => x.Value.Any(z => z.Value))
                                              .Select(x => x.Key).ToList();
            if (themes.Any())
            {
                var currentThemeIndex = themes.IndexOf((int)_theme);
                var nextThemeIndex = currentThemeIndex + 1;
                if (nextThemeIndex >= themes.Count)
                {
                    nextThemeIndex = 0;
                }

                var themeIdForPlay = themes.ElementAt(nextThemeIndex);
                // When the rotation lands back on the current theme, it moves on only if that
                // theme has at least two open boards and takes the second; otherwise nothing is
                // set.
                if (themeIdForPlay != (int)_theme)
                {
                    _nextThemeId = themeIdForPlay;
                    _nextBoardId = _gameProgress.ThemeIdToBoardIdToOpenedNotCompleted[themeIdForPlay]
                                                .Where(x => x.Value).First().Key;
                }
                else if (_gameProgress.ThemeIdToBoardIdToOpenedNotCompleted[themeIdForPlay]
                                                .Where(x => x.Value).Count() > 1)
                {
                    _nextThemeId = themeIdForPlay;
                    _nextBoardId = _gameProgress.ThemeIdToBoardIdToOpenedNotCompleted[themeIdForPlay]
                                                .Where(x => x.Value).Skip(1).First().Key;
                }
            }
        }

        /// <summary>
        /// Builds a fresh grid on each call, so a generator run replaces the old board; every row
        /// and column gets an equal star share, and each cell goes to its point with X as column
        /// and Y as row.
        /// </summary>
        private void AddCellsToBoard()
        {
            BoardGrid = new Grid();
            BoardGrid.BackgroundColor = Color.FromHex("#f7f7f7");
            if(_isFirstLevel)
            {
                // On the first level the help animation waits for layout, because it measures cell
                // offsets; Unsubscribe removes this handler.
                BoardGrid.SizeChanged += StartHelpManual;
            }

            BoardGrid.ColumnSpacing = 1;
            BoardGrid.RowSpacing = 1;

            for (int i = 0; i < _boardInfo.Columns; i++)
            {
                BoardGrid.ColumnDefinitions.Add(
                        new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            }

            for (int i = 0; i < _boardInfo.Rows; i++)
            {
                BoardGrid.RowDefinitions.Add(
                        new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            }

            foreach (var wordWithCoords in _cellsByWord)
            {
                foreach (var cellWithCoords in wordWithCoords.Value)
                {
                    BoardGrid.Children.Add(cellWithCoords.Value,
                        (int)cellWithCoords.Key.X, (int)cellWithCoords.Key.Y);
                }
            }
        }

        /// <summary>
        /// Restores words found in an earlier session. Each saved word still on the board is added
        /// to the found words, its cells are disabled in the saved colour, and that colour is
        /// marked used so new words pick others. Saved words that are not on the board are ignored.
        /// </summary>
        private void MarkExposedWordsAsFound(int boardId)
        {
            var exposedWords = _dbLayer.GetExposedWords(boardId);

            foreach (var exposedWord in exposedWords)
            {
                var word = exposedWord.Key;
                var color = exposedWord.Value;
                if (_cellsByWord.ContainsKey(word))
                {
                    _foundWords.Add(word);

                    var wordCells = _cellsByWord[word].Values.ToList();
                    wordCells.ForEach(x => x.DisactivateCell(color));

                    _colorHelper.MarkColorUsed(color);
                }
            }
        }

        /// <summary>
        /// Restores a partly revealed prompt saved as a word and a letter count, showing the first
        /// count cells as prompted. Example: a saved count of 2 for a four-letter word reveals its
        /// first two cells and leaves two for later prompts.
        /// </summary>
        private void MarkExposedPromptedPartOfWord(int boardId)
        {
            var promptedWord = _dbLayer.GetExposedPromptedWord(boardId);
            if (promptedWord == null)
            {
                return;
            }

            var word = promptedWord.Item1;
            var showPromptedLettersCount = promptedWord.Item2;
            if (!_promptedWord.Any() && _cellsByWord.ContainsKey(word))
            {
                _promptedWord = _cellsByWord[word].Values.ToList();
                _promptedPartOfWord = _promptedWord.Take(showPromptedLettersCount).ToList();
                _promptedPartOfWord.ForEach(x => x.SetPrompted());
            }
        }

        /// <summary>
        /// Runs on every size change of the first-level grid but does its work once. It disables
        /// the second and third words with the default colour so only the first word can be traced,
        /// then measures one cell step and starts the first animation.
        /// </summary>
        private void StartHelpManual(object sender, EventArgs e)
        {
            if (_isHelpAnimationLaunched)
            {
                return;
            }

            _cellsByWord[_secondWord].ToList()
                .ForEach(x => x.Value.DisactivateCell(LetterCell.DefaultCellColor));
            _cellsByWord[_thirdWord].ToList()
                .ForEach(x => x.Value.DisactivateCell(LetterCell.DefaultCellColor));

            var grid = sender as Grid;

            if (grid.Children.Any() && !_isHelpAnimationLaunched)
            {
                _isHelpAnimationLaunched = true;
                var cell = (from item in grid.Children.Select(x => x as LetterCell)
                            where item.Letter == 'T' || item.Letter == 'Б'
                            select item).First();

                // The chosen cell's X offset within the grid serves as the finger's travel
                // distance per cell.
                _cellSizePx = cell.X;
                LaunchFirstWordAnimation();
            }
        }

        /// <summary>
        /// Called for each cell the finger enters, and only active, orthogonally adjacent cells
        /// count. A new cell is appended and highlighted. Entering a cell already in the path
        /// removes the last path cell instead, so sliding back from C to B in the path A-B-C leaves
        /// A-B.
        /// </summary>
        public void NextCellChoosed(LetterCell cell)
        {
            if (cell.IsActive && IsCellNeighborToPrev(cell))
            {
                if (!_oneTouchChoosedCells.Contains(cell))
                {
                    _oneTouchChoosedCells.Add(cell);
                    cell.SetChoosedColor();
                }
                else
                {
                    _oneTouchChoosedCells[_oneTouchChoosedCells.Count - 1].ResetColor();
                    _oneTouchChoosedCells.RemoveAt(_oneTouchChoosedCells.Count - 1);
                }
            }
        }

        /// <summary>
        /// Finds both cells' points by reference search over all words and accepts only a step of
        /// one row or one column, with no diagonals. Example: from (2,1) the cells (2,0), (2,2),
        /// (1,1) and (3,1) qualify, but (3,2) does not. The first cell of a drag is always
        /// accepted.
        /// </summary>
        private bool IsCellNeighborToPrev(LetterCell cell)
        {
            if (!_oneTouchChoosedCells.Any())
            {
                return true;
            }

            var cellCoords = _cellsByWord.Values.SelectMany(x => x)
                                          .Where(x => x.Value == cell)
                                          .First().Key;

            var prevCellCoords = _cellsByWord.Values.SelectMany(x => x)
                                              .Where(x => x.Value == _oneTouchChoosedCells.Last())
                                              .First().Key;

            if ((cellCoords.X == prevCellCoords.X && (cellCoords.Y == prevCellCoords.Y + 1
                                                    || cellCoords.Y == prevCellCoords.Y - 1))
                || (cellCoords.Y == prevCellCoords.Y && (cellCoords.X == prevCellCoords.X + 1 
                                                      || cellCoords.X == prevCellCoords.X - 1)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called when the finger lifts. The traced letters are tried first as a whole word, then
        /// as the continuation of the revealed prompt prefix, and a miss resets the highlights. In
        /// every branch the path is cleared and the letters are kept for the repeated-miss check.
        /// </summary>
        public void OnTouchReleased()
        {
            var word = new string(_oneTouchChoosedCells.Select(x => x.Letter).ToArray());

            // test codes
            if (word == "FOASOOGAPWAWRU")
            {
                // Toggles the ads flag both in storage and in the live manager, then reports the
                // new state; like the other fixed sequences here, the word still goes through
                // normal checking afterwards.
                _dbLayer.UpdateIsAdsDisabled(!_adsManager.IsAdsDisabled);
                _adsManager.IsAdsDisabled = !_adsManager.IsAdsDisabled;
                string res = !_adsManager.IsAdsDisabled ? "enabled" : "disabled";
                ShowNotification("Ads " + res + ".");
            }
            else if (word == "GOFLOWAWPARROOSSAUR")
            {
                // Prompt grants are scaled by the PromptsMultiplier preference, which gives 150
                // prompts with the default of 10.
                _gameProgress.AddPrompts(15 * Preferences.Get("PromptsMultiplier", 10));
            }
            else if (word == "GOFLOWAWPARROOSSAURL")
            {
                _gameProgress.AddPoints(50);
            }

            // A direct match still needs the exact cells, because the same letters can appear
            // elsewhere on the board.
            if (_cellsByWord.ContainsKey(word))
            {
                MarkWordFoundIfCellsAreCorrect(word, _oneTouchChoosedCells);
                _prevTouchLetters = word;
                _oneTouchChoosedCells.Clear();
            }
            else
            {
                // The revealed prompt letters come first: with CA revealed and T traced the
                // candidate is CAT, checked against the prompt cells followed by the traced cells.
                var wordUsingHint = new string(_promptedPartOfWord.Select(x => x.Letter).ToArray()) + word;
                if (_cellsByWord.ContainsKey(wordUsingHint))
                {
                    var cellsWithHint = new List<LetterCell>(_promptedPartOfWord);
                    cellsWithHint.AddRange(_oneTouchChoosedCells);

                    MarkWordFoundIfCellsAreCorrect(wordUsingHint, cellsWithHint);
                    _prevTouchLetters = word;
                    _oneTouchChoosedCells.Clear();
                }
                else
                {
                    // The warning appears only when the same miss of two or more letters is
                    // released twice in a row.
                    if (_prevTouchLetters == word && word != "" && word.Length > 1)
                    {
                        ShowNotification(
                            '"' + word + "\" " + AppResources.IsNotPresentAtThisLevel);
                    }
                    _prevTouchLetters = word;
                    _oneTouchChoosedCells.ForEach(x => x.ResetColor());
                    _oneTouchChoosedCells.Clear();
                }
            }
        }

        /// <summary>
        /// Accepts the word only if the given cells are exactly the word's cells, in any order,
        /// compared by reference and by count. Otherwise the current path's highlights are cleared
        /// and the player is asked to try another sequence.
        /// </summary>
        private void MarkWordFoundIfCellsAreCorrect(string word, List<LetterCell> letterCells)
        {
            var wordCells = _cellsByWord[word].Values.ToList();
            if (wordCells.All(letterCells.Contains) && wordCells.Count == letterCells.Count)
            {
                OnWordFound(word, letterCells);
                return;
            }

            _oneTouchChoosedCells.ForEach(x => x.ResetColor());
            ShowNotification(AppResources.TryDifferentSequence);
        }

        /// <summary>
        /// Shared end point for traced and prompted words. It records the word, colours its cells,
        /// clears a matching prompt, saves the word for resumption on regular boards, checks for
        /// completion and advances the first-level help. Errors here go to crash tracking and are
        /// swallowed, and the one-time LateInit still runs afterwards.
        /// </summary>
        private void OnWordFound(string word, List<LetterCell> wordCells)
        {
            try
            {
                _foundWords.Add(word);

                var color = _colorHelper.GetGoodColor();
                wordCells.ForEach(x => x.DisactivateCell(color));

                // Zip pairs cells by position up to the shorter list. With no prompt in progress
                // the check passes and ResetPromptedWords runs on empty lists; with a prompt it
                // passes when the found cells match the prompt cells position by position.
                if (wordCells.Zip(_promptedWord, (fst, snd) => new { fst, snd })
                        .All(x => x.fst.Equals(x.snd)))
                {
                    ResetPromptedWords();
                }

                if (!_isFirstLevel && !_isLevelGenerator)
                {
                    _dbLayer.InsertExposedWord(_boardId, word, color);
                }

                // OnLevelCompleted is async void, so this method carries on once that call reaches
                // its first await.
                if (AllWordsWereFound())
                {
                    OnLevelCompleted();
                }

                // First-level flow: finding the first word enables the second and moves the finger
                // to it, finding the second enables the third, and any other word just stops the
                // finger.
                if (_isFirstLevel)
                {
                    if (word == _firstWord)
                    {
                        _cellsByWord[_secondWord].ToList()
                            .ForEach(x => x.Value.ActivateCell());
                        ResetAnimation();
                        LaunchSecondWordAnimation();
                    }
                    else if (word == _secondWord)
                    {
                        _cellsByWord[_thirdWord].ToList()
                            .ForEach(x => x.Value.ActivateCell());
                        ResetAnimation();
                        LaunchThirdWordAnimation();
                    }
                    else
                    {
                        ResetAnimation();
                    }
                }
            }
            catch (Exception _ex)
            {
                Crashes.TrackError(_ex);
            }

            if (!_isLateInitialized)
            {
                LateInit();
                _isLateInitialized = true;
            }
        }

        private bool AllWordsWereFound()
        {
            if (_foundWords.Count == _cellsByWord.Keys.Count)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resource strings that are null become empty, so the random pick never yields null.
        /// </summary>
        private List<string> _congratulations = new List<string> { AppResources.Congratulations ?? "",
                                                   AppResources.Awesome ?? "",
                                                   AppResources.NiceJob ?? "" };
        /// <summary>
        /// Started from OnWordFound without being awaited. It blocks prompts, drops saved words,
        /// plays a sound if enabled, shows particles and waits 2.5 s. It then hands over to
        /// generator completion, or, for a board not completed before, grants rewards, records
        /// progress and shows the completion popup. Replaying a completed board skips straight to
        /// ads and navigation.
        /// </summary>
        private async void OnLevelCompleted()
        {
            _canUsePrompts = false;
            if (!_isLevelGenerator)
            {
                _dbLayer.DeleteExposedWords(_boardId);
            }

            if (Preferences.Get("SoundEnabled", false))
            {
                _audioService?.LevelCompleted();
            }

            DependencyService.Get<IParticlesEmitter>(DependencyFetchTarget.GlobalInstance).Emit();
            await Task.Delay(PAUSE_AFTER_WIN_MS);

            if (_isLevelGenerator)
            {
                await OnLevelGeneratorLevelCompleted();
                return;
            }

            var themeId = (int)_theme;
            if (!_gameProgress.BoardIdToCompletedStatus[_boardId])
            {
                _achievementsManager.RegisterEvent(Constants.EventType.LevelCompleted);
                // One WordFound event is raised per found word, restored ones included, so
                // achievements count the whole board at once.
                for (int i = 0; i < _foundWords.Count; i++)
                {
                    _achievementsManager.RegisterEvent(Constants.EventType.WordFound);
                }
                _gameProgress.AddPoints(_boardInfo.Prize);
                // Example: PrizePrompts 2 with the default multiplier of 10 grants 20 prompts.
                _gameProgress.AddPrompts(_boardInfo.PrizePrompts * Preferences.Get("PromptsMultiplier", 10));
                // Once this is recorded, the completion-status check above blocks a second payout
                // when the board is replayed.
                _gameProgress.SetBoardCompleted(themeId, _boardId, true);

                if (GetIsAllLevelsInThisThemeCompleted(themeId))
                {
                    _achievementsManager.RegisterEvent(Constants.EventType.ThemeCompleted);
                }

                var congratulation = _congratulations[_rnd.Next(_congratulations.Count)];

                _firebaseAnalyticsService?.LogLevelEnd(_isLevelGenerator ? -1 : _boardId, _isRus);

                // Board 107 also asks for a review: Yes leads to the rating popup, No to the
                // feedback popup, and any other answer to neither.
                if (_boardId == 107)
                {
                    var result = await DisplayAppReviewQuestionNotification();
                    if(result == Popups.EnumOutputType.Yes)
                    {
                        await DisplayRateAppNotification();
                    }
                    else if(result == Popups.EnumOutputType.No)
                    {
                        await DisplayFeedbackNotification();
                    }
                }

                // The popup's extra theme offer appears only while theme 2 is still closed and the
                // points cover its cost from the database.
                var showAnotherThemeButtonAndText =
                    !_gameProgress.ThemeIdToOpenedStatus[2]
                        && _gameProgress.Points >= _dbLayer.GetThemeIdToCost()[2];

                var result2 = await ShowLevelCompletedNotification(
                        congratulation + " " + AppResources.LevelCompleted,
                        _boardInfo.Prize, _boardInfo.PrizePrompts,
                        showAnotherThemeButtonAndText);

                // Choosing themes ends here, skipping both ads and next-board navigation.
                if (result2 == Popups.LevelCompletedOutputType.ToThemes)
                {
                    await _navigation?.PopToRootAsync(animated: true);
                    return;
                }
            }

            // An interstitial needs this board outside the excluded list, the manager's own gate
            // and a loaded ad. The close handler is attached before showing, and navigation goes
            // ahead 1 s after the ad starts.
            if (NeedShowAds() && _adsManager.NeedShowAds && _adsManager.IsInterstitialLoaded)
            {
                _adsManager.InterstitialClosed += _adsManager_InterstitialClosed;
                _adsManager.ShowInterstitial();
                await Task.Delay(PAUSE_AFTER_START_ADS);
            }

            // A null next board, left by LateInit when nothing remains, sends the player to the
            // root page.
            if (_nextBoardId != null)
            {
                await _navigation?.PushAsync(new LevelView(_nextBoardId.Value,
                    (Constants.Theme)_nextThemeId, true, _playMode));
            }
            else
            {
                await _navigation?.PopToRootAsync(animated: true);
            }
        }

        /// <summary>
        /// Detaches itself so each shown interstitial is handled once, then resets the manager's
        /// last shown time.
        /// </summary>
        private void _adsManager_InterstitialClosed()
        {
            _adsManager.InterstitialClosed -= _adsManager_InterstitialClosed;
            _adsManager.ResetLastShownTime();
        }

        /// <summary>
        /// Returns false for a fixed set of early boards, the first level among them, and true for
        /// every other id.
        /// </summary>
        private bool NeedShowAds()
        {
            if (this._boardId == _firstLevelId
                || this._boardId == 102
                || this._boardId == 103
                || this._boardId == 104
                || this._boardId == 105
                || this._boardId == 106
                || this._boardId == 107
                || this._boardId == 201
                || this._boardId == 301
                || this._boardId == 401
                || this._boardId == 501
                || this._boardId == 202
                || this._boardId == 302)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only when every board in the theme's completion map is marked done; it is called
        /// after the current board is set completed.
        /// </summary>
        private bool GetIsAllLevelsInThisThemeCompleted(int themeId)
        {
            return _gameProgress.ThemeIdToBoardIdToCompletedStatus[themeId].All(x => x.Value);
        }

        /// <summary>
        /// Bound to ShowPromptCommand. Each paid use reveals one more letter of a single target
        /// word: a random unfound word normally, or the three fixed words in order on the first
        /// level. The price is taken before the word is chosen, and revealing the last letter
        /// counts the word as found. Without enough balance it offers the shop; exceptions are
        /// tracked with the board id.
        /// </summary>
        private async Task ShowPrompt()
        {
            try
            {
                if (_canUsePrompts)
                {
                    if (_gameProgress.Prompts >= _promptsCostCrystals)
                    {
                        _achievementsManager.RegisterEvent(Constants.EventType.PromptUsed);

                        _gameProgress.SubstractPrompts(_promptsCostCrystals);

                        if (!_promptedWord.Any())
                        {
                            var cellsByWord = _cellsByWord.Where(x => !_foundWords.Contains(x.Key))
                                                         .ToDictionary(x => x.Key, x => x.Value);

                            if (cellsByWord.Count == 0)
                            {
                                return;
                            }

                            if (!_isFirstLevel)
                            {
                                _promptedWord = cellsByWord.ElementAt(_rnd.Next(0, cellsByWord.Count))
                                                          .Value.Values.ToList();
                            }
                            else
                            {
                                if (!_foundWords.Contains(_firstWord))
                                {
                                    _promptedWord = _cellsByWord[_firstWord].Select(x => x.Value).ToList();
                                }
                                else if (!_foundWords.Contains(_secondWord))
                                {
                                    _promptedWord = _cellsByWord[_secondWord].Select(x => x.Value).ToList();
                                }
                                else
                                {
                                    _promptedWord = _cellsByWord[_thirdWord].Select(x => x.Value).ToList();
                                }
                            }
                        }

                        // The next letter to reveal is the one after the revealed prefix. Example:
                        // a three-letter word with two letters shown gives index 2, the last
                        // letter, which completes the word.
                        var index = _promptedPartOfWord.Count;

                        var letterCell = _promptedWord.ElementAt(index);
                        letterCell.SetPrompted();
                        _promptedPartOfWord.Add(letterCell);
                        var wordWithPrompt = new string(_promptedWord.Select(x => x.Letter).ToArray());

                        if (_promptedPartOfWord.Count == _promptedWord.Count)
                        {
                            OnWordFound(wordWithPrompt, _promptedWord);
                            ResetPromptedWords();
                        }
                        else
                        {
                            // Partial progress is saved only for regular boards, so that
                            // MarkExposedPromptedPartOfWord can restore it.
                            if (!_isFirstLevel && !_isLevelGenerator)
                            {
                                _dbLayer.InsertOrUpdateExposedPromptedWord(_boardId,
                                    wordWithPrompt, _promptedPartOfWord.Count);
                            }
                        }

                        _firebaseAnalyticsService?.LogPromptUsed(_isLevelGenerator ? -1 : _boardId, _gameProgress.Prompts);
                    }
                    else
                    {
                        var clickResult = await ShowAskNotification(
                            AppResources.OutOfHints);

                        if (clickResult != null && clickResult.Item1 == EnumOutputType.Yes)
                        {
                            await _navigation?.PushAsync(new ShopView());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> {
                            { "boardId", _boardId.ToString() }};
                Crashes.TrackError(ex, properties);
            }
        }

        /// <summary>
        /// Ends the current prompt and removes its saved record on regular boards.
        /// </summary>
        private void ResetPromptedWords()
        {
            if (!_isFirstLevel && !_isLevelGenerator)
            {
                _dbLayer.DeleteExposedPrompts(_boardId);
            }

            _promptedPartOfWord.Clear();
            _promptedWord.Clear();
        }

        // notification system
        private async void ShowNotification(string text)
        {
            // ShowNotification is async void, so callers carry on without waiting for the popup to
            // close.
            var popup = new DisplayAlertView(AppResources.Notification, text, EnumInputType.Ok);
            await PopupNavigation.Instance.PushAsync(popup, true);
            await popup.PopupClosedTask;
        }

        /// <summary>
        /// Returns the button choice paired with a string; ShowPrompt acts only on a non-null Yes.
        /// </summary>
        private async Task<Tuple<EnumOutputType, string>> ShowAskNotification(string text)
        {
            var popup = new DisplayAlertView(AppResources.Notification, text, EnumInputType.YesNo);
            await PopupNavigation.Instance.PushAsync(popup, true);
            return await popup.PopupClosedTask;
        }

        /// <summary>
        /// The next-level button is requested only when no next board was chosen and the board is
        /// not generated; the theme offer flag is passed twice, for the button and the text.
        /// </summary>
        private async Task<LevelCompletedOutputType> ShowLevelCompletedNotification(string text,
            int coinsReward, int promptsReward, bool showAnotherThemeButtonAndText)
        {
            var showNextLevelButton = _nextBoardId == null && !_isLevelGenerator;

            var popup = new LevelCompletedPopupView(
                text, coinsReward, promptsReward, !_isLevelGenerator,
                _rewardedVideoManager, showAnotherThemeButtonAndText,
                showAnotherThemeButtonAndText, showNextLevelButton, _isLevelGenerator);

            await PopupNavigation.Instance.PushAsync(popup, true);
            return await popup.PopupClosedTask;
        }

        /// <summary>
        /// This method and the two below each push a popup and wait until it closes, so
        /// OnLevelCompleted proceeds through them one at a time.
        /// </summary>
        private async Task<EnumOutputType> DisplayAppReviewQuestionNotification()
        {
            var popup = new DisplayAppReviewQuestionView();
            await PopupNavigation.Instance.PushAsync(popup, true);
            return await popup.PopupClosedTask;
        }

        private async Task DisplayFeedbackNotification()
        {
            var popup = new DisplayFeedbackView();
            await PopupNavigation.Instance.PushAsync(popup, true);
            await popup.PopupClosedTask;
        }

        private async Task DisplayRateAppNotification()
        {
            var popup = new DisplayRateAppView();
            await PopupNavigation.Instance.PushAsync(popup, true);
            await popup.PopupClosedTask;
        }

        #region Help animation

        /// <summary>
        /// First help step: the finger starts at the top-left cell and slides two cells, right for
        /// Russian and down for English, over the first 60% of each 3.4 s loop, which is 2040 ms.
        /// It then pauses until 70% and stays hidden for the rest, repeating until ResetAnimation
        /// aborts it by name.
        /// </summary>
        private void LaunchFirstWordAnimation()
        {
            Action<Image, double> actionFinger;
            if (_isRus)
            {
                actionFinger = (fingerImage, v) => fingerImage.TranslationX = v;
            }
            else
            {
                actionFinger = (fingerImage, v) => fingerImage.TranslationY = v;
            }

            BoardGrid.Children.Add(_fingerImage, 0, 0);

            _helpAnimation = new Animation();
            _helpAnimation.Add(0, 0.6, new Animation(v =>
            {
                _fingerImage.IsVisible = true;
                actionFinger.Invoke(_fingerImage, v);
            }, startValue: 0, endValue: _cellSizePx * 2));

            _helpAnimation.Add(0.6, 0.7, new Animation(v =>
            {
            }, startValue: 0, endValue: 0));

            _helpAnimation.Add(0.7, 1, new Animation(v =>
            {
                _fingerImage.IsVisible = false;
            }, startValue: 0, endValue: 0));

            // A rate of 16 requests a frame about every 16 ms, and a repeat callback that returns
            // true loops the animation without end.
            _helpAnimation.Commit(BoardGrid, _animationName, rate: 16, length: (uint)_animationDuration,
                                    easing: Easing.Linear, finished: (v, c) => { },
                                    repeat: () => true);
        }

        /// <summary>
        /// Second help step: the finger is placed at column 1, row 1 for Russian or column 2, row 0
        /// for English, then moves one cell left and then one cell down, each over 30% of the loop.
        /// </summary>
        private void LaunchSecondWordAnimation()
        {
            var column = _isRus ? 1 : 2;
            var row = _isRus ? 1 : 0;
            BoardGrid.Children.Add(_fingerImage, column, row);

            _helpAnimation = new Animation();
            _helpAnimation.Add(0, 0.3, new Animation(v =>
            {
                _fingerImage.IsVisible = true;
                _fingerImage.TranslationX = v;
                _fingerImage.TranslationY = 0;
            }, startValue: 0, endValue: -_cellSizePx));

            _helpAnimation.Add(0.3, 0.6, new Animation(v =>
            {
                _fingerImage.TranslationY = v;
            }, startValue: 0, endValue: _cellSizePx));

            _helpAnimation.Add(0.6, 0.7, new Animation(v =>
            {
            }, startValue: 0, endValue: 0));

            _helpAnimation.Add(0.7, 1, new Animation(v =>
            {
                _fingerImage.IsVisible = false;
            }, startValue: 0, endValue: 0));

            _helpAnimation.Commit(BoardGrid, _animationName, rate: 16, length: (uint)_animationDuration,
                                    easing: Easing.Linear, finished: (v, c) => { },
                                    repeat: () => true);
        }

        /// <summary>
        /// Third help step: from column 2, row 1 the finger moves one cell down, then one cell
        /// left.
        /// </summary>
        private void LaunchThirdWordAnimation()
        {
            BoardGrid.Children.Add(_fingerImage, 2, 1);

            _helpAnimation = new Animation();
            _helpAnimation.Add(0, 0.3, new Animation(v =>
            {
                _fingerImage.IsVisible = true;
                _fingerImage.TranslationY = v;
                _fingerImage.TranslationX = 0;
            }, startValue: 0, endValue: _cellSizePx));

            _helpAnimation.Add(0.3, 0.6, new Animation(v =>
            {
                _fingerImage.TranslationX = v;
            }, startValue: 0, endValue: -_cellSizePx));

            _helpAnimation.Add(0.6, 0.7, new Animation(v =>
            {
            }, startValue: 0, endValue: 0));

            _helpAnimation.Add(0.7, 1, new Animation(v =>
            {
                _fingerImage.IsVisible = false;
            }, startValue: 0, endValue: 0));

            _helpAnimation.Commit(BoardGrid, _animationName, rate: 16, length: (uint)_animationDuration,
                                    easing: Easing.Linear, finished: (v, c) => { },
                                    repeat: () => true);
        }

        /// <summary>
        /// Stops the named animation and takes the finger off the grid, so the next step can add it
        /// at its own cell.
        /// </summary>
        private void ResetAnimation()
        {
            BoardGrid.AbortAnimation(_animationName);
            BoardGrid.Children.Remove(_fingerImage);
        }
        #endregion
        #endregion
        #region Level_generator

        // variables
        private WordsChoosing _wordsChoosingAlgo;
        /// <summary>
        /// Choices offered for both board dimensions in generator mode.
        /// </summary>
        public List<string> AvaliableDimsToGen { get; set; }
        private int _columnsAmount;
        /// <summary>
        /// Bound as text; values that do not parse as integers are ignored and the previous size
        /// stays.
        /// </summary>
        public string ColumnsAmount
        {
            get => _columnsAmount.ToString();
            set
            {
                if (int.TryParse(value, out int val))
                {
                    if (val != _columnsAmount)
                    {
                        _columnsAmount = val;
                        NotifyPropertyChanged(nameof(ColumnsAmount));
                    }
                }
            }
        }

        private int _rowsAmount;
        public string RowsAmount
        {
            get => _rowsAmount.ToString();
            set
            {
                if (int.TryParse(value, out int val))
                {
                    if (val != _rowsAmount)
                    {
                        _rowsAmount = val;
                        NotifyPropertyChanged(nameof(RowsAmount));
                    }
                }
            }
        }
        public bool IsHelpButtonVisible { get; set; }

        // viewmodel part
        public ICommand GenerateLevelCommand { get; set; }

        /// <summary>
        /// Called from Init in generator mode. It sets the flag first so later saves and rewards
        /// follow generator rules, and defaults the board to 3 by 3.
        /// </summary>
        public void InitLevelGenerator()
        {
            _isLevelGenerator = true;
            _wordsChoosingAlgo = new WordsChoosing();
            AvaliableDimsToGen = new List<string>() { "3", "4", "5", "6", "7" };
            RowsAmount = AvaliableDimsToGen.First();
            ColumnsAmount = AvaliableDimsToGen.First();
            NotifyPropertyChanged(nameof(AvaliableDimsToGen));
            NotifyPropertyChanged(nameof(RowsAmount));
            NotifyPropertyChanged(nameof(ColumnsAmount));
        }

        /// <summary>
        /// Bound to GenerateLevelCommand. Builds a new board from words of completed boards, sized
        /// for rows times columns cells; for example, 4 by 5 asks the chooser to fill 20 cells. It
        /// then clears found words, path and prompt and lays out a fresh grid whose board info has
        /// id -1, a 1-point prize and no prize prompts.
        /// </summary>
        private void GenerateLevel()
        {
            var words = _dbLayer.GetWordsFromCompletedBoards();
            var wordsForBoard = _wordsChoosingAlgo.ChooseWords(_columnsAmount * _rowsAmount, words);

            _colorHelper = new ColorHelper(wordsForBoard.Count);
            _cellsByWord = FillCells(wordsForBoard);

            _foundWords.Clear();
            _oneTouchChoosedCells.Clear();
            ResetPromptedWords();

            _boardInfo = new BoardInfo()
            {
                BoardId = -1,
                ThemeId = -1,
                Columns = _columnsAmount,
                Rows = _rowsAmount,
                Prize = 1,
                PrizePrompts = 0,
                IsOpened = true,
                IsCompleted = false
            };

            AddCellsToBoard();

            IsHelpButtonVisible = true;
            NotifyPropertyChanged(nameof(IsHelpButtonVisible));
            _canUsePrompts = true;
        }

        private Dictionary<string, Dictionary<Point, LetterCell>> FillCells(List<string> words)
        {
            var algo = new GridFillAlgorithm(words, _columnsAmount, _rowsAmount);
            return algo.GetFilledCells();
        }

        /// <summary>
        /// Shows a plain completion popup, then grants the prize and clears the found words; the
        /// board stays on screen until another one is generated.
        /// </summary>
        private async Task OnLevelGeneratorLevelCompleted()
        {
            await ShowLevelCompletedNotification(
                AppResources.LevelCompleted,
                _boardInfo.Prize, _boardInfo.PrizePrompts, false);

            _achievementsManager.RegisterEvent(Constants.EventType.GeneratedLevelCompleted);
            _gameProgress.AddPoints(_boardInfo.Prize);
            _gameProgress.AddPrompts(_boardInfo.PrizePrompts * Preferences.Get("PromptsMultiplier", 10));

            _foundWords.Clear();
        }

        #endregion

        #region Common_binding_storage

        // logic
        private void _gameProgress_PropertyChanged(object sender, PropertyChangedEventArgs e) =>
            NotifyPropertyChanged(e.PropertyName);

        /// <summary>
        /// AddCellsToBoard replaces the whole grid, and the change notice lets the view attach the
        /// new one.
        /// </summary>
        private Grid _boardGrid;
        public Grid BoardGrid
        {
            get => _boardGrid;
            set
            {
                if (value != _boardGrid)
                {
                    _boardGrid = value;
                    NotifyPropertyChanged(nameof(BoardGrid));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name when none is passed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Re-raises every progress change from this view model under the same property name.
        /// </summary>
        public override void Subscribe()
        {
            _gameProgress.PropertyChanged += _gameProgress_PropertyChanged;
        }

        /// <summary>
        /// The null checks let this run before a board or progress exists; it also removes the
        /// first-level layout handler.
        /// </summary>
        public override void Unsubscribe()
        {
            if (_gameProgress != null)
            {
                _gameProgress.PropertyChanged -= _gameProgress_PropertyChanged;
            }
            if (BoardGrid != null)
            {
                BoardGrid.SizeChanged -= StartHelpManual;
            }
        }

        #endregion
    }
}
