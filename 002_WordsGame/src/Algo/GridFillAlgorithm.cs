/*
 * Places a list of words on a columns-by-rows grid, each word as a path of orthogonally adjacent
 * cells with one letter per cell and no shared cells. GetFilledCells restarts TryFillGrid from an
 * empty result up to 10,000 times. TryFillGrid places words in list order and retries each from
 * different start cells through TryAddWord. Every cell choice goes through ChooseNextCell, which
 * rejects a cell if taking it would split the remaining empty cells into disconnected pieces,
 * checked by a recursive flood fill. The state shared across these calls is _filledLettersByWord,
 * which GetEmptyCells reads to find the cells already taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WordsGame.Game;
using Xamarin.Forms;

namespace WordsGame.Algo
{
    public class GridFillAlgorithm : IGridFillAlgorithm
    {
        private List<String> _words;
        public int ROW_AMOUNT;
        public int COLUMN_AMOUNT;
        private Dictionary<Point, LetterCell> _filledCells;
        /// <summary>
        /// Result map from word to its cells, each point holding the letter placed there; being
        /// keyed by word, a word listed twice replaces its earlier cells, which then count as empty
        /// again.
        /// </summary>
        private Dictionary<String, Dictionary<Point, LetterCell>> _filledLettersByWord;
        private Random _random;

        public GridFillAlgorithm(List<String> words, Int32 columns, Int32 rows)
        {
            COLUMN_AMOUNT = columns;
            ROW_AMOUNT = rows;
            _random = new Random();
            _filledLettersByWord = new Dictionary<String, Dictionary<Point, LetterCell>>();
            _words = words;
        }

        public Dictionary<String, Dictionary<Point, LetterCell>> GetFilledCells()
        {
            var isFilled = false;
            var MAX_ATTEMPTS_AMOUNT = 10000;
            var attemptNumber = 0;

            // Post-increment: if all 10,000 attempts fail, the check runs once more at 10,000 and
            // leaves 10,001, which the test below catches; success on the last attempt leaves
            // exactly 10,000.
            while (!isFilled && attemptNumber++ < MAX_ATTEMPTS_AMOUNT)
            {
                // Each attempt starts from an empty grid so cells from a failed attempt do not
                // linger.
                _filledLettersByWord = new Dictionary<String, Dictionary<Point, LetterCell>>();
                isFilled = TryFillGrid();
            }

            if (attemptNumber > MAX_ATTEMPTS_AMOUNT)
            {
                throw new Exception("Unable to fill grid with words");
            }

            return _filledLettersByWord;
        }

        public Boolean TryFillGrid()
        {
            // Words are placed in list order; a word that cannot be placed fails the whole
            // attempt.
            foreach(var word in _words)
            {
                // Candidate start cells for this word; TryAddWord shrinks this same list on every
                // failure, so the loop ends either with the word placed or with no starts left.
                var emptyCells = GetEmptyCells();
                var wordAdded = false;
                while(!wordAdded)
                {
                    if(!emptyCells.Any())
                    {
                        return false;
                    }

                    wordAdded = TryAddWord(word, emptyCells);
                }
            }

            return true;
        }

        /// <summary>
        /// Tries one random path for the word: the start comes from goodStartCells, and each later
        /// letter goes to a random empty neighbour of the previous cell, accepted only if the empty
        /// cells stay connected. Success records the cells in _filledLettersByWord; failure shrinks
        /// goodStartCells so the caller's loop makes progress.
        /// </summary>
        public Boolean TryAddWord(String word, List<Point> goodStartCells)
        {
            // An empty word still picks a start cell, but Zip pairs no letters, so it is recorded
            // with no cells.
            var letters = word.ToCharArray().ToList();
            var selectedPoints = new List<Point>();
            var emptyCells = GetEmptyCells();
            var firstCell = ChooseNextCell(emptyCells, goodStartCells);
            if (firstCell == null)
            {
                // No start cell keeps the empty area connected, so the caller's list is emptied,
                // which ends its retry loop and fails the attempt.
                goodStartCells.Clear();
                return false;
            }
            selectedPoints.Add(firstCell.Value);
            var chooseFailed = false;
            var currentCell = firstCell.Value;

            foreach (var letter in letters.Skip(1))
            {
                // The previous cell leaves the local copy so the path cannot revisit it and the
                // connectivity check treats it as filled.
                emptyCells.Remove(currentCell);
                var availablePoints = GetAvaliableNeighborCells(currentCell, emptyCells);
                if (availablePoints.Any())
                {
                    var nextCell = ChooseNextCell(emptyCells, availablePoints);
                    if (nextCell == null)
                    {
                        chooseFailed = true;
                        break;
                    }
                    selectedPoints.Add(nextCell.Value);
                    currentCell = nextCell.Value;
                }
                else
                {
                    chooseFailed = true;
                    break;
                }
            }            

            if(chooseFailed)
            {
                // Only this start is dropped and other starts remain for the next try; a failure
                // caused by a later choice also discards this start.
                goodStartCells.Remove(firstCell.Value);
                return false;
            }

            // Pairs the i-th letter with the i-th chosen point; e.g. "ABC" along (0,0),(1,0),(1,1)
            // gives (0,0)→A, (1,0)→B, (1,1)→C.
            var letterCellByPoint = letters.Zip(selectedPoints, (letter, cellPoint) => new KeyValuePair<Point, LetterCell>(cellPoint, new LetterCell() { Letter = letter })).ToDictionary(x => x.Key, x => x.Value);
            _filledLettersByWord[word] = letterCellByPoint;
            return true;
        }

        /// <summary>
        /// Draws random candidates and returns the first one whose removal leaves the rest of
        /// emptyCells as one connected region; a rejected candidate is put back and dropped from
        /// the copy of candidates. Returns null when none qualify, and neither input list is
        /// changed.
        /// </summary>
        public Point? ChooseNextCell(List<Point> emptyCells, List<Point> cellsForChoose)
        {
            var appropriateCells = new List<Point>(cellsForChoose);
            if(!appropriateCells.Any())
            {
                return null;
            }

            var chooseAttempt = appropriateCells[_random.Next(appropriateCells.Count)];
            var updatedCells = new List<Point>(emptyCells);
            updatedCells.Remove(chooseAttempt);
            // Example: on a one-column, three-row grid with every cell empty, taking (0,1) leaves
            // (0,0) and (0,2) apart, so only an end cell can be returned.
            while (!IsAllEmptyCellsConnected(updatedCells))
            {
                updatedCells.Add(chooseAttempt);
                appropriateCells.Remove(chooseAttempt);
                if (!appropriateCells.Any())
                {
                    return null;
                }
                chooseAttempt = appropriateCells[_random.Next(appropriateCells.Count)];
                updatedCells.Remove(chooseAttempt);
            }

            return chooseAttempt;
        }

        /// <summary>
        /// Flood-fills from the first listed empty cell and compares the number of cells reached
        /// with the list's count, so duplicates in emptyCells would make this false; an empty list
        /// counts as connected.
        /// </summary>
        public Boolean IsAllEmptyCellsConnected(List<Point> emptyCells)
        {
            var connectedCells = new List<Point>();
            var firstPoint = GetFirstEmptyPoint(emptyCells);
            if(firstPoint == null)
            {
                return true;
            }
            var currentPoint = firstPoint.Value;
            AddNeighborsToConnectedCells(currentPoint, connectedCells, emptyCells);

            if (connectedCells.Count == emptyCells.Count)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Depth-first fill: each call adds the cell if it is new, then recurses into its
        /// neighbours that are in appropriateCells, so recursion depth can grow with the region's
        /// size.
        /// </summary>
        public void AddNeighborsToConnectedCells(Point cell, List<Point> connectedCells, List<Point> appropriateCells)
        {
            if(connectedCells.Contains(cell))
            {
                return;
            }

            connectedCells.Add(cell);
            var neighborCells = GetAvaliableNeighborCells(cell, appropriateCells);
            foreach(var neighborCell in neighborCells)
            {
                AddNeighborsToConnectedCells(neighborCell, connectedCells, appropriateCells);
            }
        }

        /// <summary>
        /// Only negative coordinates are skipped here; neighbours past the right or bottom edge are
        /// dropped because they are not in appropriateCells.
        /// </summary>
        public List<Point> GetAvaliableNeighborCells(Point cell, List<Point> appropriateCells)
        {
            var avaliableCells = new List<Point>();
            var allNeighborCells = new List<Point>();
            allNeighborCells.Add(new Point(cell.X, cell.Y + 1));
            allNeighborCells.Add(new Point(cell.X + 1, cell.Y));
            if (cell.X - 1 >= 0)
            {
                allNeighborCells.Add(new Point(cell.X - 1, cell.Y));
            }
            if (cell.Y - 1 >= 0)
            {
                allNeighborCells.Add(new Point(cell.X, cell.Y - 1));
            }

            foreach(var neighborCell in allNeighborCells)
            {
                if(appropriateCells.Contains(neighborCell))
                {
                    avaliableCells.Add(neighborCell);
                }
            }

            return avaliableCells;
        }

        public Point? GetFirstEmptyPoint(List<Point> emptyCells)
        {
            if(!emptyCells.Any())
            {
                return null;
            }

            return emptyCells.First();
        }

        /// <summary>
        /// Scans columns then rows, so (0,0) comes first when it is free; this order fixes where
        /// IsAllEmptyCellsConnected starts its fill.
        /// </summary>
        public List<Point> GetEmptyCells()
        {
            var filledCellPoints = _filledLettersByWord.Values.SelectMany(x => x.Keys).ToList();
            var emptyPoints = new List<Point>();
            for (int x = 0; x < COLUMN_AMOUNT; x++)
            {
                for (int y = 0; y < ROW_AMOUNT; y++)
                {
                    var cellPoint = new Point(x, y);
                    if(filledCellPoints.Contains(cellPoint))
                    {
                        continue;
                    }

                    emptyPoints.Add(cellPoint);
                }
            }

            return emptyPoints;
        }
    }
}
