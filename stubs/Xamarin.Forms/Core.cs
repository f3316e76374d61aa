// Stand-in for Xamarin.Forms: the bindable-object core, bindings and conversions (headless, no drawing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public sealed class BindableProperty
    {
        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }

        BindableProperty(string name, Type returnType, Type declaringType, object defaultValue)
        {
            PropertyName = name; ReturnType = returnType; DeclaringType = declaringType; DefaultValue = defaultValue;
        }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue);

        internal string Key => DeclaringType.Name + "." + PropertyName;
    }

    public class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<string, BindingBase> bindings = new Dictionary<string, BindingBase>();
        object bindingContext;
        bool hasOwnContext;

        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>(T defaultValue = default, [CallerMemberName] string name = null)
            => values.TryGetValue(name, out var v) ? (T)v : defaultValue;

        protected bool Set<T>(T value, [CallerMemberName] string name = null)
        {
            if (values.TryGetValue(name, out var old) && Equals(old, value)) return false;
            values[name] = value;
            OnPropertyChanged(name);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public object BindingContext
        {
            get => hasOwnContext ? bindingContext : InheritedBindingContext;
            set { bindingContext = value; hasOwnContext = true; ApplyBindingsDeep(); OnPropertyChanged(); }
        }

        internal virtual object InheritedBindingContext => null;

        internal virtual void ApplyBindingsDeep() => ApplyBindings();

        internal void ApplyBindings()
        {
            var context = BindingContext;
            foreach (var pair in bindings.ToList())
                SetPropertyValue(pair.Key, pair.Value.Evaluate(context));
        }

        /// <summary>
        /// Bindings are evaluated only when the binding context or parent is set; Xamarin.Forms
        /// also follows PropertyChanged on the source and pushes two-way changes back.
        /// </summary>
        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            bindings[targetProperty.PropertyName] = binding;
            if (BindingContext != null) SetPropertyValue(targetProperty.PropertyName, binding.Evaluate(BindingContext));
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (property.DeclaringType.IsInstanceOfType(this) && GetType().GetProperty(property.PropertyName) != null)
                SetPropertyValue(property.PropertyName, value);
            else if (!values.TryGetValue(property.Key, out var old) || !Equals(old, value))
            {
                values[property.Key] = value;
                OnPropertyChanged(property.PropertyName);
            }
        }

        public object GetValue(BindableProperty property)
        {
            var clr = property.DeclaringType.IsInstanceOfType(this) ? GetType().GetProperty(property.PropertyName) : null;
            if (clr != null) return clr.GetValue(this);
            return values.TryGetValue(property.Key, out var v) ? v : property.DefaultValue;
        }

        /// <summary>
        /// Reads the resource once, from the Application resources only; Xamarin.Forms searches the
        /// element and its ancestors first and updates the value when the resource changes.
        /// </summary>
        public void SetDynamicResource(BindableProperty property, string key)
            => SetValue(property, Application.Current.Resources[key]);

        internal void SetPropertyValue(string name, object value)
        {
            var property = GetType().GetProperty(name) ?? throw new InvalidOperationException($"{GetType().Name} has no property {name}");
            property.SetValue(this, Converters.To(value, property.PropertyType));
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path)
            => self.SetBinding(targetProperty, new Binding(path));
    }

    public abstract class BindingBase
    {
        public string StringFormat { get; set; }
        internal abstract object Evaluate(object context);
    }

    public sealed class Binding : BindingBase
    {
        public Binding() { }
        public Binding(string path) { Path = path; }
        public string Path { get; set; } = ".";
        public object Source { get; set; }

        internal override object Evaluate(object context)
        {
            object value = Source ?? context;
            if (value == null) return null;
            foreach (var part in (Path ?? ".").Split('.').Where(p => p.Length > 0))
            {
                if (value == null) return null;
                // A missing property throws here; in Xamarin.Forms a failed binding path only logs
                // a warning, and the target keeps its fallback or default value.
                var property = value.GetType().GetProperty(part) ?? throw new InvalidOperationException($"Binding: {value.GetType().Name} has no property {part}");
                value = property.GetValue(value);
            }
            return StringFormat == null ? value : string.Format(CultureInfo.InvariantCulture, StringFormat, value);
        }
    }

    /// <summary>Turns XAML text and bound values into the types of the properties they are set on.</summary>
    public static class Converters
    {
        public static object To(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (target.IsInstanceOfType(value)) return value;
            if (value is string s) return FromString(s.Trim(), target);
            if (target == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
            var implicitOp = target.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == target && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (implicitOp != null) return implicitOp.Invoke(null, new[] { value });
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        static object FromString(string s, Type type)
        {
            if (type == typeof(string) || type == typeof(object)) return s;
            if (type == typeof(double) && Enum.GetNames(typeof(NamedSize)).Contains(s) && Enum.TryParse<NamedSize>(s, out var named)) return Device.GetNamedSize(named, typeof(Label));
            if (type.IsEnum) return Enum.Parse(type, s.Replace("|", ","));
            if (type == typeof(Color)) return Color.FromName(s);
            if (type == typeof(Thickness)) return Thickness.Parse(s);
            if (type == typeof(GridLength)) return GridLength.Parse(s);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture);
            var member = (object)type.GetField(s, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
                ?? type.GetProperty(s, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            if (member != null && type.IsInstanceOfType(member)) return member;
            var implicitOp = type.GetMethod("op_Implicit", new[] { typeof(string) });
            if (implicitOp != null) return implicitOp.Invoke(null, new object[] { s });
            return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }
    }

    public class Element : BindableObject
    {
        Element parent;
        internal readonly Dictionary<string, object> NameScope = new Dictionary<string, object>();

        public string StyleId { get; set; }

        public Element Parent
        {
            get => parent;
            set { parent = value; ApplyBindingsDeep(); }
        }

        internal override object InheritedBindingContext => parent?.BindingContext;

        internal override void ApplyBindingsDeep()
        {
            ApplyBindings();
            foreach (var child in LogicalChildren) child.ApplyBindingsDeep();
        }

        /// <summary>The elements this one holds: what the platform side shows and walks.</summary>
        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        public object FindByName(string name)
        {
            for (var e = this; e != null; e = e.parent)
                if (e.NameScope.TryGetValue(name, out var found)) return found;
            return null;
        }

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        /// <summary>Where XAML puts a child element that names no property.</summary>
        internal virtual void AddContent(object content) => throw new InvalidOperationException($"{GetType().Name} takes no content");

        internal object FindResource(string key)
        {
            for (var e = this; e != null; e = e.parent)
                if (e.Resources.TryGetValue(key, out var value)) return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue)) return appValue;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    /// <summary>
    /// A plain dictionary here, without the MergedDictionaries that Xamarin.Forms offers.
    /// </summary>
    public class ResourceDictionary : Dictionary<string, object> { }

    public class Setter
    {
        /// <summary>
        /// Property is a plain name here, where Xamarin.Forms uses a BindableProperty.
        /// </summary>
        public string Property { get; set; }
        public object Value { get; set; }
    }

    public class Style
    {
        public Style() { }
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    /// <summary>A list that makes its owner the parent of what it holds.</summary>
    public class ElementCollection<T> : System.Collections.ObjectModel.Collection<T> where T : Element
    {
        readonly Element owner;
        public ElementCollection(Element owner) { this.owner = owner; }
        /// <summary>
        /// Removing an item leaves its Parent set; in Xamarin.Forms a layout clears the Parent of a
        /// removed child.
        /// </summary>
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); item.Parent = owner; }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); item.Parent = owner; }
    }

    public interface IGestureRecognizer { }

    public sealed class TapGestureRecognizer : Element, IGestureRecognizer
    {
        public System.Windows.Input.ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public int NumberOfTapsRequired { get; set; } = 1;
        public event EventHandler Tapped;

        public void SendTapped(View sender)
        {
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }

    public sealed class Command : System.Windows.Input.ICommand
    {
        readonly Action<object> execute;
        public Command(Action execute) { this.execute = _ => execute(); }
        public Command(Action<object> execute) { this.execute = execute; }
        public event EventHandler CanExecuteChanged { add { } remove { } }
        /// <summary>
        /// CanExecute is always true and CanExecuteChanged subscriptions are dropped; the
        /// Xamarin.Forms Command takes a canExecute delegate and raises the event through
        /// ChangeCanExecute.
        /// </summary>
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => execute(parameter);
    }
}
