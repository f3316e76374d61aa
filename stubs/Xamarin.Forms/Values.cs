// Stand-in for Xamarin.Forms: the value types, enums and Device members the app uses.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public struct Color : IEquatable<Color>
    {
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public Color(double r, double g, double b, double a = 1) { R = r; G = g; B = b; A = a; }

        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);

        /// <summary>
        /// Only six- and eight-digit forms are read here: a six-digit value gets an opaque FF alpha
        /// prefix. Xamarin.Forms also accepts the three- and four-digit short forms.
        /// </summary>
        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length == 6) hex = "FF" + hex;
            int v(int i) => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber);
            return FromRgba(v(2), v(4), v(6), v(0));
        }

        /// <summary>A colour by XAML name ("Red", "WhiteSmoke", "Default") or "#RRGGBB".</summary>
        public static Color FromName(string name)
        {
            if (name.StartsWith("#")) return FromHex(name);
            if (name == "Default") return Default;
            var known = (System.Drawing.Color?)typeof(System.Drawing.Color).GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.GetValue(null)
                ?? throw new FormatException($"Unknown colour {name}");
            return FromRgba(known.R, known.G, known.B, known.A);
        }

        public static readonly Color Default = new Color(-1, -1, -1, -1);
        public static readonly Color Transparent = new Color(1, 1, 1, 0);
        public static readonly Color Red = FromName("Red");
        public static readonly Color White = FromName("White");
        public static readonly Color Gray = FromName("Gray");
        public static readonly Color Black = FromName("Black");
        public static readonly Color Green = FromName("Green");

        public bool Equals(Color other) => R == other.R && G == other.G && B == other.B && A == other.A;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => (R, G, B, A).GetHashCode();
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);

        /// <summary>
        /// Gives a known colour's name or #RRGGBB in this stub, while the Xamarin.Forms Color
        /// prints its components as "[Color: A=..., R=..., ...]".
        /// </summary>
        public override string ToString()
        {
            if (this == Default) return "Default";
            int c(double x) => (int)Math.Round(x * 255);
            var me = this;
            var name = typeof(System.Drawing.Color).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Select(p => (System.Drawing.Color)p.GetValue(null))
                .FirstOrDefault(k => k.R == c(me.R) && k.G == c(me.G) && k.B == c(me.B) && k.A == c(me.A));
            return name.IsEmpty ? $"#{c(R):X2}{c(G):X2}{c(B):X2}" : name.Name;
        }
    }

    public struct Thickness
    {
        public double Left, Top, Right, Bottom;
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double horizontal, double vertical) : this(horizontal, vertical, horizontal, vertical) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        internal static Thickness Parse(string s)
        {
            var p = s.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return p.Length == 1 ? new Thickness(p[0]) : p.Length == 2 ? new Thickness(p[0], p[1]) : new Thickness(p[0], p[1], p[2], p[3]);
        }
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type = GridUnitType.Absolute) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);

        internal static GridLength Parse(string s)
        {
            if (s == "Auto") return Auto;
            if (s.EndsWith("*")) return new GridLength(s.Length == 1 ? 1 : double.Parse(s.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
            return new GridLength(double.Parse(s, CultureInfo.InvariantCulture));
        }
    }

    public struct LayoutOptions
    {
        readonly string name;
        LayoutOptions(string name) { this.name = name; }
        public static readonly LayoutOptions Start = new LayoutOptions("Start");
        public static readonly LayoutOptions Center = new LayoutOptions("Center");
        public static readonly LayoutOptions End = new LayoutOptions("End");
        public static readonly LayoutOptions Fill = new LayoutOptions("Fill");
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions("StartAndExpand");
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions("CenterAndExpand");
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions("EndAndExpand");
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions("FillAndExpand");
        public override string ToString() => name;
    }

    public sealed class Keyboard
    {
        readonly string name;
        Keyboard(string name) { this.name = name; }
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public override string ToString() => name;
    }

    [Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    public enum NamedSize { Default, Micro, Small, Medium, Large }
    public enum TextAlignment { Start, Center, End }
    public enum StackOrientation { Vertical, Horizontal }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum SeparatorVisibility { Default, None }
    public enum EditorAutoSizeOption { Disabled, TextChanges }
    [Flags] public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = 15 }

    public static class Device
    {
        public const string Android = "Android";
        public const string iOS = "iOS";
        /// <summary>
        /// Fixed to Android in this stub, unlike Xamarin.Forms, which reports the platform the app
        /// really runs on.
        /// </summary>
        public static string RuntimePlatform => Android;

        /// <summary>
        /// Fixed sizes whatever the element type, whereas Xamarin.Forms asks the running platform
        /// for them.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        /// <summary>Runs the action on the one main-thread loop that the platform side drives.</summary>
        public static void BeginInvokeOnMainThread(Action action)
            => Internals.HeadlessPlatform.MainLoop.Post(_ => action(), null);
    }
}
