/*
 * Displays a single letter tile of the word grid and tracks its colour and state through bindable
 * properties. Helper methods move the tile between the default, chosen, prompted and inactive
 * looks. Touch effects on the tile are routed to the page's view model: a move reports this tile
 * as the next chosen one, and a release ends the selection. Routing works only when the tile's
 * Grid sits a fixed number of parents below a ContentPage whose binding context is a
 * LevelViewModel or a DevLevelViewModel.
 */
using System;
using System.ComponentModel;
using TouchTracking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Game
{
    [DesignTimeVisible(true)]
    public partial class LetterCell : ContentView
    {
        /// <summary>
        /// Palette for the tile states. DisactivateCell takes its colour from the caller instead of
        /// using InactiveCellColor.
        /// </summary>
        public static readonly Color DefaultCellColor = Color.Lavender;
        public static readonly Color ChoosedCellColor = Color.Yellow;
        public static readonly Color InactiveCellColor = Color.Goldenrod;
        public static readonly Color PromptedCellColor = Color.ForestGreen;

        public LetterCell()
        {
            InitializeComponent();
        }

        public char Letter
        {
            get => (char)GetValue(LetterProperty);
            set => SetValue(LetterProperty, value);
        }
        /// <summary>
        /// An unbound tile shows 'A'.
        /// </summary>
        public static readonly BindableProperty LetterProperty =
            BindableProperty.Create(nameof(Letter), typeof(char), typeof(LetterCell), 'A');

        public Color CellColor
        {
            get => (Color)GetValue(CellColorProperty);
            set => SetValue(CellColorProperty, value);
        }
        public static readonly BindableProperty CellColorProperty =
            BindableProperty.Create(nameof(CellColor), typeof(Color), typeof(LetterCell), DefaultCellColor);

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
        public static readonly BindableProperty IsActiveProperty =
            BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(LetterCell), true);

        public bool IsPrompted
        {
            get => (bool)GetValue(IsPromptedProperty);
            set => SetValue(IsPromptedProperty, value);
        }
        public static readonly BindableProperty IsPromptedProperty =
            BindableProperty.Create(nameof(IsPrompted), typeof(bool), typeof(LetterCell), false);

        /// <summary>
        /// Takes the tile out of play but leaves IsPrompted untouched.
        /// </summary>
        public void DisactivateCell(Color color)
        {
            IsActive = false;
            CellColor = color;
        }

        /// <summary>
        /// Always returns to lavender, even on a prompted tile, unlike ResetColor.
        /// </summary>
        public void ActivateCell()
        {
            IsActive = true;
            CellColor = DefaultCellColor;
        }

        public void SetChoosedColor()
        {
            CellColor = ChoosedCellColor;
        }

        /// <summary>
        /// Nothing in this class clears IsPrompted, so once it is set, the hint colour persists
        /// through every ResetColor call.
        /// </summary>
        public void SetPrompted()
        {
            IsPrompted = true;
            CellColor = PromptedCellColor;
        }

        /// <summary>
        /// After a selection is cleared, a prompted tile goes back to green rather than lavender,
        /// so the hint stays visible.
        /// </summary>
        public void ResetColor()
        {
            if (IsPrompted)
            {
                CellColor = PromptedCellColor;
                return;
            }
            CellColor = DefaultCellColor;
        }

        /// <summary>
        /// Only Moved and Released are handled; other touch types, or a sender that is not a
        /// LetterCell, are ignored.
        /// </summary>
        private void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            var cell = sender as LetterCell;

            if (cell != null)
            {
                switch (args.Type)
                {
                    case TouchActionType.Moved:
                        OnTouchMoved(cell);
                        break;

                    case TouchActionType.Released:
                        OnTouchReleased(cell);
                        break;
                }
            }
        }

        private void OnTouchMoved(LetterCell cell)
        {
            // Climbs from the Grid through three more ancestors to reach the page; with a
            // different nesting the cast yields null and the access below throws.
            var contentPage = (cell.Parent as Grid).Parent.Parent.Parent.Parent as ContentPage;
            // Only these two view model types receive the tile; with any other binding context the
            // move is dropped.
            if (contentPage.BindingContext is LevelViewModel)
            {
                (contentPage.BindingContext as LevelViewModel).NextCellChoosed(cell);
            }
            else if (contentPage.BindingContext is DevLevelViewModel)
            {
                (contentPage.BindingContext as DevLevelViewModel).NextCellChoosed(cell);
            }
        }

        private void OnTouchReleased(LetterCell cell)
        {
            // Uses the same page lookup as a move, but the release passes no tile; it only tells
            // the view model that the drag has ended.
            var contentPage = (cell.Parent as Grid).Parent.Parent.Parent.Parent as ContentPage;
            if (contentPage.BindingContext is LevelViewModel)
            {
                (contentPage.BindingContext as LevelViewModel).OnTouchReleased();
            }
            else if (contentPage.BindingContext is DevLevelViewModel)
            {
                (contentPage.BindingContext as DevLevelViewModel).OnTouchReleased();
            }
        }
    }
}
