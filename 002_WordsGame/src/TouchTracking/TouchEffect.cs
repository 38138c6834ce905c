/*
 * A routing effect resolved by the name WordsGame.TouchEffect, matching the host's
 * ResolutionGroupName and ExportEffect; OnTouchAction raises TouchAction with the element as
 * sender.
 */
using Xamarin.Forms;

namespace TouchTracking
{
    public class TouchEffect : RoutingEffect
    {
        public event TouchActionEventHandler TouchAction;

        public TouchEffect() : base("WordsGame.TouchEffect")
        {
        }

        public bool Capture { get; set; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            TouchAction?.Invoke(element, args);
        }
    }
}
