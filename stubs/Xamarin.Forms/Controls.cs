// Stand-in for Xamarin.Forms: views, layouts, cells and controls. They hold their values and raise
// their events; the platform side (device host, tests) reads them and acts on them. No layout, no drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Forms
{
    public class VisualElement : Element
    {
        public bool IsVisible { get => Get(true); set => Set(value); }
        public bool IsEnabled { get => Get(true); set => Set(value); }
        public Color BackgroundColor { get => Get(Color.Default); set => Set(value); }
        public double HeightRequest { get => Get(-1.0); set => Set(value); }
        public double WidthRequest { get => Get(-1.0); set => Set(value); }
        public double MinimumHeightRequest { get => Get(-1.0); set => Set(value); }
        public double MinimumWidthRequest { get => Get(-1.0); set => Set(value); }
        public double Opacity { get => Get(1.0); set => Set(value); }
        public bool IsFocused { get => Get(false); private set => Set(value); }

        public Style Style
        {
            get => Get<Style>();
            set
            {
                Set(value);
                // Setters are applied once, by property name, and their values stay when Style is
                // replaced or cleared; Xamarin.Forms removes the old style's values.
                foreach (var setter in value?.Setters ?? Enumerable.Empty<Setter>()) SetPropertyValue(setter.Property, setter.Value);
            }
        }

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        /// <summary>
        /// Always sets IsFocused, raises Focused and returns true; in Xamarin.Forms a platform
        /// renderer handles the request, and Focus returns false when none does.
        /// </summary>
        public bool Focus() { IsFocused = true; Focused?.Invoke(this, new FocusEventArgs(this, true)); return true; }
        public void Unfocus() { IsFocused = false; Unfocused?.Invoke(this, new FocusEventArgs(this, false)); }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }

    public class View : VisualElement
    {
        public LayoutOptions HorizontalOptions { get => Get(LayoutOptions.Fill); set => Set(value); }
        public LayoutOptions VerticalOptions { get => Get(LayoutOptions.Fill); set => Set(value); }
        public Thickness Margin { get => Get<Thickness>(); set => Set(value); }
        public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
    }

    public abstract class Layout : View
    {
        public Thickness Padding { get => Get<Thickness>(); set => Set(value); }
    }

    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout() { Children = CreateChildren(); }
        protected virtual IList<T> CreateChildren() => new ElementCollection<T>(this);
        public IList<T> Children { get; }
        public override IEnumerable<Element> LogicalChildren => Children;
        internal override void AddContent(object content) => Children.Add((T)content);
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get => Get(StackOrientation.Vertical); set => Set(value); }
        public double Spacing { get => Get(6.0); set => Set(value); }
    }

    public class AbsoluteLayout : Layout<View> { }

    public sealed class ColumnDefinition { public GridLength Width { get; set; } = GridLength.Star; }
    public sealed class RowDefinition { public GridLength Height { get; set; } = GridLength.Star; }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);

        protected override IList<View> CreateChildren() => new GridChildren(this);
        public new IGridList<View> Children => (IGridList<View>)base.Children;
        public IList<ColumnDefinition> ColumnDefinitions { get; set; } = new List<ColumnDefinition>();
        public IList<RowDefinition> RowDefinitions { get; set; } = new List<RowDefinition>();

        public static void SetRow(BindableObject view, int row) => view.SetValue(RowProperty, row);
        public static void SetColumn(BindableObject view, int column) => view.SetValue(ColumnProperty, column);

        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
        }

        sealed class GridChildren : ElementCollection<View>, IGridList<View>
        {
            public GridChildren(Grid owner) : base(owner) { }
            public void Add(View view, int left, int top) { SetColumn(view, left); SetRow(view, top); Add(view); }
        }
    }

    public class ScrollView : Layout
    {
        public View Content { get => Get<View>(); set { if (value != null) value.Parent = this; Set(value); } }
        public override IEnumerable<Element> LogicalChildren => Content == null ? Enumerable.Empty<Element>() : new[] { Content };
        internal override void AddContent(object content) => Content = (View)content;
    }

    public class ContentView : Layout
    {
        public View Content { get => Get<View>(); set { if (value != null) value.Parent = this; Set(value); } }
        public override IEnumerable<Element> LogicalChildren => Content == null ? Enumerable.Empty<Element>() : new[] { Content };
        internal override void AddContent(object content) => Content = (View)content;
    }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(Label));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(Label));

        public string Text { get => Get<string>(); set => Set(value); }
        public Color TextColor { get => Get(Color.Default); set => Set(value); }
        public double FontSize { get => Get(14.0); set => Set(value); }
        public string FontFamily { get => Get<string>(); set => Set(value); }
        public FontAttributes FontAttributes { get => Get(FontAttributes.None); set => Set(value); }
        public TextAlignment HorizontalTextAlignment { get => Get(TextAlignment.Start); set => Set(value); }
        public TextAlignment VerticalTextAlignment { get => Get(TextAlignment.Start); set => Set(value); }
    }

    public class Button : View
    {
        public string Text { get => Get<string>(); set => Set(value); }
        public Color TextColor { get => Get(Color.Default); set => Set(value); }
        public Color BorderColor { get => Get(Color.Default); set => Set(value); }
        public double BorderWidth { get => Get(-1.0); set => Set(value); }
        public int CornerRadius { get => Get(-1); set => Set(value); }
        public double FontSize { get => Get(14.0); set => Set(value); }
        public string FontFamily { get => Get<string>(); set => Set(value); }
        public FontAttributes FontAttributes { get => Get(FontAttributes.None); set => Set(value); }
        public System.Windows.Input.ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public event EventHandler Clicked;

        public void SendClicked()
        {
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    public abstract class InputView : View
    {
        public string Text
        {
            get => Get<string>();
            set { var old = Text; if (Set(value)) TextChanged?.Invoke(this, new TextChangedEventArgs(old, value)); }
        }
        public string Placeholder { get => Get<string>(); set => Set(value); }
        public Color PlaceholderColor { get => Get(Color.Default); set => Set(value); }
        public Color TextColor { get => Get(Color.Default); set => Set(value); }
        public Keyboard Keyboard { get => Get(Keyboard.Default); set => Set(value); }
        public int MaxLength { get => Get(int.MaxValue); set => Set(value); }
        public double FontSize { get => Get(14.0); set => Set(value); }
        public string FontFamily { get => Get<string>(); set => Set(value); }
        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Entry : InputView
    {
        public bool IsPassword { get => Get(false); set => Set(value); }
        public TextAlignment HorizontalTextAlignment { get => Get(TextAlignment.Start); set => Set(value); }
    }

    public class Editor : InputView
    {
        public EditorAutoSizeOption AutoSize { get => Get(EditorAutoSizeOption.Disabled); set => Set(value); }
    }

    public abstract class ImageSource : Element
    {
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = stream };
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        /// <summary>
        /// Every string becomes a FileImageSource here; Xamarin.Forms turns an absolute URI that is
        /// not a file URI into a UriImageSource.
        /// </summary>
        public static implicit operator ImageSource(string source) => source == null ? null : FromFile(source);
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public override string ToString() => File;
    }

    public sealed class StreamImageSource : ImageSource
    {
        public Func<Stream> Stream { get; set; }
        public override string ToString() => "(image from stream)";
    }

    public class Image : View
    {
        public ImageSource Source { get => Get<ImageSource>(); set => Set(value); }
        public Aspect Aspect { get => Get(Aspect.AspectFit); set => Set(value); }
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get => Get(false); set => Set(value); }
        public Color Color { get => Get(Color.Default); set => Set(value); }
    }

    public class BoxView : View
    {
        public Color Color { get => Get(Color.Default); set => Set(value); }
    }

    public class DateChangedEventArgs : EventArgs
    {
        public DateChangedEventArgs(DateTime oldDate, DateTime newDate) { OldDate = oldDate; NewDate = newDate; }
        public DateTime OldDate { get; }
        public DateTime NewDate { get; }
    }

    public class DatePicker : View
    {
        public DateTime Date
        {
            get => Get(DateTime.Today);
            // There is no MinimumDate or MaximumDate here, so any date is kept; Xamarin.Forms
            // clamps Date into that range.
            set { var old = Date; if (Set(value.Date)) DateSelected?.Invoke(this, new DateChangedEventArgs(old, value.Date)); }
        }
        public string Format { get => Get("d"); set => Set(value); }
        public Color TextColor { get => Get(Color.Default); set => Set(value); }
        public double FontSize { get => Get(14.0); set => Set(value); }
        public event EventHandler<DateChangedEventArgs> DateSelected;
    }

    public class TimePicker : View
    {
        public TimeSpan Time { get => Get(TimeSpan.Zero); set => Set(value); }
        public string Format { get => Get("t"); set => Set(value); }
        public Color TextColor { get => Get(Color.Default); set => Set(value); }
        public double FontSize { get => Get(14.0); set => Set(value); }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(double oldValue, double newValue) { OldValue = oldValue; NewValue = newValue; }
        public double OldValue { get; }
        public double NewValue { get; }
    }

    public class Stepper : View
    {
        /// <summary>
        /// Changing Minimum or Maximum leaves a Value that now falls outside the range as it is;
        /// Xamarin.Forms clamps Value again when either bound changes.
        /// </summary>
        public double Minimum { get => Get(0.0); set => Set(value); }
        public double Maximum { get => Get(100.0); set => Set(value); }
        public double Increment { get => Get(1.0); set => Set(value); }
        public double Value
        {
            get => Get(0.0);
            set
            {
                var old = Value;
                if (Set(Math.Max(Minimum, Math.Min(Maximum, value)))) ValueChanged?.Invoke(this, new ValueChangedEventArgs(old, Value));
            }
        }
        public event EventHandler<ValueChangedEventArgs> ValueChanged;
    }

    public class MenuItem : Element
    {
        public string Text { get => Get<string>(); set => Set(value); }
        public bool IsDestructive { get => Get(false); set => Set(value); }
        public object CommandParameter { get => Get<object>(); set => Set(value); }
        public System.Windows.Input.ICommand Command { get; set; }
        public event EventHandler Clicked;

        public void Activate()
        {
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class Cell : Element
    {
        protected Cell() { ContextActions = new ElementCollection<MenuItem>(this); }
        public IList<MenuItem> ContextActions { get; }
    }

    public class ViewCell : Cell
    {
        public View View { get => Get<View>(); set { if (value != null) value.Parent = this; Set(value); } }
        internal override void AddContent(object content) => View = (View)content;
        public override IEnumerable<Element> LogicalChildren => ContextActions.Cast<Element>().Concat(View == null ? Enumerable.Empty<Element>() : new[] { View });
    }

    public class DataTemplate
    {
        readonly Func<object> loadTemplate;
        public DataTemplate(Func<object> loadTemplate) { this.loadTemplate = loadTemplate; }
        public DataTemplate(Type type) { loadTemplate = () => Activator.CreateInstance(type); }
        public object CreateContent() => loadTemplate();
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class ListView : View
    {
        public IEnumerable ItemsSource { get => Get<IEnumerable>(); set => Set(value); }
        public DataTemplate ItemTemplate { get => Get<DataTemplate>(); set => Set(value); }
        public bool IsPullToRefreshEnabled { get => Get(false); set => Set(value); }
        public bool IsRefreshing { get => Get(false); set => Set(value); }
        public bool HasUnevenRows { get => Get(false); set => Set(value); }
        public Color SeparatorColor { get => Get(Color.Default); set => Set(value); }
        public SeparatorVisibility SeparatorVisibility { get => Get(SeparatorVisibility.Default); set => Set(value); }
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler Refreshing;

        public object SelectedItem
        {
            get => Get<object>();
            set
            {
                if (!Set(value)) return;
                var index = value == null ? -1 : (ItemsSource?.Cast<object>().ToList().IndexOf(value) ?? -1);
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value, index));
            }
        }

        /// <summary>The rows as the platform shows them: one cell per item, made from ItemTemplate and bound to the item.</summary>
        public IList<Cell> CreateCells()
        {
            var cells = new List<Cell>();
            foreach (var item in ItemsSource ?? Enumerable.Empty<object>())
            {
                var cell = ItemTemplate?.CreateContent() as Cell ?? new TextCell { Text = item?.ToString() };
                cell.BindingContext = item;
                cell.Parent = this;
                cells.Add(cell);
            }
            return cells;
        }

        public void BeginRefresh() { IsRefreshing = true; Refreshing?.Invoke(this, EventArgs.Empty); }
        public void EndRefresh() => IsRefreshing = false;
    }

    public class TextCell : Cell
    {
        public string Text { get => Get<string>(); set => Set(value); }
    }
}
