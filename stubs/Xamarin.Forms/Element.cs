// Stand-in for Xamarin.Forms: the element tree, resources, styles and the base of every view.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public class Element : BindableObject
    {
        internal static int TreeVersion;
        Element _parent;
        EffectList _effects;
        internal Dictionary<string, object> NameScope;
        internal ResourceDictionary ResourcesField;

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value)
                {
                    return;
                }
                _parent = value;
                TreeVersion++;
                VisualElement.LayoutDirty = true;
                SetInheritedBindingContext(value?.BindingContext);
                AncestorChanged();
                OnParentSet();
            }
        }

        protected virtual void OnParentSet() { }

        internal virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        public IList<Effect> Effects => _effects ??= new EffectList(this);

        public object FindByName(string name)
        {
            for (var e = this; e != null; e = e.Parent)
            {
                if (e.NameScope != null)
                {
                    return e.NameScope.TryGetValue(name, out var o) ? o : null;
                }
            }
            return null;
        }

        public T FindByName<T>(string name) => (T)FindByName(name);

        /// <summary>
        /// A value changed later in a ResourceDictionary reaches this property here only when the
        /// key is set again or this element's parent chain changes, since the dictionary does not
        /// notify anyone. In Xamarin.Forms, a changed resource updates every dynamic reference to
        /// it.
        /// </summary>
        public void SetDynamicResource(BindableProperty property, string key)
        {
            SetDynamicKey(property, key);
            ResolveDynamicResources();
        }

        internal bool TryFindResource(string key, out object value)
        {
            for (var e = this; e != null; e = e.Parent)
            {
                if (e.ResourcesField != null && e.ResourcesField.TryGetValue(key, out value))
                {
                    return true;
                }
            }
            value = null;
            return Application.Current?.ResourcesField?.TryGetValue(key, out value) == true;
        }

        void ResolveDynamicResources()
        {
            foreach (var (p, key) in DynamicKeys())
            {
                if (TryFindResource(key, out var v))
                {
                    Set(p, Conv.To(v, p.ReturnType), FromBinding);
                }
            }
        }

        void AncestorChanged()
        {
            ResolveDynamicResources();
            ReapplyTemplateBindings();
            OnAncestorChanged();
            foreach (var c in LogicalChildren.ToList())
            {
                c.AncestorChanged();
            }
        }

        internal virtual void OnAncestorChanged() { }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var c in LogicalChildren.ToList())
            {
                c.SetInheritedBindingContext(BindingContext);
            }
        }
    }

    public interface IAnimatable
    {
    }

    public class VisualElement : Element, IAnimatable
    {
        internal static bool LayoutDirty = true;
        internal static readonly List<VisualElement> Resized = new();

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.P<VisualElement, bool>(nameof(IsVisible), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true,
            coerceValue: (b, v) => (bool)v && ((VisualElement)b)._isEnabledCore);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.P<VisualElement, Color>(nameof(BackgroundColor), Color.Default);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.P<VisualElement, double>(nameof(WidthRequest), -1);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.P<VisualElement, double>(nameof(HeightRequest), -1);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.P<VisualElement, double>(nameof(TranslationX)).Output();
        public static readonly BindableProperty TranslationYProperty = BindableProperty.P<VisualElement, double>(nameof(TranslationY)).Output();
        public static readonly BindableProperty ScaleProperty = BindableProperty.P<VisualElement, double>(nameof(Scale), 1).Output();
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.P<VisualElement, bool>(nameof(InputTransparent));
        public static readonly BindableProperty StyleProperty = BindableProperty.P<VisualElement, Style>(nameof(Style), changed: v => v.ApplyStyles());
        public static readonly BindableProperty XProperty = BindableProperty.P<VisualElement, double>(nameof(X)).Output();
        public static readonly BindableProperty YProperty = BindableProperty.P<VisualElement, double>(nameof(Y)).Output();
        public static readonly BindableProperty WidthProperty = BindableProperty.P<VisualElement, double>(nameof(Width), -1).Output();
        public static readonly BindableProperty HeightProperty = BindableProperty.P<VisualElement, double>(nameof(Height), -1).Output();

        bool _isEnabledCore = true;
        Style _implicitStyle;
        HashSet<BindableProperty> _styled = new();
        INavigation _navigation;
        EventHandler _canExecuteHandler;
        Dictionary<(double, double), Size> _measured = new();
        int _measurePass = -1;
        internal static int LayoutPass;

        public event EventHandler SizeChanged;

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
        public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public double X => (double)GetValue(XProperty);
        public double Y => (double)GetValue(YProperty);
        public double Width => (double)GetValue(WidthProperty);
        public double Height => (double)GetValue(HeightProperty);
        public ResourceDictionary Resources { get => ResourcesField ??= new ResourceDictionary(); set => ResourcesField = value; }
        public INavigation Navigation => _navigation ??= new NavigationProxy(this);

        internal bool IsEnabledCore
        {
            set => Recoerce(IsEnabledProperty, () => _isEnabledCore = value);
        }

        // Buttons and taps: a command that cannot execute disables its element.
        internal static void CommandChanged(BindableObject b, object oldValue, object newValue)
        {
            var v = (VisualElement)b;
            v._canExecuteHandler ??= (s, e) => v.UpdateCanExecute();
            if (oldValue is ICommand o)
            {
                o.CanExecuteChanged -= v._canExecuteHandler;
            }
            if (newValue is ICommand n)
            {
                n.CanExecuteChanged += v._canExecuteHandler;
            }
            v.UpdateCanExecute();
        }

        internal virtual void UpdateCanExecute() { }

        internal override void OnBindablePropertyChanged(BindableProperty p)
        {
            if (!p.IsLayoutOutput)
            {
                LayoutDirty = true;
            }
        }

        internal override void OnAncestorChanged()
        {
            Style found = null;
            for (var t = GetType(); t != typeof(Element) && found == null; t = t.BaseType)
            {
                if (TryFindResource(t.FullName, out var o) && o is Style s && (t == GetType() || s.ApplyToDerivedTypes))
                {
                    found = s;
                }
            }
            if (found != _implicitStyle)
            {
                _implicitStyle = found;
                ApplyStyles();
            }
        }

        // An explicit Style replaces the implicit one; a local value beats both.
        void ApplyStyles()
        {
            var values = new Dictionary<BindableProperty, object>();
            (Style ?? _implicitStyle)?.Collect(values);
            foreach (var p in _styled.Where(p => !values.ContainsKey(p)).ToList())
            {
                Set(p, null, ClearStyle);
            }
            foreach (var kv in values)
            {
                Set(kv.Key, kv.Value, FromStyle);
            }
            _styled = values.Keys.ToHashSet();
        }

        // Layout: Measure gives the size wanted (requests honoured, margins left out), Arrange places the element.
        internal Size Measure(double width, double height)
        {
            if (!IsVisible)
            {
                return default;
            }
            if (_measurePass != LayoutPass)
            {
                _measurePass = LayoutPass;
                _measured.Clear();
            }
            if (_measured.TryGetValue((width, height), out var size))
            {
                return size;
            }
            var w = WidthRequest;
            var h = HeightRequest;
            var s = MeasureCore(w >= 0 ? w : width, h >= 0 ? h : height);
            return _measured[(width, height)] = new Size(w >= 0 ? w : s.Width, h >= 0 ? h : s.Height);
        }

        /// <summary>
        /// Without an override, the size here is just the space offered, capped at 40 on each side.
        /// Xamarin.Forms instead asks the native platform for the control's size.
        /// </summary>
        internal virtual Size MeasureCore(double width, double height) => new(Math.Min(width, 40), Math.Min(height, 40));

        internal void Arrange(Rectangle r)
        {
            if (r.Width != Width || r.Height != Height)
            {
                Resized.Add(this);
            }
            Set(XProperty, r.X, FromBinding);
            Set(YProperty, r.Y, FromBinding);
            Set(WidthProperty, r.Width, FromBinding);
            Set(HeightProperty, r.Height, FromBinding);
            ArrangeCore(r.Width, r.Height);
        }

        internal virtual void ArrangeCore(double width, double height) { }

        internal void RaiseSizeChanged() => SizeChanged?.Invoke(this, EventArgs.Empty);
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.P<View, Thickness>(nameof(Margin));
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.P<View, LayoutOptions>(nameof(HorizontalOptions), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.P<View, LayoutOptions>(nameof(VerticalOptions), LayoutOptions.Fill);

        ElementCollection<GestureRecognizer> _gestures;

        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public IList<GestureRecognizer> GestureRecognizers => _gestures ??= new ElementCollection<GestureRecognizer>(this);

        internal override IEnumerable<Element> LogicalChildren => _gestures ?? Enumerable.Empty<Element>();

        internal static Size MeasureWithMargin(View v, double width, double height)
        {
            if (!v.IsVisible)
            {
                return default;
            }
            var m = v.Margin;
            var s = v.Measure(Math.Max(0, width - m.HorizontalThickness), Math.Max(0, height - m.VerticalThickness));
            return new Size(s.Width + m.HorizontalThickness, s.Height + m.VerticalThickness);
        }

        // Places a child in a slot: margins taken off, then its options decide its size and position in what is left.
        internal static void Place(View v, double x, double y, double width, double height)
        {
            if (v == null || !v.IsVisible)
            {
                return;
            }
            var m = v.Margin;
            x += m.Left;
            y += m.Top;
            width = Math.Max(0, width - m.HorizontalThickness);
            height = Math.Max(0, height - m.VerticalThickness);
            var ha = v.HorizontalOptions.Alignment;
            var va = v.VerticalOptions.Alignment;
            if (ha != LayoutAlignment.Fill || va != LayoutAlignment.Fill)
            {
                var s = v.Measure(width, height);
                if (ha != LayoutAlignment.Fill)
                {
                    var w = Math.Min(s.Width, width);
                    x += ha == LayoutAlignment.Center ? (width - w) / 2 : ha == LayoutAlignment.End ? width - w : 0;
                    width = w;
                }
                if (va != LayoutAlignment.Fill)
                {
                    var h = Math.Min(s.Height, height);
                    y += va == LayoutAlignment.Center ? (height - h) / 2 : va == LayoutAlignment.End ? height - h : 0;
                    height = h;
                }
            }
            v.Arrange(new Rectangle(x, y, width, height));
        }
    }

    // A list of elements owned by a parent: adding sets the child's Parent, removing clears it.
    public class ElementCollection<T> : Collection<T> where T : Element
    {
        readonly Element _owner;

        internal ElementCollection(Element owner) { _owner = owner; }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Parent = _owner;
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.Parent = null;
        }

        protected override void SetItem(int index, T item)
        {
            this[index].Parent = null;
            base.SetItem(index, item);
            item.Parent = _owner;
        }

        protected override void ClearItems()
        {
            var old = this.ToList();
            base.ClearItems();
            old.ForEach(x => x.Parent = null);
        }
    }

    /// <summary>
    /// Only insertion is handled here, so a removed or replaced effect keeps its Element.
    /// Xamarin.Forms detaches an effect when it is taken out of the Effects list.
    /// </summary>
    sealed class EffectList : Collection<Effect>
    {
        readonly Element _owner;

        internal EffectList(Element owner) { _owner = owner; }

        protected override void InsertItem(int index, Effect item)
        {
            base.InsertItem(index, item);
            item.Element = _owner;
            Element.TreeVersion++;
        }
    }

    public class ResourceDictionary
    {
        readonly Dictionary<string, object> _values = new();

        public object this[string key] { get => _values[key]; set => _values[key] = value; }
        public void Add(string key, object value) => _values.Add(key, value);
        public void Add(Style implicitStyle) => _values[implicitStyle.TargetType.FullName] = implicitStyle;
        public bool TryGetValue(string key, out object value) => _values.TryGetValue(key, out value);
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Style() { }
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void Collect(Dictionary<BindableProperty, object> values)
        {
            foreach (var s in Setters)
            {
                values[s.Property] = s.Value;
            }
        }
    }

    [ContentProperty(nameof(Value))]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    // Read from XAML and kept; states are not applied.
    public static class VisualStateManager
    {
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups",
            typeof(IList<VisualStateGroup>), typeof(VisualStateManager), defaultValueCreator: b => new List<VisualStateGroup>());

        public static IList<VisualStateGroup> GetVisualStateGroups(VisualElement visualElement) =>
            (IList<VisualStateGroup>)visualElement.GetValue(VisualStateGroupsProperty);
    }

    [ContentProperty(nameof(States))]
    public sealed class VisualStateGroup
    {
        public string Name { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
    }

    [ContentProperty(nameof(Setters))]
    public sealed class VisualState
    {
        public string Name { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }
}
