// Stand-ins for the Android head's platform effects: touches and the view lifecycle, fed by the text device.
using System.Linq;
using TouchTracking;
using WordsGame.Effects;
using WordsGame.Host;
using Xamarin.Forms;
using Xamarin.Forms.Platform;

[assembly: ResolutionGroupName("WordsGame")]
[assembly: ExportEffect(typeof(TouchEffectPlatform), "TouchEffect")]
[assembly: ExportEffect(typeof(ViewLifecycleEffectPlatform), "ViewLifecycleEffect")]

namespace WordsGame.Host
{
    // Raises the game's TouchEffect from the finger on the view (Capture off: each view gets its own touches).
    public class TouchEffectPlatform : PlatformEffect
    {
        /// <summary>
        /// Touches from the native container are raised on this effect's element.
        /// </summary>
        protected override void OnAttached() => Container.Touch += OnTouch;

        /// <summary>
        /// Unsubscribing keeps a detached element from getting further touches.
        /// </summary>
        protected override void OnDetached() => Container.Touch -= OnTouch;

        private void OnTouch(object sender, NativeTouchEventArgs e)
        {
            // Any native action other than Down, Move or Up is reported as Cancelled.
            var type = e.Action == NativeTouchAction.Down ? TouchActionType.Pressed
                : e.Action == NativeTouchAction.Move ? TouchActionType.Moved
                : e.Action == NativeTouchAction.Up ? TouchActionType.Released : TouchActionType.Cancelled;
            // First() requires that the element carries the game's TouchEffect. InContact is true
            // for every type except Released.
            Element.Effects.OfType<TouchEffect>().First().OnTouchAction(Element, new TouchActionEventArgs(e.Id, type, e.Location, type != TouchActionType.Released));
        }
    }

    // Raises the game's ViewLifecycleEffect when the view is attached to the window and detached from it.
    public class ViewLifecycleEffectPlatform : PlatformEffect
    {
        protected override void OnAttached()
        {
            Container.AttachedToWindow += OnAttachedToWindow;
            Container.DetachedFromWindow += OnDetachedFromWindow;
        }

        protected override void OnDetached()
        {
            Container.AttachedToWindow -= OnAttachedToWindow;
            Container.DetachedFromWindow -= OnDetachedFromWindow;
        }

        /// <summary>
        /// First() requires that the element carries the game's ViewLifecycleEffect.
        /// </summary>
        private void OnAttachedToWindow(object sender, System.EventArgs e) => Element.Effects.OfType<ViewLifecycleEffect>().First().RaiseLoaded(Element);

        private void OnDetachedFromWindow(object sender, System.EventArgs e) => Element.Effects.OfType<ViewLifecycleEffect>().First().RaiseUnloaded(Element);
    }
}
