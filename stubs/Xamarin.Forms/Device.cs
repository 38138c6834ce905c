// Stand-in for the phone the Xamarin.Forms app runs on: its UI thread, native views and a text screen driven by typed touches.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform
{
    // The app's thread: posted work (async continuations), timers and animations run here when the device pumps it.
    sealed class Dispatcher : SynchronizationContext
    {
        sealed class Timer
        {
            public double Due, Interval;
            public Func<bool> Callback;
        }

        internal static Dispatcher Current;
        readonly object _lock = new();
        readonly Queue<(SendOrPostCallback, object)> _queue = new();
        readonly List<Timer> _timers = new();
        readonly AutoResetEvent _signal = new(false);
        readonly Stopwatch _clock = Stopwatch.StartNew();
        internal readonly List<Exception> Errors = new();

        internal double Now => _clock.Elapsed.TotalMilliseconds;

        /// <summary>
        /// Posted work waits in the queue until the device pumps. Android's main looper would run
        /// it as soon as the UI thread is free.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_lock)
            {
                _queue.Enqueue((d, state));
            }
            _signal.Set();
        }

        /// <summary>
        /// The callback runs at once on whichever thread calls Send. Android's context runs it on
        /// the UI thread.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        internal void AddTimer(double intervalMs, Func<bool> callback)
        {
            lock (_lock)
            {
                _timers.Add(new Timer { Due = Now + intervalMs, Interval = intervalMs, Callback = callback });
            }
        }

        internal void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Console.Error.WriteLine(e);
            }
        }

        internal void RunPending()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                (SendOrPostCallback, object) item;
                lock (_lock)
                {
                    if (_queue.Count == 0)
                    {
                        break;
                    }
                    item = _queue.Dequeue();
                }
                Guard(() => item.Item1(item.Item2));
            }
            List<Timer> due;
            lock (_lock)
            {
                due = _timers.Where(t => t.Due <= Now).ToList();
            }
            foreach (var t in due)
            {
                var again = false;
                Guard(() => again = t.Callback());
                lock (_lock)
                {
                    if (again)
                    {
                        t.Due = Math.Max(t.Due + t.Interval, Now);
                    }
                    else
                    {
                        _timers.Remove(t);
                    }
                }
            }
        }

        internal void Wait(double untilMs)
        {
            double next;
            lock (_lock)
            {
                next = _queue.Count > 0 ? 0 : _timers.Select(t => t.Due).DefaultIfEmpty(double.MaxValue).Min();
            }
            var ms = Math.Min(untilMs, next) - Now;
            if (ms > 0)
            {
                _signal.WaitOne(TimeSpan.FromMilliseconds(Math.Min(ms, 1000)));
            }
        }
    }

    public enum NativeTouchAction { Down, Move, Up, Cancel }

    public sealed class NativeTouchEventArgs : EventArgs
    {
        public NativeTouchEventArgs(NativeTouchAction action, Point location)
        {
            Action = action;
            Location = location;
        }

        public NativeTouchAction Action { get; }
        /// <summary>
        /// The pointer id is always 0 because only one finger is modelled. Android touches carry an
        /// id for each pointer.
        /// </summary>
        public long Id => 0;
        public Point Location { get; }
    }

    // The stand-in for an element's native view: a platform effect's Container and Control.
    public sealed class NativeView
    {
        internal readonly List<Effect> Effects = new();

        internal NativeView(Element element) { Element = element; }

        public Element Element { get; }
        public bool IsAttachedToWindow { get; private set; }

        public event EventHandler<NativeTouchEventArgs> Touch;
        public event EventHandler AttachedToWindow, DetachedFromWindow;

        internal void RaiseTouch(NativeTouchAction action)
        {
            var v = Element as VisualElement;
            // The location is always the centre of the element's current size, or 0,0 for an
            // element that is not a VisualElement. A real touch reports where the finger is.
            Touch?.Invoke(this, new NativeTouchEventArgs(action, new Point(v?.Width / 2 ?? 0, v?.Height / 2 ?? 0)));
        }

        internal void SetAttached(bool attached)
        {
            IsAttachedToWindow = attached;
            (attached ? AttachedToWindow : DetachedFromWindow)?.Invoke(this, EventArgs.Empty);
        }
    }

    // The phone: a 360x640 screen printed as text, driven by commands (tap N, type N TEXT, pick N ITEM, swipe C,R ..., back, wait S).
    public sealed class TextDevice
    {
        /// <summary>
        /// The screen has this fixed size rather than the size of a real device's display.
        /// </summary>
        public const double ScreenWidth = 360, ScreenHeight = 640;

        sealed class Item
        {
            public Action Tap;
            public VisualElement View;
        }

        readonly Application _app;
        readonly Dispatcher _dispatcher;
        readonly Dictionary<Element, NativeView> _views = new();
        readonly List<Page> _shownPages = new();
        readonly List<string> _notes = new();
        List<Item> _items;
        Grid _board;
        int _syncedVersion = -1;
        bool _booted;

        public TextDevice(Application app)
        {
            _app = app;
            _dispatcher = app.Dispatcher;
        }

        public Application Application => _app;

        // How long the app runs after each command before the screen is printed.
        public TimeSpan Settle { get; set; } = TimeSpan.FromMilliseconds(150);

        public void Run(TextReader input, TextWriter output)
        {
            output.WriteLine(Screen());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                output.WriteLine("> " + line);
                output.WriteLine(Execute(line));
                output.Flush();
            }
        }

        public string Screen()
        {
            Boot();
            Pump(Settle.TotalMilliseconds);
            return Render();
        }

        public string Execute(string command)
        {
            Boot();
            if (_items == null)
            {
                Render();
            }
            var parts = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (parts[0].ToLowerInvariant())
                {
                    case "tap":
                        var item = ItemAt(parts[1]);
                        if (!IsEnabled(item.View))
                        {
                            _notes.Add($"[{parts[1]}] is disabled");
                        }
                        else
                        {
                            _dispatcher.Guard(item.Tap);
                        }
                        break;
                    case "type":
                        var entry = ItemAt(parts[1]).View as Entry ?? throw new ArgumentException($"[{parts[1]}] is not an entry");
                        _dispatcher.Guard(() => entry.Text = string.Join(" ", parts.Skip(2)));
                        break;
                    case "pick":
                        var picker = ItemAt(parts[1]).View as Picker ?? throw new ArgumentException($"[{parts[1]}] is not a picker");
                        var text = string.Join(" ", parts.Skip(2));
                        var index = picker.Options.FindIndex(o => o?.ToString() == text);
                        if (index < 0)
                        {
                            throw new ArgumentException($"[{parts[1]}] has no item {text}");
                        }
                        _dispatcher.Guard(() => picker.SelectedIndex = index);
                        break;
                    case "swipe":
                        var cells = parts.Skip(1).Select(Cell).ToList();
                        _dispatcher.Guard(() => Swipe(cells));
                        break;
                    case "back":
                        _dispatcher.Guard(Back);
                        break;
                    case "wait":
                        Pump(double.Parse(parts[1], CultureInfo.InvariantCulture) * 1000);
                        break;
                    default:
                        _notes.Add("unknown command: " + command);
                        break;
                }
            }
            catch (Exception e) when (e is ArgumentException or FormatException or IndexOutOfRangeException)
            {
                _notes.Add(e.Message);
            }
            Pump(Settle.TotalMilliseconds);
            return Render();
        }

        void Boot()
        {
            SynchronizationContext.SetSynchronizationContext(_dispatcher);
            if (_booted)
            {
                return;
            }
            _booted = true;
            _dispatcher.Guard(() =>
            {
                _app.SendStart();
                _app.IsRunning = true;
                _app.MainPage?.SendAppearing();
            });
        }

        static bool IsEnabled(Element e) => e == null || (e is not VisualElement v || v.IsEnabled) && IsEnabled(e.Parent);

        Item ItemAt(string number) =>
            int.TryParse(number, out var n) && n >= 1 && n <= _items.Count ? _items[n - 1] : throw new ArgumentException($"no element [{number}] on the screen");

        /// <summary>
        /// Unlike a phone, where the UI thread runs all the time, the app advances only inside
        /// Pump. It runs for Settle after each command, or for the seconds given by wait. Each step
        /// runs queued work and due timers, then syncs native views and lays out.
        /// </summary>
        void Pump(double ms)
        {
            var end = _dispatcher.Now + ms;
            while (true)
            {
                _dispatcher.RunPending();
                _dispatcher.Guard(Sync);
                _dispatcher.Guard(Layout);
                if (_dispatcher.Now >= end)
                {
                    break;
                }
                _dispatcher.Wait(end);
            }
        }

        static Page Current(Page page) => page switch
        {
            FlyoutPage f => Current(f.Detail),
            NavigationPage n => Current(n.CurrentPage),
            _ => page,
        };

        IEnumerable<Page> Shown()
        {
            yield return Current(_app.MainPage);
            if (_app.MainPage is FlyoutPage { IsPresented: true } f)
            {
                yield return f.Flyout;
            }
            foreach (var p in PopupStack.Pages)
            {
                yield return p;
            }
        }

        static IEnumerable<Page> Reachable(Page page) => page switch
        {
            null => Enumerable.Empty<Page>(),
            FlyoutPage f => Reachable(f.Flyout).Concat(Reachable(f.Detail)),
            NavigationPage n => n.Stack.SelectMany(Reachable),
            _ => new[] { page },
        };

        // Native views exist for the elements of pages shown at least once and still in the app; effects attach with them.
        void Sync()
        {
            var shown = Shown().Where(p => p != null).ToList();
            if (_syncedVersion == Element.TreeVersion && shown.All(_shownPages.Contains))
            {
                return;
            }
            _syncedVersion = Element.TreeVersion;
            var reachable = Reachable(_app.MainPage).Concat(PopupStack.Pages).ToHashSet();
            _shownPages.RemoveAll(p => !reachable.Contains(p));
            _shownPages.AddRange(shown.Where(p => !_shownPages.Contains(p)));
            var live = new List<Element>();
            foreach (var p in _shownPages)
            {
                Collect(p, live);
            }
            var liveSet = live.ToHashSet();
            foreach (var (e, v) in _views.Where(kv => !liveSet.Contains(kv.Key)).ToList())
            {
                _views.Remove(e);
                v.SetAttached(false);
                v.Effects.ForEach(x => x.Detach());
            }
            var added = new List<NativeView>();
            foreach (var e in live)
            {
                if (!_views.TryGetValue(e, out var v))
                {
                    _views[e] = v = new NativeView(e);
                    added.Add(v);
                }
                foreach (var effect in e.Effects.Where(x => !v.Effects.Contains(x)).ToList())
                {
                    v.Effects.Add(effect);
                    effect.Attach(v);
                }
            }
            added.ForEach(v => v.SetAttached(true));
        }

        static void Collect(Element e, List<Element> into)
        {
            if (e is VisualElement)
            {
                into.Add(e);
            }
            foreach (var c in e.LogicalChildren)
            {
                Collect(c, into);
            }
        }

        /// <summary>
        /// Layout arranges each root page on the fixed screen and then raises SizeChanged. It
        /// repeats while something is still marked dirty, up to ten passes, rather than running the
        /// platform's own measure and layout cycle.
        /// </summary>
        void Layout()
        {
            for (int pass = 0; pass < 10 && VisualElement.LayoutDirty; pass++)
            {
                VisualElement.LayoutDirty = false;
                VisualElement.LayoutPass++;
                var screen = new Rectangle(0, 0, ScreenWidth, ScreenHeight);
                _app.MainPage?.Arrange(screen);
                foreach (var p in PopupStack.Pages)
                {
                    p.Arrange(screen);
                }
                var resized = VisualElement.Resized.ToList();
                VisualElement.Resized.Clear();
                resized.ForEach(v => _dispatcher.Guard(v.RaiseSizeChanged));
            }
        }

        void Back()
        {
            if (PopupStack.Pages.Count > 0)
            {
                PopupStack.Pop();
            }
            else if (_app.MainPage is FlyoutPage { IsPresented: true } f)
            {
                f.IsPresented = false;
            }
            else if (Current(_app.MainPage)?.Parent is NavigationPage { Stack.Count: > 1 } nav)
            {
                nav.PopAsync();
            }
            else
            {
                _notes.Add("back: nothing to close");
            }
        }

        // The native view of the board cell at "column,row".
        NativeView Cell(string at)
        {
            var xy = at.Split(',').Select(int.Parse).ToArray();
            var cell = _board?.Children.FirstOrDefault(c => c is not Image && Grid.GetColumn(c) == xy[0] && Grid.GetRow(c) == xy[1])
                ?? throw new ArgumentException($"no board cell at {at}");
            return _views.TryGetValue(cell, out var v) ? v : throw new ArgumentException($"board cell {at} is not shown");
        }

        // A finger down on the first cell, drawn over each next one and lifted on the last.
        static void Swipe(List<NativeView> cells)
        {
            for (int i = 0; i < cells.Count; i++)
            {
                if (i == 0)
                {
                    cells[i].RaiseTouch(NativeTouchAction.Down);
                }
                cells[i].RaiseTouch(NativeTouchAction.Move);
                if (i == cells.Count - 1)
                {
                    cells[i].RaiseTouch(NativeTouchAction.Up);
                }
            }
        }

        string Render()
        {
            var sb = new StringBuilder();
            foreach (var e in _dispatcher.Errors)
            {
                sb.AppendLine($"! {e.GetType().Name}: {e.Message}");
            }
            _dispatcher.Errors.Clear();
            _notes.ForEach(n => sb.AppendLine("! " + n));
            _notes.Clear();
            _items = new List<Item>();
            _board = null;
            var main = Current(_app.MainPage);
            var popup = PopupStack.Pages.LastOrDefault();
            var flyout = _app.MainPage is FlyoutPage { IsPresented: true } f ? f.Flyout : null;
            var page = popup ?? flyout ?? main;
            sb.AppendLine(popup != null ? $"Popup: {Name(popup)} (over {Name(main)})" : flyout != null ? $"Flyout: {Name(flyout)}" : $"Page: {Name(main)}");
            Walk(page, sb, true);
            return sb.ToString();
        }

        static string Name(Page p) => p == null ? "(none)" : p.GetType().Name + (string.IsNullOrEmpty(p.Title) ? "" : $" \"{p.Title}\"");

        void Walk(Element e, StringBuilder sb, bool enabled)
        {
            if (e is VisualElement ve)
            {
                if (!ve.IsVisible)
                {
                    return;
                }
                enabled &= ve.IsEnabled;
            }
            switch (e)
            {
                case null:
                    return;
                case ContentPage p:
                    Walk(p.TemplateRoot ?? p.Content, sb, enabled);
                    return;
                case ContentPresenter cp:
                    Walk(cp.Presented, sb, enabled);
                    return;
                case Button b:
                    Add(sb, string.Join(" ", new[] { b.Text, b.ImageSource == null ? null : $"({b.ImageSource})" }.Where(t => !string.IsNullOrEmpty(t))), enabled, b, b.Tap);
                    return;
                case ImageButton ib:
                    Add(sb, ib.Source?.ToString(), enabled, ib, ib.Tap);
                    return;
                case Entry en:
                    Add(sb, $"Entry: {en.Text}", enabled, en, () => { });
                    return;
                case Picker pk:
                    Add(sb, $"Picker: {pk.SelectedItem} ({string.Join("|", pk.Options)})", enabled, pk, () => { });
                    return;
                case Switch sw:
                    Add(sb, "Switch: " + (sw.IsToggled ? "on" : "off"), enabled, sw, () => sw.IsToggled = !sw.IsToggled);
                    return;
                case ListView lv:
                    for (int i = 0; i < lv.Cells.Count; i++)
                    {
                        var index = i;
                        var text = Texts((lv.Cells[i] as ViewCell)?.View) + (lv.SelectedItem != null && Equals(lv.SelectedItem, lv.Cells[i].BindingContext) ? " (selected)" : "");
                        if (lv.SelectionMode == ListViewSelectionMode.None)
                        {
                            sb.AppendLine(text);
                        }
                        else
                        {
                            Add(sb, text, enabled, lv, () => lv.Tap(index));
                        }
                    }
                    return;
                case Grid g when IsBoard(g):
                    Board(g, sb);
                    return;
                case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    Add(sb, Texts(v), enabled, v, () => v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(t => t.Tap()));
                    return;
                case Label l:
                    if (!string.IsNullOrEmpty(l.Text))
                    {
                        sb.AppendLine(l.Text);
                    }
                    return;
                case Image i:
                    if (i.Source != null)
                    {
                        sb.AppendLine($"<{i.Source}>");
                    }
                    return;
            }
            foreach (var c in e.LogicalChildren.OfType<VisualElement>().ToList())
            {
                Walk(c, sb, enabled);
            }
        }

        void Add(StringBuilder sb, string text, bool enabled, VisualElement view, Action tap)
        {
            _items.Add(new Item { Tap = tap, View = view });
            sb.AppendLine($"[{_items.Count}] {text}{(enabled ? "" : " (disabled)")}");
        }

        // The texts and image names a person sees inside an element.
        static string Texts(Element e)
        {
            var parts = new List<string>();
            void Visit(Element x)
            {
                if (x is VisualElement { IsVisible: false })
                {
                    return;
                }
                var t = x switch
                {
                    Label l => l.Text,
                    Button b => b.Text,
                    Image i => i.Source?.ToString(),
                    ImageButton ib => ib.Source?.ToString(),
                    _ => null,
                };
                if (!string.IsNullOrEmpty(t))
                {
                    parts.Add(t);
                }
                foreach (var c in x.LogicalChildren)
                {
                    Visit(c);
                }
            }
            if (e != null)
            {
                Visit(e);
            }
            return string.Join(" ", parts);
        }

        // A grid whose children (images aside) each show one letter is the game board.
        static bool IsBoard(Grid g)
        {
            var cells = g.Children.Where(c => c is not Image).ToList();
            return cells.Count > 1 && cells.All(c => Texts(c).Length == 1);
        }

        void Board(Grid g, StringBuilder sb)
        {
            _board = g;
            var cells = g.Children.Where(c => c is not Image).ToList();
            int columns = Math.Max(g.ColumnDefinitions.Count, cells.Max(Grid.GetColumn) + 1), rows = Math.Max(g.RowDefinitions.Count, cells.Max(Grid.GetRow) + 1);
            sb.AppendLine($"Board {columns}x{rows}:");
            for (int r = 0; r < rows; r++)
            {
                var line = new List<string>();
                for (int c = 0; c < columns; c++)
                {
                    var cell = cells.FirstOrDefault(x => Grid.GetColumn(x) == c && Grid.GetRow(x) == r);
                    var token = cell == null ? "." : $"{Texts(cell)}:{CellColor(cell)}";
                    foreach (var image in g.Children.OfType<Image>().Where(i => Grid.GetColumn(i) == c && Grid.GetRow(i) == r))
                    {
                        token += "+" + image.Source;
                    }
                    line.Add(token);
                }
                sb.AppendLine("  " + string.Join(" ", line));
            }
        }

        static Color CellColor(View cell)
        {
            var stack = new Stack<Element>(new[] { cell });
            while (stack.Count > 0)
            {
                var e = stack.Pop();
                if (e is BoxView box)
                {
                    return box.BackgroundColor;
                }
                foreach (var c in e.LogicalChildren)
                {
                    stack.Push(c);
                }
            }
            return cell.BackgroundColor;
        }
    }
}
