/*
 * Holds the player's points and prompts and the opened and completed flags of themes and boards.
 * These are loaded from DbLayer and kept in memory as ObservableDictionary maps for binding.
 * ReInitGameProgress reloads everything and builds two derived maps of boards that are opened but
 * not completed, one flat and one grouped by theme. Each mutator updates the in-memory maps,
 * raises PropertyChanged for the affected names and writes the change through DbLayer.
 * ThemeIdToCompletedStatus is computed on each read from the opened and completed maps.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using XamarinUniversity.Infrastructure;
using WordsGame.DataBase;

namespace WordsGame.Game
{
    public class GameProgress : INotifyPropertyChanged
    {
        private DbLayer _dbLayer;

        public GameProgress()
        {
            ReInitGameProgress();
        }

        public void ReInitGameProgress()
        {
            // Resolved here rather than in the constructor, so each reinit uses the container's
            // current DbLayer.
            _dbLayer = TinyIoC.TinyIoCContainer.Current.Resolve<DbLayer>();

            var gamePoints = _dbLayer.GetGamePoints();

            Points = gamePoints.Points;
            Prompts = gamePoints.Prompts;

            // Theme id to is opened status dictionary:
            ThemeIdToOpenedStatus = new ObservableDictionary<int, bool>(_dbLayer.GetThemeIdToOpenedStatus());

            // Theme id to Board id to is opened status dictionary:
            ThemeIdToBoardIdToOpenedStatus = _dbLayer.GetThemeIdToBoardIdToOpenedStatus()
                .ToDictionary(x => x.Key, x => new ObservableDictionary<int, bool>(x.Value));

            // Maps every board id, across all themes, to its completed flag; the derived maps
            // below index it by board id.
            BoardIdToCompletedStatus = new ObservableDictionary<int, bool>(_dbLayer.GetBoardIdToCompleted());

            // Theme id to Board id to is completed status dictionary:
            ThemeIdToBoardIdToCompletedStatus = _dbLayer.GetThemeIdToBoardIdToCompletedStatus()
                .ToDictionary(x => x.Key, x => new ObservableDictionary<int, bool>(x.Value));
            
            // Flattens every theme's boards into one map whose value is opened and not completed,
            // so opened true with completed false gives true. A board missing from
            // BoardIdToCompletedStatus throws, and a board id listed under two themes makes
            // ToDictionary throw.
            BoardIdToOpenedNotCompleted = new ObservableDictionary<int, bool>(ThemeIdToBoardIdToOpenedStatus.SelectMany(x => x.Value.Select(boardToOpened => new KeyValuePair<int, bool>(boardToOpened.Key, boardToOpened.Value && !BoardIdToCompletedStatus[boardToOpened.Key]))).ToDictionary(x => x.Key, x => x.Value));
            // Starts each theme's map as a copy of its opened flags in new inner dictionaries, so
            // later writes leave ThemeIdToBoardIdToOpenedStatus untouched; the loop then clears
            // the completed boards.
            ThemeIdToBoardIdToOpenedNotCompleted = new Dictionary<int, ObservableDictionary<int, bool>>(ThemeIdToBoardIdToOpenedStatus.ToDictionary(x => x.Key, x => new ObservableDictionary<int, bool>(x.Value.ToDictionary(z => z.Key, z => z.Value))));
            foreach (var themeToCompleted in ThemeIdToBoardIdToCompletedStatus)
            {
                var themeId = themeToCompleted.Key;
                foreach (var boardId in themeToCompleted.Value.Where(x => x.Value).Select(x => x.Key).ToList())
                {
                    // Indexing the outer dictionary by themeId throws if a theme has completed
                    // flags but no opened entry.
                    ThemeIdToBoardIdToOpenedNotCompleted[themeId][boardId] = false;
                }
            }

            // Every value was set directly, so each name is raised here; every call in this class
            // passes its name explicitly.
            NotifyPropertyChanged("Points");
            NotifyPropertyChanged("Prompts");
            NotifyPropertyChanged("ThemeIdToOpenedStatus");
            NotifyPropertyChanged("ThemeIdToBoardIdToOpenedStatus");
            NotifyPropertyChanged("BoardIdToCompletedStatus");
            NotifyPropertyChanged("ThemeIdToBoardIdToCompletedStatus");
            // ThemeIdToCompletedStatus has no stored value; raising its name makes bindings read
            // the recomputed map.
            NotifyPropertyChanged("ThemeIdToCompletedStatus");
            NotifyPropertyChanged("BoardIdToOpenedNotCompleted");
            NotifyPropertyChanged("ThemeIdToBoardIdToOpenedNotCompleted");
        }

        public int Points { get; private set; }

        public int Prompts { get; private set; }

        public ObservableDictionary<int, bool> ThemeIdToOpenedStatus { get; private set; }

        public Dictionary<int, ObservableDictionary<int, bool>> ThemeIdToBoardIdToOpenedStatus { get; private set; }

        public ObservableDictionary<int, bool> BoardIdToCompletedStatus { get; private set; }

        public Dictionary<int, ObservableDictionary<int, bool>> ThemeIdToBoardIdToCompletedStatus { get; private set; }

        /// <summary>
        /// A theme counts as completed when every board key in its opened map is completed,
        /// whatever that board's opened flag is. A theme with no boards counts as completed because
        /// All is true on an empty set. A new dictionary is built on each read.
        /// </summary>
        public ObservableDictionary<int, bool> ThemeIdToCompletedStatus => new ObservableDictionary<int, bool>(ThemeIdToBoardIdToOpenedStatus.Select(x => new KeyValuePair<int, bool>(x.Key, x.Value.Keys.All(b => BoardIdToCompletedStatus[b]))).ToDictionary(x => x.Key, x => x.Value));

        public ObservableDictionary<int, bool> BoardIdToOpenedNotCompleted { get; private set; }

        public Dictionary<int, ObservableDictionary<int, bool>> ThemeIdToBoardIdToOpenedNotCompleted { get; private set; }

        public void AddPoints(int amount)
        {
            Points += amount;
            OnPointsChanged();
        }

        public void SubstractPoints(int amount)
        {
            // The amount is subtracted as given, with no check against the current total.
            Points -= amount;
            OnPointsChanged();
        }

        private void OnPointsChanged()
        {
            NotifyPropertyChanged("Points");
            SaveGamePointsToDb();
        }

        public void AddPrompts(int amount)
        {
            Prompts += amount;
            OnPromptsChanged();
        }

        public void SubstractPrompts(int amount)
        {
            Prompts -= amount;
            OnPromptsChanged();
        }

        private void OnPromptsChanged()
        {
            NotifyPropertyChanged("Prompts");
            SaveGamePointsToDb();
        }

        /// <summary>
        /// Points and prompts are written together, so any change to either stores both current
        /// values.
        /// </summary>
        private void SaveGamePointsToDb()
        {
            _dbLayer.UpdateGamePoints(Points, Prompts);
        }

        public void SetThemeOpenedStatus(int themeId, bool status)
        {
            ThemeIdToOpenedStatus[themeId] = status;
            NotifyPropertyChanged("ThemeIdToOpenedStatus");
            _dbLayer.UpdateThemeOpenedStatus(themeId, status);
        }

        public void SetBoardOpenedStatus(int themeId, int boardId, bool status)
        {
            // The derived flags are computed from the new status and the completed flag: opening a
            // completed board still yields false, while opening an uncompleted one yields true.
            BoardIdToOpenedNotCompleted[boardId] = status && !BoardIdToCompletedStatus[boardId];
            ThemeIdToBoardIdToOpenedNotCompleted[themeId][boardId] = status && !BoardIdToCompletedStatus[boardId];
            ThemeIdToBoardIdToOpenedStatus[themeId][boardId] = status;
            // Only ThemeIdToBoardIdToOpenedStatus is announced, and the in-memory change comes
            // before the database write.
            NotifyPropertyChanged("ThemeIdToBoardIdToOpenedStatus");
            _dbLayer.UpdateBoardOpenedStatus(boardId, status);
        }

        public void SetAllThemeBoardsOpenedStatus(int themeId, bool status)
        {
            // One database call updates the whole theme before the in-memory maps follow.
            _dbLayer.UpdateBoardsOpenedStatuses(themeId, status);
            // Keys are copied with ToList so the loop does not enumerate a dictionary it is
            // writing into.
            foreach (var boardId in ThemeIdToBoardIdToOpenedStatus[themeId].Keys.ToList())
            {
                BoardIdToOpenedNotCompleted[boardId] = status && !BoardIdToCompletedStatus[boardId];
                ThemeIdToBoardIdToOpenedNotCompleted[themeId][boardId] = status && !BoardIdToCompletedStatus[boardId];
                ThemeIdToBoardIdToOpenedStatus[themeId][boardId] = status;
            }
            NotifyPropertyChanged("ThemeIdToBoardIdToOpenedStatus");
            NotifyPropertyChanged("BoardIdToOpenedNotCompleted");
            NotifyPropertyChanged("ThemeIdToBoardIdToOpenedNotCompleted");
        }

        public void SetBoardCompleted(int themeId, int boardId, bool completed)
        {
            BoardIdToCompletedStatus[boardId] = completed;
            // A completed board is never opened-not-completed; an uncompleted one takes its stored
            // opened flag, and a board missing from the theme's opened map throws.
            BoardIdToOpenedNotCompleted[boardId] = !completed && ThemeIdToBoardIdToOpenedStatus[themeId][boardId];
            ThemeIdToBoardIdToOpenedNotCompleted[themeId][boardId] = !completed && ThemeIdToBoardIdToOpenedStatus[themeId][boardId];
            ThemeIdToBoardIdToCompletedStatus[themeId][boardId] = completed;
            NotifyPropertyChanged("ThemeIdToBoardIdToCompletedStatus");
            NotifyPropertyChanged("ThemeIdToCompletedStatus");
            NotifyPropertyChanged("ThemeIdToBoardIdToOpenedNotCompleted");
            _dbLayer.UpdateBoardCompletedStatus(boardId, completed);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
