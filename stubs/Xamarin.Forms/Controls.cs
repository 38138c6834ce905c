// Stand-in for Xamarin.Forms: the controls (labels, buttons, images, inputs, lists), templates and tap gestures.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex)
        {
            SelectedItem = selectedItem;
            SelectedItemIndex = selectedItemIndex;
        }

        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    [ContentProperty(nameof(Text))]
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.P<Label, string>(nameof(Text));
        public static readonly BindableProperty TextColorProperty = BindableProperty.P<Label, Color>(nameof(TextColor), Color.Default);
        /// <summary>
        /// FontSize starts at a fixed 14 here, whereas Xamarin.Forms gives a Label the platform's
        /// default named font size.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.P<Label, double>(nameof(FontSize), 14);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.P<Label, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.P<Label, string>(nameof(FontFamily));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.P<Label, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.P<Label, TextAlignment>(nameof(VerticalTextAlignment));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }

        /// <summary>
        /// Size comes from the character-count formula below, not from the platform renderer that
        /// measures text in Xamarin.Forms; "Hello" at size 14 is 38.5 wide and 18.2 tall.
        /// </summary>
        internal override Size MeasureCore(double width, double height) => TextSize(Text, FontSize, width);

        // Text measured as if each character took a little over half the font size.
        internal static Size TextSize(string text, double fontSize, double width)
        {
            var w = (text ?? "").Length * fontSize * 0.55;
            var lines = w <= width ? 1 : Math.Ceiling(w / Math.Max(1, width));
            return new Size(Math.Min(w, width), lines * fontSize * 1.3);
        }
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.P<Button, string>(nameof(Text));
        public static readonly BindableProperty TextColorProperty = BindableProperty.P<Button, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.P<Button, double>(nameof(FontSize), 14);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button), propertyChanged: CommandChanged);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.P<Button, object>(nameof(CommandParameter), changed: b => b.UpdateCanExecute());
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.P<Button, ImageSource>(nameof(ImageSource));
        public static readonly BindableProperty ContentLayoutProperty = BindableProperty.P<Button, ButtonContentLayout>(nameof(ContentLayout));
        public static readonly BindableProperty BorderColorProperty = BindableProperty.P<Button, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.P<Button, double>(nameof(BorderWidth), -1);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.P<Button, int>(nameof(CornerRadius), -1);
        public static readonly BindableProperty PaddingProperty = BindableProperty.P<Button, Thickness>(nameof(Padding));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public ButtonContentLayout ContentLayout { get => (ButtonContentLayout)GetValue(ContentLayoutProperty); set => SetValue(ContentLayoutProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        public event EventHandler Clicked, Pressed, Released;

        internal override void UpdateCanExecute() => IsEnabledCore = Command?.CanExecute(CommandParameter) ?? true;

        // A finger on the button: pressed, released, then clicked (the command runs if it can).
        internal void Tap()
        {
            // Pressed, Released and Clicked fire here even when IsEnabled is false or the command
            // cannot execute, while a disabled button in Xamarin.Forms raises none of them.
            Pressed?.Invoke(this, EventArgs.Empty);
            Released?.Invoke(this, EventArgs.Empty);
            if (Command?.CanExecute(CommandParameter) != false)
            {
                Command?.Execute(CommandParameter);
            }
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        internal override Size MeasureCore(double width, double height)
        {
            var t = Label.TextSize(Text, FontSize, width);
            return new Size(Math.Min(width, t.Width + Padding.HorizontalThickness + (ImageSource != null ? 30 : 0) + 32),
                Math.Max(44, t.Height + Padding.VerticalThickness + 16));
        }

        public sealed class ButtonContentLayout
        {
            public enum ImagePosition { Left, Top, Right, Bottom }

            public ButtonContentLayout(ImagePosition position, double spacing)
            {
                Position = position;
                Spacing = spacing;
            }

            public ImagePosition Position { get; }
            public double Spacing { get; }
        }
    }

    /// <summary>
    /// This ImageButton has no Clicked, Pressed or Released events, all of which the Xamarin.Forms
    /// ImageButton raises, so Tap only runs the command.
    /// </summary>
    public class ImageButton : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.P<ImageButton, ImageSource>(nameof(Source));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageButton), propertyChanged: CommandChanged);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.P<ImageButton, object>(nameof(CommandParameter), changed: b => b.UpdateCanExecute());
        public static readonly BindableProperty AspectProperty = BindableProperty.P<ImageButton, Aspect>(nameof(Aspect));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }

        internal override void UpdateCanExecute() => IsEnabledCore = Command?.CanExecute(CommandParameter) ?? true;

        internal void Tap()
        {
            if (Command?.CanExecute(CommandParameter) != false)
            {
                Command?.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// Image and ImageButton here measure as a fixed box of at most 32 by 32, not by the loaded
        /// image's own size as in Xamarin.Forms.
        /// </summary>
        internal override Size MeasureCore(double width, double height) => new(Math.Min(width, 32), Math.Min(height, 32));
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.P<Image, ImageSource>(nameof(Source));
        public static readonly BindableProperty AspectProperty = BindableProperty.P<Image, Aspect>(nameof(Aspect));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }

        internal override Size MeasureCore(double width, double height) => new(Math.Min(width, 32), Math.Min(height, 32));
    }

    /// <summary>
    /// This BoxView has no Color or CornerRadius properties and no size request of its own, unlike
    /// Xamarin.Forms, whose BoxView asks for 40 by 40 by default.
    /// </summary>
    public class BoxView : View
    {
    }

    /// <summary>
    /// Only Text is kept here; the Xamarin.Forms Entry also has Placeholder, IsPassword, Keyboard
    /// and the TextChanged and Completed events.
    /// </summary>
    public class Entry : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Entry), null, BindingMode.TwoWay);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        internal override Size MeasureCore(double width, double height) => new(Math.Min(width, 120), 44);
    }

    public class Picker : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.P<Picker, IList>(nameof(ItemsSource), changed: p => p.SelectedIndex = p.Options.IndexOf(p.SelectedItem));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).SelectedIndex = ((Picker)b).Options.IndexOf(n));
        /// <summary>
        /// An index of -1 leaves SelectedItem unchanged and an index past the end of Options is not
        /// clamped, whereas Xamarin.Forms clamps SelectedIndex to the items and clears SelectedItem
        /// at -1.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).SelectedItem = (int)n >= 0 ? ((Picker)b).Options[(int)n] : ((Picker)b).SelectedItem);

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        internal List<object> Options => ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        internal override Size MeasureCore(double width, double height) => new(Math.Min(width, 120), 44);
    }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(Switch), false, BindingMode.TwoWay);

        public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }

        internal override Size MeasureCore(double width, double height) => new(50, 32);
    }

    public class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView),
            propertyChanged: (b, o, n) => ((ListView)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.P<ListView, DataTemplate>(nameof(ItemTemplate), changed: l => l.Rebuild());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).ItemSelected?.Invoke(b, new SelectedItemChangedEventArgs(n, ((ListView)b).Items.IndexOf(n))));
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.P<ListView, ListViewSelectionMode>(nameof(SelectionMode), ListViewSelectionMode.Single);
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.P<ListView, SeparatorVisibility>(nameof(SeparatorVisibility));
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.P<ListView, bool>(nameof(HasUnevenRows));
        public static readonly BindableProperty RowHeightProperty = BindableProperty.P<ListView, int>(nameof(RowHeight), -1);

        readonly List<Cell> _cells = new();

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }

        /// <summary>
        /// No ItemTapped event exists here, and a tap sets SelectedItem even when SelectionMode is
        /// None; the Xamarin.Forms ListView raises ItemTapped on each tap and leaves the selection
        /// alone under None.
        /// </summary>
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        internal List<object> Items => ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        internal IReadOnlyList<Cell> Cells => _cells;
        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(_cells);

        void OnItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null)
            {
                oldItems.CollectionChanged -= OnCollectionChanged;
            }
            if (newItems != null)
            {
                newItems.CollectionChanged += OnCollectionChanged;
            }
            Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        void Rebuild()
        {
            _cells.ForEach(c => c.Parent = null);
            _cells.Clear();
            foreach (var item in Items)
            {
                // With no template each row is a ViewCell holding a Label with the item's
                // ToString(), whereas Xamarin.Forms falls back to a TextCell showing that text.
                var cell = ItemTemplate?.CreateContent() as Cell ?? new ViewCell { View = new Label { Text = item?.ToString() } };
                cell.BindingContext = item;
                cell.Parent = this;
                _cells.Add(cell);
            }
        }

        // A finger on a row selects its item.
        internal void Tap(int index) => SelectedItem = Items[index];

        double RowOf(Cell c, double width) =>
            RowHeight > 0 && !HasUnevenRows ? RowHeight : c is ViewCell { View: not null } v ? Math.Max(40, MeasureWithMargin(v.View, width, double.PositiveInfinity).Height) : 40;

        internal override Size MeasureCore(double width, double height) =>
            new(double.IsInfinity(width) ? 200 : width, Math.Min(height, _cells.Sum(c => RowOf(c, width))));

        internal override void ArrangeCore(double width, double height)
        {
            double y = 0;
            foreach (var c in _cells)
            {
                var h = RowOf(c, width);
                Place((c as ViewCell)?.View, 0, y, width, h);
                y += h;
            }
        }
    }

    public abstract class Cell : Element
    {
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        View _view;

        public View View
        {
            get => _view;
            set
            {
                Layout.Reparent(this, _view, value);
                _view = value;
            }
        }

        internal override IEnumerable<Element> LogicalChildren => _view == null ? base.LogicalChildren : new[] { _view };
    }

    public class ElementTemplate
    {
        internal Func<object> LoadTemplate;

        public object CreateContent() => LoadTemplate();
    }

    public class DataTemplate : ElementTemplate
    {
    }

    public class ControlTemplate : ElementTemplate
    {
    }

    public abstract class GestureRecognizer : Element
    {
    }

    /// <summary>
    /// This recognizer has no Tapped event or NumberOfTapsRequired, both found in Xamarin.Forms, so
    /// a tap only runs the command.
    /// </summary>
    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.P<TapGestureRecognizer, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.P<TapGestureRecognizer, object>(nameof(CommandParameter));

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        internal void Tap()
        {
            if (Command?.CanExecute(CommandParameter) == true)
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
