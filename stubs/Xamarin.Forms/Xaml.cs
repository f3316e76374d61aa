// Stand-in for Xamarin.Forms.Xaml: reads a page's embedded .xaml at run time and builds its elements.
// Element types, x:Name and event handler names are checked; visual-only attributes that no stand-in
// control models are skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The option is only stored: XAML is always parsed at run time here, whereas in
        /// Xamarin.Forms Compile turns it into code at build time.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath) { FilePath = filePath; }
        public string FilePath { get; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }

    public static class Extensions
    {
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const string XNs = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly Dictionary<string, XDocument> byClass = new Dictionary<string, XDocument>();

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var root = FindXaml(callingType).Root;
            new Loader(view).Fill(view, root);
            return view;
        }

        static XDocument FindXaml(Type type)
        {
            lock (byClass)
            {
                if (!byClass.ContainsKey(type.FullName))
                {
                    var assembly = type.Assembly;
                    foreach (var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                    {
                        using (var stream = assembly.GetManifestResourceStream(name))
                        {
                            var doc = XDocument.Load(stream);
                            var cls = (string)doc.Root.Attribute(XName.Get("Class", XNs));
                            if (cls != null) byClass[cls] = doc;
                        }
                    }
                }
                return byClass.TryGetValue(type.FullName, out var found) ? found : throw new XamlParseException($"No embedded XAML for {type.FullName}");
            }
        }

        sealed class Loader
        {
            readonly object root;
            readonly Element scopeOwner;

            public Loader(object root, Element scopeOwner = null) { this.root = root; this.scopeOwner = scopeOwner ?? root as Element; }

            public object Create(XElement node)
            {
                if (node.Name.LocalName == "OnPlatform") return OnPlatform(node);
                var type = ResolveType(node.Name);
                if (node.Name.LocalName == "Color" && node.Name.NamespaceName == FormsNs) return Color.FromName(node.Value.Trim());
                if (type == typeof(DataTemplate))
                {
                    var content = node.Elements().Single();
                    return new DataTemplate(() => new Loader(root, new Element()).Create(content));
                }
                var instance = Activator.CreateInstance(type);
                Fill(instance, node);
                return instance;
            }

            public void Fill(object target, XElement node)
            {
                foreach (var attribute in node.Attributes()) SetAttribute(target, attribute);
                foreach (var child in node.Elements())
                {
                    var local = child.Name.LocalName;
                    var dot = local.IndexOf('.');
                    if (dot > 0) SetPropertyElement(target, child, local.Substring(0, dot), local.Substring(dot + 1));
                    else if (target is ResourceDictionary dictionary)
                        dictionary[(string)child.Attribute(XName.Get("Key", XNs))] = Create(child);
                    else if (target is Style style) style.Setters.Add((Setter)Create(child));
                    else ((Element)target).AddContent(Create(child));
                }
            }

            void SetPropertyElement(object target, XElement node, string owner, string name)
            {
                var ownerType = ResolveType(XName.Get(owner, node.Name.NamespaceName));
                var values = node.Elements().Select(Create).ToList();
                if (!ownerType.IsInstanceOfType(target))
                {
                    var attached = (BindableProperty)ownerType.GetField(name + "Property")?.GetValue(null);
                    if (attached == null) return;
                    ((BindableObject)target).SetValue(attached, values.Single());
                    return;
                }
                var property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    ?? target.GetType().GetProperty(name) ?? throw new XamlParseException($"{target.GetType().Name} has no property {name}");
                var current = property.GetValue(target);
                if (current is IList list && !(current is string) && !property.PropertyType.IsArray && (values.Count != 1 || !property.PropertyType.IsInstanceOfType(values[0])))
                    foreach (var value in values) list.Add(value);
                else if (current is ResourceDictionary resources && values.Single() is ResourceDictionary loaded)
                    foreach (var pair in loaded) resources[pair.Key] = pair.Value;
                else property.SetValue(target, Converters.To(values.Single(), property.PropertyType));
            }

            void SetAttribute(object target, XAttribute attribute)
            {
                var name = attribute.Name;
                if (name.NamespaceName == XNs)
                {
                    if (name.LocalName == "Name")
                    {
                        scopeOwner.NameScope[attribute.Value] = target;
                        if (target is Element element) element.StyleId = element.StyleId ?? attribute.Value;
                    }
                    return;
                }
                if (attribute.IsNamespaceDeclaration || name.NamespaceName != "") return;
                var local = name.LocalName;
                var dot = local.IndexOf('.');
                if (dot > 0)
                {
                    var ownerType = ResolveType(XName.Get(local.Substring(0, dot), attribute.Parent.GetDefaultNamespace().NamespaceName));
                    var attached = (BindableProperty)ownerType.GetField(local.Substring(dot + 1) + "Property")?.GetValue(null);
                    if (attached != null) ((BindableObject)target).SetValue(attached, Converters.To(attribute.Value, attached.ReturnType));
                    return;
                }
                var type = target.GetType();
                var evt = type.GetEvent(local);
                if (evt != null)
                {
                    var method = root.GetType().GetMethod(attribute.Value, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                        ?? throw new XamlParseException($"{root.GetType().Name} has no handler {attribute.Value} for {type.Name}.{local}");
                    evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType, root, method));
                    return;
                }
                var property = type.GetProperty(local, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) ?? type.GetProperty(local);
                if (property == null || !property.CanWrite) return;
                var text = attribute.Value.Trim();
                if (text.StartsWith("{") && text.EndsWith("}"))
                {
                    // Only StaticResource and Binding are understood here, and markup nested
                    // inside an argument is not parsed; Xamarin.Forms also handles
                    // DynamicResource, x:Static, x:Reference and others, which throw here.
                    var (kind, args) = ParseMarkup(text);
                    if (kind == "StaticResource") property.SetValue(target, Converters.To(FindResource(target, args[""]), property.PropertyType));
                    else if (kind == "Binding")
                    {
                        // Only Path, or the unnamed first argument, and StringFormat are read,
                        // while Mode, Converter and Source, which Xamarin.Forms applies, are
                        // dropped.
                        var binding = new Binding(args.TryGetValue("Path", out var path) ? path : args.TryGetValue("", out var p) ? p : ".");
                        if (args.TryGetValue("StringFormat", out var format)) binding.StringFormat = format;
                        ((BindableObject)target).SetBinding(BindableProperty.Create(local, property.PropertyType, type), binding);
                    }
                    else throw new XamlParseException($"Markup extension {kind} is not supported");
                }
                else if (property.PropertyType == typeof(Type)) property.SetValue(target, ResolveType(XName.Get(text, FormsNs)));
                else property.SetValue(target, Converters.To(text, property.PropertyType));
            }

            // The element is not in the tree yet while its attributes are read: look from the page being loaded.
            object FindResource(object target, string key)
                => (target as Element)?.Parent?.FindResource(key) ?? (root as Element)?.FindResource(key) ?? Application.Current.Resources[key];

            static (string, Dictionary<string, string>) ParseMarkup(string text)
            {
                var body = text.Substring(1, text.Length - 2).Trim();
                var space = body.IndexOf(' ');
                var kind = space < 0 ? body : body.Substring(0, space);
                var args = new Dictionary<string, string>();
                var rest = space < 0 ? "" : body.Substring(space + 1);
                foreach (var part in SplitArguments(rest))
                {
                    var eq = part.IndexOf('=');
                    if (eq < 0) args[""] = part.Trim();
                    else args[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim().Trim('\'');
                }
                return (kind, args);
            }

            static IEnumerable<string> SplitArguments(string s)
            {
                var start = 0; var quoted = false;
                for (var i = 0; i < s.Length; i++)
                {
                    if (s[i] == '\'') quoted = !quoted;
                    else if (s[i] == ',' && !quoted) { yield return s.Substring(start, i - start); start = i + 1; }
                }
                if (s.Trim().Length > 0) yield return s.Substring(start);
            }

            object OnPlatform(XElement node)
            {
                var typeName = (string)node.Attribute(XName.Get("TypeArguments", XNs));
                // Of the x: type arguments only x:Double and x:String are recognised; another such
                // as x:Int32 is looked up as a Forms element and throws, while Xamarin.Forms
                // accepts it.
                var type = typeName == "x:Double" ? typeof(double) : typeName == "x:String" ? typeof(string) : ResolveType(XName.Get(typeName, FormsNs));
                var on = node.Elements().FirstOrDefault(e => ((string)e.Attribute("Platform")).Split(',').Select(p => p.Trim()).Contains(Device.RuntimePlatform));
                return on == null ? null : Converters.To((string)on.Attribute("Value"), type);
            }

            Type ResolveType(XName name)
            {
                var ns = name.NamespaceName;
                if (ns == FormsNs)
                    return typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName)
                        ?? throw new XamlParseException($"Unknown element {name.LocalName}");
                if (ns.StartsWith("clr-namespace:"))
                {
                    // Any ;assembly= part is ignored: the type is sought in the page's assembly
                    // and then in every loaded assembly, whereas Xamarin.Forms loads it from the
                    // named assembly.
                    var parts = ns.Substring("clr-namespace:".Length).Split(';');
                    var full = parts[0] + "." + name.LocalName;
                    var type = root.GetType().Assembly.GetType(full)
                        ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(full)).FirstOrDefault(t => t != null);
                    return type ?? throw new XamlParseException($"Unknown element {full}");
                }
                throw new XamlParseException($"Unknown XML namespace {ns}");
            }
        }
    }
}
