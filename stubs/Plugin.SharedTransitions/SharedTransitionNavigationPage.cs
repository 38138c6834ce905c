// Stand-in for Plugin.SharedTransitions: a NavigationPage whose pages carry their transition settings (kept, not animated).
using Xamarin.Forms;

namespace Plugin.SharedTransitions
{
    public enum BackgroundAnimation { None, SlideFromRight }

    /// <summary>
    /// Unlike the plugin, pushes and pops here run no transition animation.
    /// </summary>
    public class SharedTransitionNavigationPage : NavigationPage
    {
        public static readonly BindableProperty TransitionDurationProperty =
            BindableProperty.CreateAttached("TransitionDuration", typeof(long), typeof(SharedTransitionNavigationPage), 300L);

        public static readonly BindableProperty BackgroundAnimationProperty =
            BindableProperty.CreateAttached("BackgroundAnimation", typeof(BackgroundAnimation), typeof(SharedTransitionNavigationPage), BackgroundAnimation.None);

        public SharedTransitionNavigationPage(Page root) : base(root) { }
    }
}
