// Stand-in for Mono.Android: the Android and Java classes the Leonids binding takes.
using Android.Runtime;

namespace Android.App
{
    /// <summary>
    /// Empty here, unlike Mono.Android, whose Activity, View, Bitmap, Random and the rest carry
    /// members; these types give only names and Java registrations.
    /// </summary>
    [Register("android/app/Activity", DoNotGenerateAcw = true)]
    public class Activity : Java.Lang.Object
    {
    }
}

namespace Android.Views
{
    [Register("android/view/View", DoNotGenerateAcw = true)]
    public class View : Java.Lang.Object
    {
    }

    [Register("android/view/ViewGroup", DoNotGenerateAcw = true)]
    public class ViewGroup : View
    {
    }
}

namespace Android.Views.Animations
{
    [Register("android/view/animation/Interpolator")]
    public interface IInterpolator : IJavaObject
    {
    }
}

namespace Android.Graphics
{
    [Register("android/graphics/Bitmap", DoNotGenerateAcw = true)]
    public class Bitmap : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Drawables
{
    [Register("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
    public class Drawable : Java.Lang.Object
    {
    }

    [Register("android/graphics/drawable/AnimationDrawable", DoNotGenerateAcw = true)]
    public class AnimationDrawable : Drawable
    {
    }
}

namespace Java.Util
{
    [Register("java/util/Random", DoNotGenerateAcw = true)]
    public class Random : Java.Lang.Object
    {
    }
}
