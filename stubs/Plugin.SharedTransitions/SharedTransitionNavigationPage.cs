// Stand-in for Plugin.SharedTransitions: a NavigationPage whose pages carry their transition settings (kept, not animated).
using Xamarin.Forms;

namespace Plugin.SharedTransitions
{
    public enum BackgroundAnimation { None, Fade, Flip, SlideFromLeft, SlideFromRight, SlideFromTop, SlideFromBottom }

    public class SharedTransitionNavigationPage : NavigationPage
    {
        public static readonly BindableProperty TransitionDurationProperty =
            BindableProperty.CreateAttached("TransitionDuration", typeof(long), typeof(SharedTransitionNavigationPage), 300L);

        public static readonly BindableProperty BackgroundAnimationProperty =
            BindableProperty.CreateAttached("BackgroundAnimation", typeof(BackgroundAnimation), typeof(SharedTransitionNavigationPage), BackgroundAnimation.None);

        public SharedTransitionNavigationPage(Page root) : base(root) { }

        public static long GetTransitionDuration(BindableObject page) => (long)page.GetValue(TransitionDurationProperty);
        public static void SetTransitionDuration(BindableObject page, long value) => page.SetValue(TransitionDurationProperty, value);
        public static BackgroundAnimation GetBackgroundAnimation(BindableObject page) => (BackgroundAnimation)page.GetValue(BackgroundAnimationProperty);
        public static void SetBackgroundAnimation(BindableObject page, BackgroundAnimation value) => page.SetValue(BackgroundAnimationProperty, value);
    }
}
