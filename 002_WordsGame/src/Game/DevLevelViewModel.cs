/*
 * Generates word-search boards for a developer screen and stores them through DbLayer. Load asks
 * WordsChoosing for words, and GridFillAlgorithm places them into a map from each word to its cell
 * positions. RefreshBoard lays those cells into a new Xamarin.Forms Grid, and ColorWords tints
 * every word so its layout is visible. SaveBoardCommand writes the positions together with the
 * prize, cost and theme fields, moves to the next board id and generates a new board.
 * NextCellChoosed and OnTouchReleased share the ordered selection list: they build a path of
 * orthogonally adjacent cells during a touch and check it against the placed words when the touch
 * ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using WordsGame.Algo;
using WordsGame.DataBase;
using WordsGame.Extensions;
using Xamarin.Forms;

namespace WordsGame.Game
{
    public class DevLevelViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Maps each word to its cells, keyed by grid position (X is the column, Y the row). It is
        /// rebuilt on every Load and used both for drawing and for looking up a cell's position.
        /// </summary>
        private Dictionary<string, Dictionary<Point, LetterCell>> _cellsByWord;
        private List<string> _foundWords;
        /// <summary>
        /// Cells picked during the current touch, in touch order; emptied on each release and on
        /// Load.
        /// </summary>
        private List<LetterCell> _oneTouchChoosedCells;
        private DbLayer _dbLayer;
        private WordsChoosing _wordsChoosingAlgo;
        private List<string> _words;
        private ColorHelper _colorHelper;

        public DevLevelViewModel()
        {
            // DbLayer comes from the TinyIoC container, so it must be registered before this view
            // model is created.
            _dbLayer = TinyIoC.TinyIoCContainer.Current.Resolve<DbLayer>();
            _wordsChoosingAlgo = new WordsChoosing();
            _colorHelper = new ColorHelper(12);

            // Columns and rows are set through the string properties first because Prize and Load
            // both read the parsed counts; with 5 by 5 the prize starts at 25.
            ColumnsAmount = "5";
            RowsAmount = "5";
            Theme = "Science";
            Cost = "0";
            Prize = (int.Parse(ColumnsAmount) * int.Parse(RowsAmount)).ToString();
            PrizePrompts = "1";
            // New boards are numbered one above the highest stored id, e.g. 41 when the largest is
            // 40.
            var nextId = _dbLayer.GetMaximumBoardId() + 1;
            BoardId = nextId.ToString();

            Load();

            RefreshBoardCommand = new Command(() =>
            {
                Load();
            });

            SaveBoardCommand = new Command(() =>
            {
                // The current words are passed to RemoveWords before the board is inserted.
                _wordsChoosingAlgo.RemoveWords(_words);
                // Only positions are stored: each word maps to its points in the order its inner
                // dictionary enumerates them, which is the same order OnTouchReleased compares
                // against.
                var cellsByWord = _cellsByWord.ToDictionary(x => x.Key, x => x.Value.Select(y => y.Key).ToList());
                _dbLayer.InsertWordsForBoard(_boardId, _columnsAmount, _rowsAmount, _prize, _prizePrompts, Theme, _cost, cellsByWord);
                // The next id is derived from the id just saved, so a hand-edited BoardId carries
                // on from the edited value.
                var nextId = _boardId + 1;
                BoardId = nextId.ToString();
                Load();
            });
        }

        private void Load()
        {
            // The requested amount equals the cell count, e.g. 25 for a 5 by 5 grid; null is
            // passed as the second argument.
            _words = _wordsChoosingAlgo.ChooseWords(_columnsAmount * _rowsAmount, null);

            _foundWords = new List<string>();
            _oneTouchChoosedCells = new List<LetterCell>();

            _cellsByWord = FillCells(_words);
            
            RefreshBoard();
            ColorWords();
        }

        private Dictionary<string, Dictionary<Point, LetterCell>> FillCells(List<string> words)
        {
            var algo = new GridFillAlgorithm(words, _columnsAmount, _rowsAmount);
            return algo.GetFilledCells();
        }

        private void RefreshBoard()
        {
            // A fresh Grid replaces the old one, so the BoardGrid setter raises PropertyChanged
            // and bound views pick up the new board.
            BoardGrid = new Grid();
            BoardGrid.ColumnSpacing = 0.5;
            BoardGrid.RowSpacing = 0.5;

            for (int i = 0; i < _columnsAmount; i++)
            {
                // Star sizing gives every column and row an equal share of the available space.
                BoardGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            }

            for (int i = 0; i < _rowsAmount; i++)
            {
                BoardGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            }

            foreach (var kvpWord in _cellsByWord)
            {
                foreach (var kvpCell in kvpWord.Value)
                {
                    // Grid.Children.Add takes the column and then the row, so X places the column
                    // and Y the row; the cells of all words are added from the one map.
                    BoardGrid.Children.Add(kvpCell.Value, (int)kvpCell.Key.X, (int)kvpCell.Key.Y);
                }
            }
        }

        public void NextCellChoosed(LetterCell cell)
        {
            // Inactive cells and cells not adjacent to the last pick are ignored; the first cell
            // of a touch passes because the selection is empty.
            if (cell.IsActive && IsCellNeighborToPrev(cell))
            {
                if (!_oneTouchChoosedCells.Contains(cell))
                {
                    _oneTouchChoosedCells.Add(cell);
                    cell.SetChoosedColor();
                }
                else
                {
                    // Touching an already picked cell undoes only the most recent pick. A cell is
                    // never its own neighbor, so this branch is reached by stepping back onto an
                    // earlier adjacent cell: going A, B, C and then back to B drops C.
                    _oneTouchChoosedCells[_oneTouchChoosedCells.Count - 1].ResetColor();
                    _oneTouchChoosedCells.RemoveAt(_oneTouchChoosedCells.Count - 1);
                }
            }
        }

        private bool IsCellNeighborToPrev(LetterCell cell)
        {
            if (!_oneTouchChoosedCells.Any())
            {
                return true;
            }
            // Positions are found by scanning every placed cell, and First throws if the cell is
            // not on the board.
            var thisCellPosition = _cellsByWord.Values.SelectMany(x => x).First(x => x.Value == cell).Key;
            var prevCell = _oneTouchChoosedCells.Last();
            var prevCellPosition = _cellsByWord.Values.SelectMany(x => x).First(x => x.Value == prevCell).Key;

            // Only orthogonal steps count: from (2,3), the cells (2,2), (2,4), (1,3) and (3,3)
            // pass, while the diagonal (3,4) and (2,3) itself fail.
            if ((thisCellPosition.X == prevCellPosition.X && (thisCellPosition.Y == prevCellPosition.Y + 1 || thisCellPosition.Y == prevCellPosition.Y - 1)) ||
                (thisCellPosition.Y == prevCellPosition.Y && (thisCellPosition.X == prevCellPosition.X + 1 || thisCellPosition.X == prevCellPosition.X - 1)))
                return true;

            return false;
        }

        public bool OnTouchReleased()
        {
            // The letters of the picked cells, in touch order, form the candidate word.
            var word = new string(_oneTouchChoosedCells.Select(x => x.Letter).ToArray());
            if (_cellsByWord.ContainsKey(word))
            {
                // Matching letters is not enough: each picked cell must be the very cell stored
                // for that word, in the same order, so the same letters traced through other cells
                // are rejected. Zip stops at the shorter sequence.
                var coincidence = _cellsByWord[word].Values.ToList().Zip(_oneTouchChoosedCells, (fst, snd) => new { fst, snd }).All(x => x.fst.Equals(x.snd));
                if (coincidence)
                {
                    _foundWords.Add(word);

                    // The found word gets a random RGB color, with each channel in 0 to 255, and
                    // its cells are deactivated with that color.
                    var r = new Random();
                    var wordColor = Color.FromRgb(r.Next(256), r.Next(256), r.Next(256));
                    _oneTouchChoosedCells.ForEach(x => x.DisactivateCell(wordColor));
                    _oneTouchChoosedCells = new List<LetterCell>();
                    return true;
                }
            }
            // On a mismatch every picked cell gets its color back and the selection is cleared;
            // false tells the caller nothing was found.
            _oneTouchChoosedCells.ForEach(x => { x.ResetColor(); });
            _oneTouchChoosedCells = new List<LetterCell>();

            return false;
        }

        private void ColorWords()
        {
            foreach (var kvp in _cellsByWord)
            {
                // Each word takes its own color from the helper, and the palette is reset after
                // all words so the next Load starts from it again.
                var color = _colorHelper.GetGoodColor();
                kvp.Value.Values.ToList().ForEach(x => { x.DisactivateCell(color); });
            }

            _colorHelper.ResetPalette();
        }

        public Grid BoardGrid
        {
            get => _boardGrid;
            set
            {
                if (value != _boardGrid)
                {
                    _boardGrid = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private Grid _boardGrid;

        /// <summary>
        /// String-typed so it can bind to text entry. Text that is not an integer, or that equals
        /// the current value, is ignored without a notification; the other numeric properties below
        /// follow the same pattern.
        /// </summary>
        public string ColumnsAmount
        {
            get => _columnsAmount.ToString();
            set
            {
                int newValue;
                if (int.TryParse(value, out newValue) && newValue != _columnsAmount)
                {
                    _columnsAmount = newValue;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _columnsAmount;

        public string RowsAmount
        {
            get => _rowsAmount.ToString();
            set
            {
                int newValue;
                if (int.TryParse(value, out newValue) && newValue != _rowsAmount)
                {
                    _rowsAmount = newValue;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _rowsAmount;

        public string Theme
        {
            get => _theme;
            set
            {
                if (value != _theme)
                {
                    _theme = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private string _theme;

        public string BoardId
        {
            get => _boardId.ToString();
            set
            {
                int newValue;
                if (int.TryParse(value, out newValue) && newValue != _boardId)
                {
                    _boardId = newValue;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _boardId;

        public string Prize
        {
            get => _prize.ToString();
            set
            {
                int newValue;
                if (int.TryParse(value, out newValue) && newValue != _prize)
                {
                    _prize = newValue;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _prize;

        public string PrizePrompts
        {
            get => _prizePrompts.ToString();
            set
            {
                int newValue;
                if (int.TryParse(value, out newValue) && newValue != _prizePrompts)
                {
                    _prizePrompts = newValue;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _prizePrompts;

        public string Cost
        {
            get => _cost.ToString();
            set
            {
                int newValue;
                if (int.TryParse(value, out newValue) && newValue != _cost)
                {
                    _cost = newValue;
                    NotifyPropertyChanged();
                }
            }
        }
        private int _cost;

        public ICommand RefreshBoardCommand { get; set; }
        public ICommand SaveBoardCommand { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this without
        /// arguments.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
