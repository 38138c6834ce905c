/*
 * Acts as the app's root flyout page, with MainPage wrapped in a shared-transition navigation page
 * as the detail. Picking a flyout item builds a fresh page of that item's TargetType through its
 * parameterless constructor, titles it and hands it to MainPage.ChangeContent rather than pushing
 * it, then closes the flyout. On UWP the flyout is shown as a popover. Selections within one
 * second of the last accepted one are ignored.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageWrapper : FlyoutPage
    {
        DateTime _lastTimeButtonClicked;
        public MainPageWrapper()
        {
            InitializeComponent();

            Detail = new Plugin.SharedTransitions.SharedTransitionNavigationPage(new MainPage());

            flyoutPage.listView.ItemSelected += OnItemSelected;

            this._lastTimeButtonClicked = DateTime.MinValue;

            if (Device.RuntimePlatform == Device.UWP)
            {
                base.FlyoutLayoutBehavior = Xamarin.Forms.FlyoutLayoutBehavior.Popover;
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if ((DateTime.Now - _lastTimeButtonClicked) > TimeSpan.FromSeconds(1))
            {
                _lastTimeButtonClicked = DateTime.Now;

                // The item is cleared below, which raises this event again; that repeat is
                // ignored, so one tap acts only once.
                var item = e.SelectedItem as FlyoutPageItem;
                if (item == null)
                    return;

                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;

                ((MainPage)((NavigationPage)Detail).RootPage).ChangeContent(page);

                // Closing the flyout and clearing the selection lets the same item be chosen again
                // later.
                IsPresented = false;

                flyoutPage.listView.SelectedItem = null;
            }
        }
    }
}
