// Stand-in for Xamarin.Forms: layouts (content views, frames, scroll views, stacks and grids) and their plain layout.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout),
            defaultValueCreator: b => b is Frame ? new Thickness(20) : default);

        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        internal static void Reparent(BindableObject owner, object oldValue, object newValue)
        {
            if (oldValue is Element o && o.Parent == owner)
            {
                o.Parent = null;
            }
            if (newValue is Element n)
            {
                n.Parent = (Element)owner;
            }
        }

        // Measures one child inside the padding.
        internal Size MeasureInside(View content, double width, double height)
        {
            var p = Padding;
            var s = content == null ? default : MeasureWithMargin(content, width - p.HorizontalThickness, height - p.VerticalThickness);
            return new Size(s.Width + p.HorizontalThickness, s.Height + p.VerticalThickness);
        }

        internal void PlaceInside(View content, double width, double height)
        {
            var p = Padding;
            Place(content, p.Left, p.Top, width - p.HorizontalThickness, height - p.VerticalThickness);
        }
    }

    [ContentProperty(nameof(Children))]
    public abstract class Layout<T> : Layout where T : View
    {
        ElementCollection<T> _children;

        public IList<T> Children => _children ??= CreateChildren();

        internal virtual ElementCollection<T> CreateChildren() => new(this);

        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(Children);
    }

    [ContentProperty(nameof(Content))]
    public class ContentView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), propertyChanged: Reparent);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        internal override IEnumerable<Element> LogicalChildren => Content == null ? base.LogicalChildren : base.LogicalChildren.Append(Content);
        internal override Size MeasureCore(double width, double height) => MeasureInside(Content, width, height);
        internal override void ArrangeCore(double width, double height) => PlaceInside(Content, width, height);
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.P<Frame, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.P<Frame, float>(nameof(CornerRadius), -1f);

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    // Scrolls vertically: its content is as tall as it wants, the device shows all of it.
    [ContentProperty(nameof(Content))]
    public class ScrollView : Layout
    {
        /// <summary>
        /// There is no Orientation, ScrollToAsync or Scrolled event here, all part of the
        /// Xamarin.Forms ScrollView.
        /// </summary>
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), propertyChanged: Reparent);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        internal override IEnumerable<Element> LogicalChildren => Content == null ? base.LogicalChildren : base.LogicalChildren.Append(Content);

        internal override Size MeasureCore(double width, double height)
        {
            var s = MeasureInside(Content, width, double.PositiveInfinity);
            return new Size(Math.Min(s.Width, width), Math.Min(s.Height, height));
        }

        internal override void ArrangeCore(double width, double height) =>
            PlaceInside(Content, width, Math.Max(height, MeasureInside(Content, width, double.PositiveInfinity).Height));
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.P<StackLayout, StackOrientation>(nameof(Orientation));
        public static readonly BindableProperty SpacingProperty = BindableProperty.P<StackLayout, double>(nameof(Spacing), 6);

        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }

        bool Vertical => Orientation == StackOrientation.Vertical;

        IEnumerable<(View, Size)> Measured(double width, double height) => Children.Where(c => c.IsVisible)
            .Select(c => (c, MeasureWithMargin(c, Vertical ? width : double.PositiveInfinity, Vertical ? double.PositiveInfinity : height))).ToList();

        internal override Size MeasureCore(double width, double height)
        {
            var p = Padding;
            var kids = Measured(width - p.HorizontalThickness, height - p.VerticalThickness);
            var main = kids.Sum(k => Vertical ? k.Item2.Height : k.Item2.Width) + Spacing * Math.Max(0, kids.Count() - 1);
            var cross = kids.Select(k => Vertical ? k.Item2.Width : k.Item2.Height).DefaultIfEmpty().Max();
            return Vertical ? new Size(cross + p.HorizontalThickness, main + p.VerticalThickness) : new Size(main + p.HorizontalThickness, cross + p.VerticalThickness);
        }

        internal override void ArrangeCore(double width, double height)
        {
            var p = Padding;
            double w = width - p.HorizontalThickness, h = height - p.VerticalThickness, pos = 0;
            foreach (var (c, s) in Measured(w, h))
            {
                if (Vertical)
                {
                    // Each child gets exactly its measured height (or width), so leftover space is
                    // never shared out to children with an Expand layout option as the
                    // Xamarin.Forms StackLayout does.
                    Place(c, p.Left, p.Top + pos, w, s.Height);
                    pos += s.Height + Spacing;
                }
                else
                {
                    Place(c, p.Left + pos, p.Top, s.Width, h);
                    pos += s.Width + Spacing;
                }
            }
        }
    }

    public sealed class RowDefinition
    {
        public GridLength Height { get; set; } = GridLength.Star;
    }

    public sealed class ColumnDefinition
    {
        public GridLength Width { get; set; } = GridLength.Star;
    }

    public sealed class RowDefinitionCollection : List<RowDefinition>
    {
    }

    public sealed class ColumnDefinitionCollection : List<ColumnDefinition>
    {
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.P<Grid, double>(nameof(RowSpacing), 6);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.P<Grid, double>(nameof(ColumnSpacing), 6);

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
        public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
        public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }
        public RowDefinitionCollection RowDefinitions { get; } = new();
        public ColumnDefinitionCollection ColumnDefinitions { get; } = new();
        public new GridChildren Children => (GridChildren)base.Children;

        internal override ElementCollection<View> CreateChildren() => new GridChildren(this);

        public sealed class GridChildren : ElementCollection<View>
        {
            internal GridChildren(Grid owner) : base(owner) { }

            public void Add(View view, int left, int top) => Add(view, left, left + 1, top, top + 1);

            /// <summary>
            /// No range checks here: Xamarin.Forms throws ArgumentOutOfRangeException when left or
            /// top is negative or right or bottom is not past them, while this stub stores the span
            /// as given and Span later clamps it to at least 1.
            /// </summary>
            public void Add(View view, int left, int right, int top, int bottom)
            {
                SetColumn(view, left);
                SetRow(view, top);
                SetColumnSpan(view, right - left);
                SetRowSpan(view, bottom - top);
                Add(view);
            }
        }

        // Sizes of the columns and rows: absolute ones fixed, auto ones fit their children, star ones share the rest.
        (double[] Columns, double[] Rows) Sizes(double width, double height)
        {
            var kids = base.Children.Where(c => c.IsVisible).ToList();
            // With no definitions there is one star column (or row) and every child's index is
            // clamped into it, so all children overlap; Xamarin.Forms instead adds star rows and
            // columns up to the highest index a child uses.
            var cd = ColumnDefinitions.Count > 0 ? ColumnDefinitions.Select(c => c.Width).ToArray() : new[] { GridLength.Star };
            var rd = RowDefinitions.Count > 0 ? RowDefinitions.Select(r => r.Height).ToArray() : new[] { GridLength.Star };
            var cols = Solve(cd, width, ColumnSpacing, kids, GetColumn, GetColumnSpan, (c, w) => MeasureWithMargin(c, w, double.PositiveInfinity).Width);
            var rows = Solve(rd, height, RowSpacing, kids, GetRow, GetRowSpan,
                (c, h) => MeasureWithMargin(c, Span(cols, ColumnSpacing, GetColumn(c), GetColumnSpan(c)).Item2, h).Height);
            return (cols, rows);
        }

        static double[] Solve(GridLength[] defs, double available, double spacing, List<View> kids,
            Func<BindableObject, int> index, Func<BindableObject, int> span, Func<View, double, double> measure)
        {
            int n = defs.Length;
            var size = defs.Select(d => d.IsAbsolute ? d.Value : 0).ToArray();
            int At(View c) => Math.Clamp(index(c), 0, n - 1);
            foreach (var c in kids.Where(c => span(c) == 1 && defs[At(c)].IsAuto))
            {
                size[At(c)] = Math.Max(size[At(c)], measure(c, double.PositiveInfinity));
            }
            var stars = defs.Where(d => d.IsStar).Sum(d => d.Value);
            if (stars > 0)
            {
                var rest = available - size.Sum() - spacing * (n - 1);
                var unit = double.IsInfinity(rest)
                    ? kids.Where(c => span(c) == 1 && defs[At(c)].IsStar).Select(c => measure(c, double.PositiveInfinity) / defs[At(c)].Value).DefaultIfEmpty().Max()
                    : Math.Max(0, rest) / stars;
                for (int i = 0; i < n; i++)
                {
                    if (defs[i].IsStar)
                    {
                        size[i] = unit * defs[i].Value;
                    }
                }
            }
            return size;
        }

        static (double, double) Span(double[] sizes, double spacing, int index, int span)
        {
            index = Math.Clamp(index, 0, sizes.Length - 1);
            span = Math.Clamp(span, 1, sizes.Length - index);
            return (sizes.Take(index).Sum() + spacing * index, sizes.Skip(index).Take(span).Sum() + spacing * (span - 1));
        }

        internal override Size MeasureCore(double width, double height)
        {
            var p = Padding;
            var (cols, rows) = Sizes(width - p.HorizontalThickness, height - p.VerticalThickness);
            return new Size(cols.Sum() + ColumnSpacing * (cols.Length - 1) + p.HorizontalThickness, rows.Sum() + RowSpacing * (rows.Length - 1) + p.VerticalThickness);
        }

        internal override void ArrangeCore(double width, double height)
        {
            var p = Padding;
            var (cols, rows) = Sizes(width - p.HorizontalThickness, height - p.VerticalThickness);
            foreach (var c in base.Children)
            {
                var (x, w) = Span(cols, ColumnSpacing, GetColumn(c), GetColumnSpan(c));
                var (y, h) = Span(rows, RowSpacing, GetRow(c), GetRowSpan(c));
                Place(c, p.Left + x, p.Top + y, w, h);
            }
        }
    }

    // Shows the Content of the page whose ControlTemplate holds it; the content keeps the page as its Parent.
    public class ContentPresenter : Layout
    {
        /// <summary>
        /// There is no Content property to set or bind and only a ContentPage ancestor is looked
        /// at, whereas the Xamarin.Forms ContentPresenter has a Content property bound by default
        /// to the templated ContentView's or ContentPage's Content.
        /// </summary>
        internal View Presented
        {
            get
            {
                for (var e = Parent; e != null; e = e.Parent)
                {
                    if (e is ContentPage { TemplateRoot: not null } page)
                    {
                        return page.Content;
                    }
                }
                return null;
            }
        }

        internal override Size MeasureCore(double width, double height) => MeasureInside(Presented, width, height);
        internal override void ArrangeCore(double width, double height) => PlaceInside(Presented, width, height);
    }
}
