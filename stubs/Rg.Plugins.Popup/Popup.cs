// Stand-in for Rg.Plugins.Popup: popup pages shown over the application's page, and their navigation.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Animations
{
    // Kept as set; the device shows a popup at once.
    public class ScaleAnimation
    {
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.Linear;
        public Easing EasingOut { get; set; } = Easing.Linear;
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        public bool HasBackgroundAnimation { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool HasKeyboardOffset { get; set; } = true;
        public bool HasSystemPadding { get; set; } = true;
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
        public Animations.ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new Navigation();

        // Push raises the popup's OnAppearing before it returns; Pop first lets the tap being handled finish, as the phone
        // removes a popup after the touch, then raises its OnDisappearing.
        sealed class Navigation : IPopupNavigation
        {
            public IReadOnlyList<PopupPage> PopupStack => Xamarin.Forms.Internals.PopupStack.Pages.OfType<PopupPage>().ToList();

            /// <summary>
            /// Both methods ignore animate, which in Rg.Plugins.Popup animates the page in or out.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                Xamarin.Forms.Internals.PopupStack.Push(page);
                return Task.CompletedTask;
            }

            public async Task PopAsync(bool animate = true)
            {
                await Task.Yield();
                Xamarin.Forms.Internals.PopupStack.Pop();
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    // The game only names this namespace in a using.
    public static class NavigationExtension
    {
    }
}
