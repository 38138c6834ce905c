// Stand-in for Xamarin.Forms: bindable properties and bindable objects.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        public string PropertyName { get; private init; }
        public Type ReturnType { get; private init; }
        public Type DeclaringType { get; private init; }
        public object DefaultValue { get; private init; }
        public BindingMode DefaultBindingMode { get; private init; }
        internal BindingPropertyChangedDelegate Changed;
        internal CoerceValueDelegate Coerce;
        internal CreateDefaultValueDelegate Creator;
        internal bool IsLayoutOutput;

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null) => new()
        {
            PropertyName = propertyName,
            ReturnType = returnType,
            DeclaringType = declaringType,
            DefaultValue = Conv.To(defaultValue, returnType),
            DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode,
            Changed = propertyChanged,
            Coerce = coerceValue,
            Creator = defaultValueCreator,
        };

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null) =>
            Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged, coerceValue, defaultValueCreator);

        internal static BindableProperty P<TOwner, T>(string name, T defaultValue = default, BindingMode mode = BindingMode.OneWay, Action<TOwner> changed = null)
            where TOwner : BindableObject =>
            Create(name, typeof(T), typeof(TOwner), defaultValue, mode, propertyChanged: changed == null ? null : (b, o, n) => changed((TOwner)b));

        internal BindableProperty Output()
        {
            IsLayoutOutput = true;
            return this;
        }
    }

    public class BindableObject : INotifyPropertyChanged
    {
        sealed class Slot
        {
            public object Local, Style, Created;
            public bool HasLocal, HasStyle, HasCreated;
            public BindingExpr Binding;
            public string DynamicKey;
        }

        // How a value is set: from code, by a binding or resource, by a style; or cleared.
        internal const int FromCode = 0, FromBinding = 1, FromStyle = 2, ClearLocal = 3, ClearStyle = 4;

        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject));

        readonly Dictionary<BindableProperty, Slot> _slots = new();
        object _inheritedContext;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property)
        {
            object v;
            _slots.TryGetValue(property, out var s);
            if (s != null && (s.HasLocal || s.HasStyle))
            {
                v = s.HasLocal ? s.Local : s.Style;
            }
            else if (property == BindingContextProperty)
            {
                v = _inheritedContext;
            }
            else if (property.Creator != null)
            {
                s ??= _slots[property] = new Slot();
                if (!s.HasCreated)
                {
                    s.Created = property.Creator(this);
                    s.HasCreated = true;
                }
                v = s.Created;
            }
            else
            {
                v = property.DefaultValue;
            }
            // Coercion runs on every read here; Xamarin.Forms runs coerceValue when a value is set
            // and stores the coerced result.
            return property.Coerce == null ? v : property.Coerce(this, v);
        }

        public void SetValue(BindableProperty property, object value) => Set(property, value, FromCode);

        public void ClearValue(BindableProperty property) => Set(property, null, ClearLocal);

        internal void Set(BindableProperty p, object value, int how)
        {
            var old = GetValue(p);
            var s = SlotOf(p);
            if (how == FromCode)
            {
                if (s.Binding != null && s.Binding.Mode is BindingMode.OneWay or BindingMode.OneTime)
                {
                    s.Binding.Unapply();
                    s.Binding = null;
                }
                s.DynamicKey = null;
            }
            switch (how)
            {
                case FromCode or FromBinding: s.Local = value; s.HasLocal = true; break;
                case FromStyle: s.Style = value; s.HasStyle = true; break;
                case ClearLocal: s.Local = null; s.HasLocal = false; break;
                default: s.Style = null; s.HasStyle = false; break;
            }
            var now = GetValue(p);
            if (!Equals(old, now))
            {
                ValueChanged(p, old, now, how != FromBinding);
            }
        }

        // Re-reads a value whose coercion depends on state outside the property (IsEnabled and a command).
        internal void Recoerce(BindableProperty p, Action change)
        {
            var old = GetValue(p);
            change();
            var now = GetValue(p);
            if (!Equals(old, now))
            {
                ValueChanged(p, old, now, false);
            }
        }

        void ValueChanged(BindableProperty p, object old, object now, bool push)
        {
            if (push && _slots.TryGetValue(p, out var s))
            {
                s.Binding?.PushToSource();
            }
            if (p == BindingContextProperty)
            {
                foreach (var b in _slots.Values.Select(x => x.Binding).Where(b => b != null).ToList())
                {
                    b.Apply();
                }
                OnBindingContextChanged();
            }
            p.Changed?.Invoke(this, old, now);
            OnPropertyChanged(p.PropertyName);
            OnBindablePropertyChanged(p);
        }

        internal virtual void OnBindablePropertyChanged(BindableProperty p) { }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnBindingContextChanged() { }

        Slot SlotOf(BindableProperty p) => _slots.TryGetValue(p, out var s) ? s : _slots[p] = new Slot();

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            var s = SlotOf(targetProperty);
            s.Binding?.Unapply();
            s.DynamicKey = null;
            s.Binding = binding.CreateExpr(this, targetProperty);
            s.Binding.Apply();
        }

        public void SetBinding(BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null) =>
            SetBinding(targetProperty, new Binding(path, mode, converter));

        internal void RemoveBinding(BindableProperty property)
        {
            if (_slots.TryGetValue(property, out var s) && s.Binding != null)
            {
                s.Binding.Unapply();
                s.Binding = null;
            }
        }

        internal void SetDynamicKey(BindableProperty p, string key)
        {
            RemoveBinding(p);
            SlotOf(p).DynamicKey = key;
        }

        internal List<(BindableProperty, string)> DynamicKeys() =>
            _slots.Where(x => x.Value.DynamicKey != null).Select(x => (x.Key, x.Value.DynamicKey)).ToList();

        internal void ReapplyTemplateBindings()
        {
            foreach (var b in _slots.Values.Select(x => x.Binding).Where(b => b is { UsesAncestors: true }).ToList())
            {
                b.Apply();
            }
        }

        internal void SetInheritedBindingContext(object value)
        {
            _slots.TryGetValue(BindingContextProperty, out var s);
            if (s?.Binding != null)
            {
                _inheritedContext = value;
                s.Binding.Apply();
                return;
            }
            if (s is { HasLocal: true } || ReferenceEquals(_inheritedContext, value))
            {
                return;
            }
            var old = _inheritedContext;
            _inheritedContext = value;
            ValueChanged(BindingContextProperty, old, value, false);
        }
    }
}
