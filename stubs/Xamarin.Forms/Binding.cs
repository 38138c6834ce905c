// Stand-in for Xamarin.Forms: bindings (paths with indexers, converters, modes, template and multi bindings).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public object FallbackValue { get; set; }
        internal abstract BindingExpr CreateExpr(BindableObject target, BindableProperty property);
    }

    [ContentProperty(nameof(Path))]
    public class Binding : BindingBase
    {
        public Binding() { }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            Source = source;
        }

        public string Path { get; set; } = ".";
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }

        internal override BindingExpr CreateExpr(BindableObject target, BindableProperty property) =>
            new PathExpr(target, property, this, Path, Converter, ConverterParameter, Source, false);
    }

    [ContentProperty(nameof(Path))]
    public class TemplateBinding : BindingBase
    {
        public string Path { get; set; } = ".";
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        internal override BindingExpr CreateExpr(BindableObject target, BindableProperty property) =>
            new PathExpr(target, property, this, Path, Converter, ConverterParameter, null, true);
    }

    [ContentProperty(nameof(Bindings))]
    public class MultiBinding : BindingBase
    {
        public IList<BindingBase> Bindings { get; set; } = new List<BindingBase>();
        public IMultiValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        internal override BindingExpr CreateExpr(BindableObject target, BindableProperty property) => new MultiExpr(target, property, this);
    }

    // A binding applied to one property of one object.
    internal abstract class BindingExpr
    {
        protected readonly BindableObject Target;
        protected readonly BindableProperty Property;
        readonly BindingBase _binding;

        protected BindingExpr(BindableObject target, BindableProperty property, BindingBase binding)
        {
            Target = target;
            Property = property;
            _binding = binding;
        }

        internal BindingMode Mode => _binding.Mode == BindingMode.Default ? Property.DefaultBindingMode : _binding.Mode;
        internal virtual bool UsesAncestors => false;
        public abstract void Apply();
        public virtual void Unapply() { }
        public virtual void PushToSource() { }

        protected void SetTarget(bool ok, object value)
        {
            if (!ok)
            {
                value = _binding.FallbackValue ?? Property.DefaultValue;
            }
            try
            {
                value = Conv.To(value, Property.ReturnType);
            }
            catch (Exception)
            {
                value = Property.DefaultValue;
            }
            Target.Set(Property, value, BindableObject.FromBinding);
        }
    }

    internal sealed class PathExpr : BindingExpr
    {
        static readonly Dictionary<(Type, string), PropertyInfo> Props = new();

        readonly string[] _parts;
        readonly IValueConverter _converter;
        readonly object _parameter, _source;
        readonly bool _template;
        readonly List<(INotifyPropertyChanged, PropertyChangedEventHandler)> _subscriptions = new();
        internal Action Changed;

        internal PathExpr(BindableObject target, BindableProperty property, BindingBase binding, string path,
            IValueConverter converter, object parameter, object source, bool template) : base(target, property, binding)
        {
            _parts = Split(path);
            _converter = converter;
            _parameter = parameter;
            _source = source;
            _template = template;
        }

        internal override bool UsesAncestors => _template;

        object Source => _template ? TemplatedParent(Target as Element)
            : _source ?? (Property == BindableObject.BindingContextProperty && Target is Element e ? e.Parent?.BindingContext : Target.BindingContext);

        /// <summary>
        /// Only a TemplatedPage with a template root counts as the templated parent here;
        /// Xamarin.Forms also resolves a TemplateBinding against a templated view such as a
        /// ContentView.
        /// </summary>
        static Element TemplatedParent(Element e)
        {
            for (e = e?.Parent; e != null; e = e.Parent)
            {
                if (e is TemplatedPage { TemplateRoot: not null })
                {
                    return e;
                }
            }
            return null;
        }

        static string[] Split(string path)
        {
            var parts = new List<string>();
            var sb = new StringBuilder();
            void Flush()
            {
                if (sb.ToString().Trim() is { Length: > 0 } t)
                {
                    parts.Add(t);
                }
                sb.Clear();
            }
            foreach (var c in path ?? ".")
            {
                if (c == '.' && (sb.Length == 0 || sb[0] != '['))
                {
                    Flush();
                    continue;
                }
                if (c == '[')
                {
                    Flush();
                }
                sb.Append(c);
                if (c == ']')
                {
                    Flush();
                }
            }
            Flush();
            return parts.ToArray();
        }

        public override void Apply()
        {
            if (Mode == BindingMode.OneWayToSource)
            {
                PushToSource();
                return;
            }
            var ok = Evaluate(out var value);
            SetTarget(ok, value);
        }

        public override void Unapply()
        {
            foreach (var (o, h) in _subscriptions)
            {
                o.PropertyChanged -= h;
            }
            _subscriptions.Clear();
        }

        internal bool Evaluate(out object value)
        {
            Unapply();
            value = Source;
            if (value == null)
            {
                return false;
            }
            try
            {
                foreach (var part in _parts)
                {
                    if (value == null)
                    {
                        return false;
                    }
                    if (value is INotifyPropertyChanged npc)
                    {
                        PropertyChangedEventHandler h = (s, e) =>
                        {
                            if (Matches(e.PropertyName, part))
                            {
                                (Changed ?? Apply)();
                            }
                        };
                        npc.PropertyChanged += h;
                        _subscriptions.Add((npc, h));
                    }
                    value = Get(value, part);
                }
            }
            catch (Exception e) when (e is TargetInvocationException or KeyNotFoundException or ArgumentException or MissingMemberException or FormatException)
            {
                value = null;
                return false;
            }
            if (_converter != null)
            {
                value = _converter.Convert(value, Property.ReturnType, _parameter, CultureInfo.CurrentUICulture);
            }
            return true;
        }

        static bool Matches(string name, string part) =>
            string.IsNullOrEmpty(name) || name == part || part[0] == '[' && (name == "Item[]" || name == "Item" || name == "Item" + part);

        static object Get(object obj, string part)
        {
            if (part[0] != '[')
            {
                return (Prop(obj.GetType(), part) ?? throw new MissingMemberException(obj.GetType().Name, part)).GetValue(obj);
            }
            var indexer = Indexer(obj.GetType(), part, out var key);
            return indexer.GetValue(obj, new[] { key });
        }

        static PropertyInfo Indexer(Type type, string part, out object key)
        {
            foreach (var p in type.GetProperties())
            {
                var ps = p.GetIndexParameters();
                if (ps.Length == 1)
                {
                    try
                    {
                        key = Conv.To(part[1..^1], ps[0].ParameterType);
                        return p;
                    }
                    catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException) { }
                }
            }
            throw new MissingMemberException(type.Name, "Item");
        }

        internal static PropertyInfo Prop(Type type, string name)
        {
            lock (Props)
            {
                if (Props.TryGetValue((type, name), out var found))
                {
                    return found;
                }
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
                }
                return Props[(type, name)] = found;
            }
        }

        public override void PushToSource()
        {
            if (Mode is not (BindingMode.TwoWay or BindingMode.OneWayToSource) || _parts.Length == 0)
            {
                return;
            }
            var obj = Source;
            for (int i = 0; i < _parts.Length - 1 && obj != null; i++)
            {
                obj = Get(obj, _parts[i]);
            }
            if (obj == null)
            {
                return;
            }
            var last = _parts[^1];
            object[] index = null;
            PropertyInfo pi;
            if (last[0] == '[')
            {
                pi = Indexer(obj.GetType(), last, out var key);
                index = new[] { key };
            }
            else
            {
                pi = Prop(obj.GetType(), last);
            }
            if (pi?.CanWrite != true)
            {
                return;
            }
            var value = Target.GetValue(Property);
            if (_converter != null)
            {
                value = _converter.ConvertBack(value, pi.PropertyType, _parameter, CultureInfo.CurrentUICulture);
            }
            pi.SetValue(obj, Conv.To(value, pi.PropertyType), index);
        }
    }

    internal sealed class MultiExpr : BindingExpr
    {
        readonly MultiBinding _binding;
        readonly List<PathExpr> _children;

        internal MultiExpr(BindableObject target, BindableProperty property, MultiBinding binding) : base(target, property, binding)
        {
            _binding = binding;
            _children = binding.Bindings.Select(b => (PathExpr)b.CreateExpr(target, property)).ToList();
            _children.ForEach(c => c.Changed = Apply);
        }

        internal override bool UsesAncestors => _children.Any(c => c.UsesAncestors);

        public override void Apply()
        {
            var values = _children.Select(c => c.Evaluate(out var v) ? v : null).ToArray();
            SetTarget(true, _binding.Converter != null
                ? _binding.Converter.Convert(values, Property.ReturnType, _binding.ConverterParameter, CultureInfo.CurrentUICulture)
                : string.Join(" ", values));
        }

        public override void Unapply() => _children.ForEach(c => c.Unapply());
    }
}
