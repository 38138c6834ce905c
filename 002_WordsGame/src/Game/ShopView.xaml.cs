/*
 * Shop page that passes its navigation to the view model set by its markup, forwards appear and
 * disappear events to it, and keeps four buttons subscribed only while shown.
 */
using WordsGame.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WordsGame.Game
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopView : ContentPage
    {

        public ShopView()
        {
            // Must run first, because the markup sets BindingContext, which the next line needs to
            // be a ShopViewModel.
            InitializeComponent();
            (BindingContext as ShopViewModel).Init(this.Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ViewModelBase).OnAppearing();

            // Subscriptions are renewed on each appearance, pairing with the disposals in
            // OnDisappearing.
            ShowRewardedButton.Subscribe();
            TenHintsButton.Subscribe();
            HundredHintsButton.Subscribe();
            DisableAdsButton.Subscribe();
        }
        protected override void OnDisappearing()
        {
            ShowRewardedButton.Dispose();
            TenHintsButton.Dispose();
            HundredHintsButton.Dispose();
            DisableAdsButton.Dispose();
            base.OnDisappearing();
            (BindingContext as ViewModelBase).OnDisappearing();
        }
    }
}
