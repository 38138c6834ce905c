// Stand-in for Xamarin.Forms: value types, enums and the string forms XAML writes for them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }
    [Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    public enum TextAlignment { Start, Center, End }
    public enum StackOrientation { Vertical, Horizontal }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum SeparatorVisibility { Default, None }
    public enum ListViewSelectionMode { None, Single }
    public enum FlyoutLayoutBehavior { Default, SplitOnLandscape, Split, Popover, SplitOnPortrait }
    public enum GridUnitType { Absolute, Star, Auto }
    public enum LayoutAlignment { Start, Center, End, Fill }

    public readonly record struct Point(double X, double Y);

    public readonly record struct Size(double Width, double Height);

    public readonly record struct Rectangle(double X, double Y, double Width, double Height);

    public readonly record struct Thickness(double Left, double Top, double Right, double Bottom)
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public double HorizontalThickness => Left + Right;
        public double VerticalThickness => Top + Bottom;
        public static implicit operator Thickness(double uniformSize) => new(uniformSize);
    }

    public readonly record struct GridLength(double Value, GridUnitType GridUnitType)
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public static GridLength Auto => new(1, GridUnitType.Auto);
        public static GridLength Star => new(1, GridUnitType.Star);
        public bool IsAbsolute => GridUnitType == GridUnitType.Absolute;
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public bool IsStar => GridUnitType == GridUnitType.Star;
    }

    public readonly record struct LayoutOptions(LayoutAlignment Alignment, bool Expands)
    {
        public static readonly LayoutOptions Start = new(LayoutAlignment.Start, false), Center = new(LayoutAlignment.Center, false),
            End = new(LayoutAlignment.End, false), Fill = new(LayoutAlignment.Fill, false),
            StartAndExpand = new(LayoutAlignment.Start, true), CenterAndExpand = new(LayoutAlignment.Center, true),
            EndAndExpand = new(LayoutAlignment.End, true), FillAndExpand = new(LayoutAlignment.Fill, true);
    }

    public readonly record struct Color(double R, double G, double B, double A)
    {
        public static Color Default => new(-1, -1, -1, -1);
        public bool IsDefault => this == Default;

        public static Color FromRgba(int r, int g, int b, int a) => new(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
        public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
        public static Color FromUint(uint argb) => FromRgba((int)(argb >> 16 & 255), (int)(argb >> 8 & 255), (int)(argb & 255), (int)(argb >> 24));

        /// <summary>
        /// Here any length goes to uint.Parse: a 2-digit "FF" becomes alpha 0 with blue 255, and a
        /// 5-digit string is read with alpha 0. Xamarin.Forms returns Color.Default for lengths
        /// other than 3, 4, 6 or 8 digits.
        /// </summary>
        public static Color FromHex(string hex)
        {
            var h = hex.Trim().TrimStart('#');
            if (h.Length is 3 or 4)
            {
                h = string.Concat(h.Select(c => new string(c, 2)));
            }
            var v = uint.Parse(h, NumberStyles.HexNumber);
            return FromUint(h.Length == 6 ? v | 0xFF000000 : v);
        }

        public string ToHex() => $"#{Byte(A):X2}{Byte(R):X2}{Byte(G):X2}{Byte(B):X2}";

        static int Byte(double v) => (int)Math.Round(v * 255);

        /// <summary>
        /// Gives a field name such as "Red", "#RRGGBB" when opaque, or "#AARRGGBB" otherwise.
        /// Xamarin.Forms' Color.ToString instead lists the A, R, G and B components along with hue,
        /// saturation and luminosity.
        /// </summary>
        public override string ToString() => IsDefault ? "Default" : NameOf(this) ?? (A == 1 ? "#" + ToHex().Substring(3) : ToHex());

        internal static string NameOf(Color c) => Names.TryGetValue(c, out var n) ? n : null;

        internal static Color Parse(string s) => s.StartsWith("#") ? FromHex(s)
            : (Color)(typeof(Color).GetField(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.GetValue(null)
                      ?? throw new FormatException($"Cannot convert \"{s}\" into Color"));

        static Dictionary<Color, string> _names;
        static Dictionary<Color, string> Names => _names ??= typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
            .GroupBy(f => (Color)f.GetValue(null)).ToDictionary(g => g.Key, g => g.First().Name);

        public static readonly Color Transparent = FromRgba(255, 255, 255, 0), Black = FromUint(0xFF000000), White = FromUint(0xFFFFFFFF),
            Gray = FromUint(0xFF808080), LightGray = FromUint(0xFFD3D3D3), DarkGray = FromUint(0xFFA9A9A9), Red = FromUint(0xFFFF0000),
            Orange = FromUint(0xFFFFA500), Yellow = FromUint(0xFFFFFF00), Goldenrod = FromUint(0xFFDAA520), Green = FromUint(0xFF008000),
            ForestGreen = FromUint(0xFF228B22), Blue = FromUint(0xFF0000FF), Purple = FromUint(0xFF800080), Pink = FromUint(0xFFFFC0CB),
            Lavender = FromUint(0xFFE6E6FA);
    }

    public abstract class ImageSource
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        /// <summary>
        /// The assembly argument is ignored and no stream is loaded: only the resource name is
        /// kept. Xamarin.Forms reads the embedded resource from the given assembly, or from the
        /// calling one.
        /// </summary>
        public static ImageSource FromResource(string resource, Assembly sourceAssembly = null) => new StreamImageSource { Resource = resource };
        public static implicit operator ImageSource(string source) => source == null ? null : FromFile(source);
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public override string ToString() => File;
    }

    public sealed class StreamImageSource : ImageSource
    {
        internal string Resource;
        public override string ToString() => string.Join(".", Resource.Split('.').TakeLast(2));
    }

    public class Easing
    {
        readonly Func<double, double> _easingFunc;
        public Easing(Func<double, double> easingFunc) { _easingFunc = easingFunc; }
        public double Ease(double v) => _easingFunc(v);
        public static implicit operator Easing(Func<double, double> func) => new(func);

        public static readonly Easing Linear = new(x => x), SinIn = new(x => 1 - Math.Cos(x * Math.PI / 2)), SinOut = new(x => Math.Sin(x * Math.PI / 2));
    }

    // Turns XAML strings and bound values into the type a property wants.
    internal static class Conv
    {
        /// <summary>
        /// These are fixed point sizes. In Xamarin.Forms, named sizes come from the running
        /// platform through Device.GetNamedSize, so they differ by device.
        /// </summary>
        static readonly Dictionary<NamedSize, double> Sizes = new()
        {
            [NamedSize.Default] = 14, [NamedSize.Micro] = 10, [NamedSize.Small] = 14, [NamedSize.Medium] = 17, [NamedSize.Large] = 22,
            [NamedSize.Body] = 16, [NamedSize.Header] = 14, [NamedSize.Title] = 24, [NamedSize.Subtitle] = 16, [NamedSize.Caption] = 12,
        };

        internal static double Size(NamedSize size) => Sizes[size];

        internal static object To(object value, Type type)
        {
            if (type == null || type == typeof(object))
            {
                return value;
            }
            if (value == null)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
            }
            if (value is string s)
            {
                return FromString(s.Trim(), type);
            }
            if (value is NamedSize ns && type == typeof(double))
            {
                return Sizes[ns];
            }
            var op = Implicit(value.GetType(), type);
            if (op != null)
            {
                return op.Invoke(null, new[] { value });
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static object FromString(string s, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, s, true);
            }
            if (type == typeof(double) && char.IsLetter(s[0]) && Enum.TryParse<NamedSize>(s, out var named))
            {
                return Sizes[named];
            }
            if (type == typeof(Color))
            {
                return Color.Parse(s);
            }
            if (type == typeof(Thickness))
            {
                var n = Numbers(s);
                return n.Length switch { 1 => new Thickness(n[0]), 2 => new Thickness(n[0], n[1]), _ => new Thickness(n[0], n[1], n[2], n[3]) };
            }
            if (type == typeof(GridLength))
            {
                return s.Equals("Auto", StringComparison.OrdinalIgnoreCase) ? GridLength.Auto
                    : s.EndsWith("*") ? new GridLength(s.Length == 1 ? 1 : double.Parse(s[..^1], CultureInfo.InvariantCulture), GridUnitType.Star)
                    : new GridLength(double.Parse(s, CultureInfo.InvariantCulture));
            }
            if (type == typeof(Button.ButtonContentLayout))
            {
                var p = s.Split(',');
                return new Button.ButtonContentLayout(Enum.Parse<Button.ButtonContentLayout.ImagePosition>(p[0].Trim(), true),
                    p.Length > 1 ? double.Parse(p[1], CultureInfo.InvariantCulture) : 10);
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            }
            var op = Implicit(typeof(string), type);
            if (op != null)
            {
                return op.Invoke(null, new object[] { s });
            }
            var member = type.GetField(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.GetValue(null)
                ?? type.GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.GetValue(null);
            return member != null && type.IsInstanceOfType(member) ? member : throw new FormatException($"Cannot convert \"{s}\" into {type}");
        }

        static double[] Numbers(string s) =>
            s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();

        static MethodInfo Implicit(Type from, Type to) =>
            to.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(from.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => m.Name == "op_Implicit" && to.IsAssignableFrom(m.ReturnType) && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));
    }
}
