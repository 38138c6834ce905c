/*
 * Effect looked up by the name given to base; RaiseLoaded and RaiseUnloaded raise their event with
 * the element as sender, or do nothing without subscribers.
 */
using System;
using Xamarin.Forms;

namespace WordsGame.Effects
{
    public class ViewLifecycleEffect : RoutingEffect
    {
        public event EventHandler Loaded;
        public event EventHandler Unloaded;

        public ViewLifecycleEffect() : base("WordsGame.ViewLifecycleEffect")
        {
        }

        public void RaiseLoaded(Element element) => Loaded?.Invoke(element, EventArgs.Empty);

        public void RaiseUnloaded(Element element) => Unloaded?.Invoke(element, EventArgs.Empty);
    }
}
