// Stand-in for Xamarin.Forms: Device, DependencyService, MessagingCenter, commands, animations and effects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms.Platform;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS", Android = "Android", UWP = "UWP";

        /// <summary>
        /// This stub always reports Android, whatever machine the code runs on. Xamarin.Forms
        /// reports the platform the app is actually running on.
        /// </summary>
        public static string RuntimePlatform => Android;

        /// <summary>
        /// The flags are thrown away in this stub. Xamarin.Forms keeps them in Device.Flags, where
        /// feature flags are checked later.
        /// </summary>
        public static void SetFlags(IReadOnlyList<string> flags) { }

        // Runs the callback on the app's thread every interval, by the device's clock, while it returns true.
        public static void StartTimer(TimeSpan interval, Func<bool> callback) => Dispatcher.Current.AddTimer(interval.TotalMilliseconds, callback);

        public static void BeginInvokeOnMainThread(Action action) => Dispatcher.Current.Post(_ => action(), null);
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> Implementations = new();
        static readonly Dictionary<Type, object> Instances = new();

        public static void Register<T>() where T : class
        {
            foreach (var t in typeof(T).GetInterfaces().Append(typeof(T)))
            {
                Implementations[t] = typeof(T);
            }
            Instances.Remove(typeof(T));
        }

        // A registration made anew (a new start of the app) gets a new instance.
        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            Implementations[typeof(T)] = typeof(TImpl);
            Instances.Remove(typeof(TImpl));
        }

        // The registered implementation of T (one instance for all with GlobalInstance), or null if none is registered.
        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            if (!Implementations.TryGetValue(typeof(T), out var impl))
            {
                return null;
            }
            if (fetchTarget == DependencyFetchTarget.NewInstance)
            {
                return (T)Activator.CreateInstance(impl);
            }
            if (!Instances.TryGetValue(impl, out var instance))
            {
                Instances[impl] = instance = Activator.CreateInstance(impl);
            }
            return (T)instance;
        }
    }

    public static class MessagingCenter
    {
        sealed record Subscription(object Subscriber, string Message, Type Sender, Action<object> Callback, object Source);

        static readonly List<Subscription> Subscriptions = new();

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class =>
            Subscriptions.Add(new Subscription(subscriber, message, typeof(TSender), s => callback((TSender)s), source));

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class =>
            Subscriptions.RemoveAll(s => s.Subscriber == subscriber && s.Message == message && s.Sender == typeof(TSender));

        public static void Send<TSender>(TSender sender, string message) where TSender : class
        {
            foreach (var s in Subscriptions.Where(s => s.Message == message && s.Sender == typeof(TSender) && (s.Source == null || s.Source == sender)).ToList())
            {
                s.Callback(sender);
            }
        }

        // A new Application is a new app process: no subscriptions are left from an earlier one.
        internal static void Reset() => Subscriptions.Clear();
    }

    public class Command : ICommand
    {
        readonly Action<object> _execute;
        readonly Func<object, bool> _canExecute;

        public Command(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public Command(Action execute, Func<bool> canExecute = null) : this(_ => execute(), canExecute == null ? null : _ => canExecute()) { }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => _execute(parameter);

        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    // A parameter that is not a T (null for a value type) can neither execute nor enable the button.
    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute, Func<T, bool> canExecute = null)
            : base(o => { if (IsValid(o)) execute((T)o); }, o => IsValid(o) && (canExecute == null || canExecute((T)o))) { }

        static bool IsValid(object o) => o is T || o == null && (!typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null);
    }

    public class Animation
    {
        readonly Action<double> _callback;
        readonly double _start, _end;
        readonly Easing _easing;
        readonly Action _finished;
        readonly List<(double Begin, double End, Animation Child)> _children = new();
        readonly HashSet<Animation> _done = new();

        public Animation() { }

        public Animation(Action<double> callback, double startValue = 0, double endValue = 1, Easing easing = null, Action finished = null)
        {
            _callback = callback;
            _start = startValue;
            _end = endValue;
            _easing = easing;
            _finished = finished;
        }

        public Animation Add(double beginAt, double finishAt, Animation animation)
        {
            _children.Add((beginAt, finishAt, animation));
            return this;
        }

        public void Commit(IAnimatable owner, string name, uint rate = 16, uint length = 250, Easing easing = null,
            Action<double, bool> finished = null, Func<bool> repeat = null) =>
            AnimationExtensions.Run(owner, name, this, rate, length, easing ?? Easing.Linear, finished, repeat);

        // Moves the animation to t (0..1): its own callback gets its value, each child only inside its time span.
        internal void Step(double t)
        {
            _callback?.Invoke(_start + (_end - _start) * (_easing ?? Easing.Linear).Ease(t));
            foreach (var (begin, end, child) in _children)
            {
                if (t >= end && !_done.Contains(child))
                {
                    _done.Add(child);
                    child.Step(1);
                    child._finished?.Invoke();
                }
                else if (t >= begin && t < end)
                {
                    child.Step((t - begin) / (end - begin));
                }
            }
        }

        internal void Reset()
        {
            _done.Clear();
            _children.ForEach(c => c.Child.Reset());
        }
    }

    public static class AnimationExtensions
    {
        static readonly Dictionary<(IAnimatable, string), object> Running = new();

        internal static void Run(IAnimatable owner, string name, Animation animation, uint rate, uint length, Easing easing,
            Action<double, bool> finished, Func<bool> repeat)
        {
            var token = new object();
            Running[(owner, name)] = token;
            var start = Dispatcher.Current.Now;
            animation.Reset();
            Dispatcher.Current.AddTimer(rate, () =>
            {
                if (!Running.TryGetValue((owner, name), out var t) || t != token)
                {
                    return false;
                }
                var progress = Math.Min(1, (Dispatcher.Current.Now - start) / Math.Max(1, length));
                animation.Step(easing.Ease(progress));
                if (progress < 1)
                {
                    return true;
                }
                finished?.Invoke(1, false);
                if (repeat?.Invoke() == true)
                {
                    start = Dispatcher.Current.Now;
                    animation.Reset();
                    return true;
                }
                Running.Remove((owner, name));
                return false;
            });
        }

        public static bool AbortAnimation(this IAnimatable self, string handle) => Running.Remove((self, handle));
    }

    public abstract class Effect
    {
        internal static readonly Dictionary<string, Type> Registry = new();

        public Element Element { get; internal set; }

        protected abstract void OnAttached();
        protected abstract void OnDetached();

        /// <summary>
        /// An id with nothing registered gives null in this stub. Xamarin.Forms gives an effect
        /// that does nothing instead, so callers there never get null.
        /// </summary>
        public static Effect Resolve(string name) => Registry.TryGetValue(name, out var type) ? (Effect)Activator.CreateInstance(type) : null;

        internal virtual void Attach(NativeView view) => OnAttached();

        internal virtual void Detach() => OnDetached();
    }

    // Stands for the platform effect exported under its id; the platform effect is attached while the element is shown.
    public class RoutingEffect : Effect
    {
        readonly string _effectId;
        Effect _inner;

        protected RoutingEffect(string effectId) { _effectId = effectId; }

        protected override void OnAttached() { }
        protected override void OnDetached() { }

        internal override void Attach(NativeView view)
        {
            _inner = Resolve(_effectId);
            if (_inner != null)
            {
                _inner.Element = Element;
                _inner.Attach(view);
            }
            base.Attach(view);
        }

        internal override void Detach()
        {
            _inner?.Detach();
            _inner = null;
            base.Detach();
        }
    }

    // The platform side of an effect; Container and Control are the device's stand-in for the element's native view.
    public abstract class PlatformEffect : Effect
    {
        public NativeView Container { get; private set; }
        public NativeView Control { get; private set; }

        internal override void Attach(NativeView view)
        {
            Container = Control = view;
            base.Attach(view);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResolutionGroupNameAttribute : Attribute
    {
        public ResolutionGroupNameAttribute(string name) { ShortName = name; }
        public string ShortName { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportEffectAttribute : Attribute
    {
        public ExportEffectAttribute(Type effectType, string uniqueName)
        {
            Type = effectType;
            Id = uniqueName;
        }

        public Type Type { get; }
        public string Id { get; }
    }

    public static class Forms
    {
        // What the platform head does first: registers the effects exported ([ExportEffect] under the assembly's
        // [ResolutionGroupName]) by the given assemblies, else the entry assembly.
        public static void Init(params Assembly[] assemblies)
        {
            foreach (var a in assemblies.Length > 0 ? assemblies : new[] { Assembly.GetEntryAssembly() })
            {
                var group = a.GetCustomAttribute<ResolutionGroupNameAttribute>()?.ShortName;
                foreach (var e in a.GetCustomAttributes<ExportEffectAttribute>())
                {
                    Effect.Registry[group + "." + e.Id] = e.Type;
                }
            }
        }
    }
}
