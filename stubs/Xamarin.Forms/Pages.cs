// Stand-in for Xamarin.Forms: pages, navigation and the application.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Platform;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        void RemovePage(Page page);
    }

    // The Navigation of any element: it acts on the NavigationPage that holds the element when it is used.
    sealed class NavigationProxy : INavigation
    {
        readonly Element _owner;

        internal NavigationProxy(Element owner) { _owner = owner; }

        NavigationPage Found
        {
            get
            {
                for (var e = _owner; e != null; e = e.Parent)
                {
                    if (e is NavigationPage n)
                    {
                        return n;
                    }
                }
                return null;
            }
        }

        NavigationPage Nav => Found ?? throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");

        public IReadOnlyList<Page> NavigationStack => Found?.Stack.ToArray() ?? Array.Empty<Page>();
        public Task PushAsync(Page page) => Nav.PushAsync(page);
        public Task PushAsync(Page page, bool animated) => Nav.PushAsync(page, animated);
        public Task<Page> PopAsync() => Nav.PopAsync();
        public Task<Page> PopAsync(bool animated) => Nav.PopAsync(animated);
        public Task PopToRootAsync() => Nav.PopToRootAsync();
        public Task PopToRootAsync(bool animated) => Nav.PopToRootAsync(animated);
        public void RemovePage(Page page) => Nav.RemovePage(page);
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.P<Page, string>(nameof(Title));
        public static readonly BindableProperty PaddingProperty = BindableProperty.P<Page, Thickness>(nameof(Padding));

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        internal bool IsShown;

        // A page put in another's place under the parent: the old one disappears, the new one appears while shown.
        internal static Page Replace(Element parent, Page old, Page value, bool shown)
        {
            if (shown)
            {
                old?.SendDisappearing();
            }
            if (old != null)
            {
                old.Parent = null;
            }
            if (value != null)
            {
                value.Parent = parent;
                if (shown)
                {
                    value.SendAppearing();
                }
            }
            return value;
        }

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }

        internal virtual IEnumerable<Page> ChildPages => Enumerable.Empty<Page>();

        internal void SendAppearing()
        {
            if (IsShown)
            {
                return;
            }
            IsShown = true;
            OnAppearing();
            foreach (var p in ChildPages.ToList())
            {
                p.SendAppearing();
            }
        }

        internal void SendDisappearing()
        {
            if (!IsShown)
            {
                return;
            }
            IsShown = false;
            foreach (var p in ChildPages.ToList())
            {
                p.SendDisappearing();
            }
            OnDisappearing();
        }

        internal override Size MeasureCore(double width, double height) => new(width, height);
    }

    public class TemplatedPage : Page
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.P<TemplatedPage, ControlTemplate>(nameof(ControlTemplate), changed: p => p.ApplyTemplate());

        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }

        internal View TemplateRoot { get; private set; }

        void ApplyTemplate()
        {
            if (TemplateRoot != null)
            {
                TemplateRoot.Parent = null;
            }
            TemplateRoot = ControlTemplate?.CreateContent() as View;
            if (TemplateRoot != null)
            {
                TemplateRoot.Parent = this;
            }
        }

        internal override IEnumerable<Element> LogicalChildren => TemplateRoot == null ? base.LogicalChildren : base.LogicalChildren.Append(TemplateRoot);
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), propertyChanged: Layout.Reparent);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        internal override IEnumerable<Element> LogicalChildren => Content == null ? base.LogicalChildren : base.LogicalChildren.Append(Content);

        internal override void ArrangeCore(double width, double height)
        {
            var p = Padding;
            View.Place(TemplateRoot ?? Content, p.Left, p.Top, width - p.HorizontalThickness, height - p.VerticalThickness);
        }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.P<NavigationPage, Color>(nameof(BarBackgroundColor), Color.Default);

        readonly List<Page> _stack = new();

        public NavigationPage() { }

        public NavigationPage(Page root) { PushAsync(root); }

        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Page RootPage => _stack.FirstOrDefault();
        public Page CurrentPage => _stack.LastOrDefault();

        internal IReadOnlyList<Page> Stack => _stack;
        internal override IEnumerable<Page> ChildPages => _stack.Count == 0 ? Enumerable.Empty<Page>() : new[] { CurrentPage };
        internal override IEnumerable<Element> LogicalChildren => _stack;

        public Task PushAsync(Page page) => PushAsync(page, true);

        /// <summary>
        /// The animated flag is ignored and the returned task is already complete, so nothing is
        /// left running after the call. Xamarin.Forms runs the transition on the platform, and its
        /// task finishes only when that is done.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            var previous = CurrentPage;
            _stack.Add(page);
            page.Parent = this;
            if (IsShown)
            {
                previous?.SendDisappearing();
                page.SendAppearing();
            }
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);

        /// <summary>
        /// The animated flag is ignored here too. With only the root left, this gives null and
        /// changes nothing.
        /// </summary>
        public Task<Page> PopAsync(bool animated)
        {
            if (_stack.Count < 2)
            {
                return Task.FromResult<Page>(null);
            }
            var page = CurrentPage;
            _stack.Remove(page);
            if (IsShown)
            {
                page.SendDisappearing();
                CurrentPage.SendAppearing();
            }
            page.Parent = null;
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);

        public Task PopToRootAsync(bool animated)
        {
            if (_stack.Count < 2)
            {
                return Task.CompletedTask;
            }
            var top = CurrentPage;
            var removed = _stack.Skip(1).ToList();
            _stack.RemoveRange(1, removed.Count);
            if (IsShown)
            {
                top.SendDisappearing();
                RootPage.SendAppearing();
            }
            removed.ForEach(p => p.Parent = null);
            return Task.CompletedTask;
        }

        internal void RemovePage(Page page)
        {
            // When the page is both the current page and the root, this goes to PopAsync, which
            // leaves the stack as it is and throws nothing. Xamarin.Forms throws an
            // InvalidOperationException when asked to remove the root while it is the current
            // page.
            if (page == CurrentPage)
            {
                PopAsync();
                return;
            }
            _stack.Remove(page);
            page.Parent = null;
        }

        internal override void ArrangeCore(double width, double height) => CurrentPage?.Arrange(new Rectangle(0, 0, width, height));
    }

    public class FlyoutPage : Page
    {
        public static readonly BindableProperty IsPresentedProperty = BindableProperty.Create(nameof(IsPresented), typeof(bool), typeof(FlyoutPage), false, BindingMode.TwoWay);

        Page _flyout, _detail;

        public bool IsPresented { get => (bool)GetValue(IsPresentedProperty); set => SetValue(IsPresentedProperty, value); }
        public FlyoutLayoutBehavior FlyoutLayoutBehavior { get; set; }
        /// <summary>
        /// Any page is accepted as the flyout here. Xamarin.Forms throws when the flyout page has
        /// no Title set.
        /// </summary>
        public Page Flyout { get => _flyout; set => Swap(ref _flyout, value); }
        public Page Detail { get => _detail; set => Swap(ref _detail, value); }

        void Swap(ref Page field, Page value) => field = Page.Replace(this, field, value, IsShown);

        internal override IEnumerable<Page> ChildPages => new[] { _flyout, _detail }.Where(p => p != null);
        internal override IEnumerable<Element> LogicalChildren => ChildPages;

        internal override void ArrangeCore(double width, double height)
        {
            _detail?.Arrange(new Rectangle(0, 0, width, height));
            if (IsPresented)
            {
                _flyout?.Arrange(new Rectangle(0, 0, width, height));
            }
        }
    }

    public class Application : Element
    {
        Page _mainPage;
        bool _started;
        internal bool IsRunning;
        internal readonly List<Page> Popups = new();
        internal readonly Dispatcher Dispatcher;

        public Application()
        {
            Current = this;
            Dispatcher = Dispatcher.Current = new Dispatcher();
            SynchronizationContext.SetSynchronizationContext(Dispatcher);
            MessagingCenter.Reset();
        }

        public static Application Current { get; set; }

        public ResourceDictionary Resources { get => ResourcesField ??= new ResourceDictionary(); set => ResourcesField = value; }

        public Page MainPage
        {
            get => _mainPage;
            set => _mainPage = Page.Replace(this, _mainPage, value, IsRunning);
        }

        internal override IEnumerable<Element> LogicalChildren => _mainPage == null ? Enumerable.Empty<Element>() : new[] { _mainPage };

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }

        // The host (or the device, on its first command) starts the app once; sleep and resume as a phone would send them.
        public void SendStart()
        {
            if (!_started)
            {
                _started = true;
                OnStart();
            }
        }

        public void SendSleep() => OnSleep();
        public void SendResume() => OnResume();
    }
}

namespace Xamarin.Forms.Internals
{
    // The popups shown over the application's page, top last; the popup plugin and the device's back button use it.
    public static class PopupStack
    {
        public static IReadOnlyList<Page> Pages => Application.Current.Popups;

        public static void Push(Page page)
        {
            Application.Current.Popups.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();
        }

        public static Page Pop()
        {
            var page = Application.Current.Popups.Last();
            Remove(page);
            return page;
        }

        public static void Remove(Page page)
        {
            Application.Current.Popups.Remove(page);
            Element.TreeVersion++;
            page.SendDisappearing();
            page.Parent = null;
        }
    }
}
