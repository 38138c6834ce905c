/*
 * Builds the list of level buttons for one theme of the word game and opens a level when an opened
 * board's button is tapped. The constructor resolves its services from the TinyIoC container, and
 * Init must then be called with a theme and navigation before the view is used. Init loads the
 * theme's id, board ids and earlier themes' board count, then builds a one-column grid of buttons.
 * Each button sends its board id through BoardButtonCommand to OnBoardButtonClicked, and its tick
 * image is bound to the theme's completion entries. Subscribe and Unsubscribe attach and detach
 * re-raising of GameProgress property changes as this view model's own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using WordsGame.Ads;
using WordsGame.Base;
using WordsGame.CustomVisual;
using WordsGame.DataBase;
using WordsGame.Resource;
using Xamarin.Forms;

namespace WordsGame.Game
{
  public class ThemeViewModel : ViewModelBase, INotifyPropertyChanged
  {
    private int _themeId;
    private DbLayer _dbLayer;
    private List<int> _boardIds;
    /// <summary>
    /// Count of boards in earlier themes, added to the level numbers so that numbering continues
    /// across themes.
    /// </summary>
    private int _prevThemesBoardsAmount;
    private GameProgress _gameProgress;
    private AdsManager _adsManager;
    private INavigation _navigation;
    /// <summary>
    /// Starting at DateTime.MinValue lets the first click always pass the one-second gate.
    /// </summary>
    private DateTime _lastTimeButtonClicked;
    private int _pressedBeforeIntersttitalBoardId;
    private Grid _buttonsGrid;

    /// <summary>
    /// Stays null until Init sets it.
    /// </summary>
    public Constants.Theme? Theme { get; set; }

    public string ThemeEngName
    {
      get
      {
        // Before Init there is no theme, so bindings get an empty name.
        if (!Theme.HasValue)
          return "";

        return Constants.GetLocalizedName(Theme.Value);
      }
    }

    public ICommand BoardButtonCommand { get; set; }

    public Grid ButtonsGrid
    {
      get => _buttonsGrid;
      set
      {
        if (value != _buttonsGrid)
        {
          _buttonsGrid = value;
          NotifyPropertyChanged();
        }
      }
    }

    public ThemeViewModel()
    {
      _dbLayer = TinyIoC.TinyIoCContainer.Current.Resolve<DbLayer>();
      _gameProgress = TinyIoC.TinyIoCContainer.Current.Resolve<GameProgress>();
      OnAppearing();

      _adsManager = TinyIoC.TinyIoCContainer.Current.Resolve<AdsManager>();

      _lastTimeButtonClicked = DateTime.MinValue;

      BoardButtonCommand = new Command<int>(async boardId =>
      {
        await OnBoardButtonClicked(boardId);
      });
    }

    /// <summary>
    /// Must run before any click, because OnBoardButtonClicked reads _themeId and _navigation. The
    /// theme id is fetched first because both later queries take it, and AddButtons needs the board
    /// ids, the earlier-board count and Theme.
    /// </summary>
    public void Init(Constants.Theme theme, INavigation navigation)
    {
      Theme = theme;
      _navigation = navigation;
      _themeId = _dbLayer.GetThemeId(Theme.ToString());
      _boardIds = _dbLayer.GetBoardIdsByTheme(_themeId);
      _prevThemesBoardsAmount = _dbLayer.GetPrevThemesBoardsAmount(_themeId);
      AddButtons();
      // Theme is an auto-property with no notification, so the derived name is announced here.
      NotifyPropertyChanged(nameof(ThemeEngName));
    }

    public async Task OnBoardButtonClicked(int boardId)
    {
      // Clicks within one second of the last accepted click are ignored. The timestamp is updated
      // before the opened check, so tapping a locked board also starts the one-second window.
      if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
      {
        _lastTimeButtonClicked = DateTime.Now;

        // Only boards marked opened for this theme navigate. The level is opened in the
        // ChooseInThemes play mode.
        if (_gameProgress.ThemeIdToBoardIdToOpenedStatus[_themeId][boardId])
          await _navigation?.PushAsync(new LevelView(boardId, Theme, false, Constants.PlayMode.ChooseInThemes));
      }
    }

    private void AddButtons()
    {
      ButtonsGrid = new Grid
      {
        ColumnSpacing = 4,
        RowSpacing = 12
      };

      // With one column, each board gets its own row and the index i * columnAmount + j reduces to
      // i.
      int columnAmount = 1;
      int rowAmount = _boardIds.Count;
      for (int i = 0; i < columnAmount; i++)
        ButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});

      for (int i = 0; i < rowAmount; i++)
        ButtonsGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Star)});

      for (int i = 0; i < rowAmount; i++)
      for (int j = 0; j < columnAmount; j++)
      {
        // Skips the empty cells of a partly filled last row when there is more than one column.
        if (i * columnAmount + j <= _boardIds.Count - 1)
        {
          // If earlier themes hold 20 boards, board number 0 is labelled "Level 21".
          int boardNumber = i * columnAmount + j;
          int boardId = _boardIds[boardNumber];
          var button = new CustomButton
          {
            Text = AppResources.Level + " " + (_prevThemesBoardsAmount + boardNumber + 1),
            Image = GetImageName(Theme.Value),
            RightImage = "tick.png",
            RightText = "",
            IsRightTextVisible = false,
            FontSize = 36,
            HeightRequest = 65,
            Command = BoardButtonCommand,
            CommandParameter = boardId,
            IsLevelGenerator = false
          };

          // The binding path "[boardId]" indexes the BindingContext set below, so the tick's
          // visibility follows that board's completion entry.
          button.SetBinding(CustomButton.IsRightImageVisibleProperty, $"[{boardId}]", BindingMode.OneWay);
          button.BindingContext = _gameProgress.ThemeIdToBoardIdToCompletedStatus[_themeId];

          ButtonsGrid.Children.Add(button, j, i);
        }
      }

      ButtonsGrid.Margin = new Thickness(0, 0, 0, 20);
    }

    /// <summary>
    /// Re-raises each GameProgress change under the same property name.
    /// </summary>
    private void _gameProgressOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      NotifyPropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// Random and any theme without its own case fall back to the level generator icon.
    /// </summary>
    private string GetImageName(Constants.Theme theme)
    {
      switch (theme)
      {
        case Constants.Theme.Animals:
          return "animals.png";
        case Constants.Theme.Colors:
          return "colors.png";
        case Constants.Theme.FruitsAndBerries:
          return "fruits.png";
        case Constants.Theme.Nature:
          return "nature.png";
        case Constants.Theme.Family:
          return "family.png";
        case Constants.Theme.Clothes:
          return "clothes.png";
        case Constants.Theme.Weather:
          return "weather.png";
        case Constants.Theme.Vegetables:
          return "vegetables.png";
        case Constants.Theme.HumanBody:
          return "humanBody.png";
        case Constants.Theme.School:
          return "school.png";
        case Constants.Theme.Characters:
          return "characterTraits.png";
        case Constants.Theme.Sport:
          return "sport.png";
        case Constants.Theme.Food:
          return "food.png";
        case Constants.Theme.City:
          return "city.png";
        case Constants.Theme.Furniture:
          return "furniture.png";
        case Constants.Theme.Transport:
          return "transport.png";
        case Constants.Theme.Countries:
          return "countries.png";
        case Constants.Theme.Occupations:
          return "occupations.png";
        case Constants.Theme.Science:
          return "science.png";
        case Constants.Theme.Physics:
          return "physics.png";
        case Constants.Theme.Biology:
          return "biology.png";
        case Constants.Theme.Space:
          return "space.png";
        case Constants.Theme.Random:
          return "levelGenerator.png";
        default:
          return "levelGenerator.png";
      }
    }

    /// <summary>
    /// Must be balanced by Unsubscribe, or GameProgress keeps a reference to this view model
    /// through the handler.
    /// </summary>
    public override void Subscribe()
    {
      _gameProgress.PropertyChanged += _gameProgressOnPropertyChanged;
    }

    public override void Unsubscribe()
    {
      _gameProgress.PropertyChanged -= _gameProgressOnPropertyChanged;
    }

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// CallerMemberName fills in the calling member's name, so the ButtonsGrid setter raises
    /// "ButtonsGrid".
    /// </summary>
    private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
