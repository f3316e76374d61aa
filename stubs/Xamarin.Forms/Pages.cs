// Stand-in for Xamarin.Forms: application, pages, navigation, alerts and DependencyService.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        public static Application Current { get; set; }

        public Application() { Current = this; }

        public Page MainPage
        {
            get => Get<Page>();
            set { if (value != null) value.Parent = this; Set(value); }
        }

        public override IEnumerable<Element> LogicalChildren => MainPage == null ? Enumerable.Empty<Element>() : new[] { MainPage };

        protected virtual void OnStart() { }

        /// <summary>Called by the platform when the app has been loaded: starts it and shows its main page.</summary>
        public void SendStart() { OnStart(); MainPage?.SendAppearing(); }
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        void InsertPageBefore(Page page, Page before);
    }

    public class Page : VisualElement
    {
        public string Title { get => Get<string>(); set => Set(value); }

        /// <summary>The navigation of the nearest NavigationPage this page stands in.</summary>
        public INavigation Navigation
        {
            get
            {
                for (Element e = this; e != null; e = e.Parent)
                    if (e is NavigationPage nav) return nav;
                // Outside a NavigationPage this stub throws as soon as Navigation is read, while
                // in Xamarin.Forms Navigation is always available and it is the push that fails.
                throw new InvalidOperationException("Page is not inside a NavigationPage");
            }
        }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;

        public virtual void SendAppearing() { OnAppearing(); Appearing?.Invoke(this, EventArgs.Empty); }
        public virtual void SendDisappearing() { OnDisappearing(); Disappearing?.Invoke(this, EventArgs.Empty); }
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        /// <summary>
        /// In this stub an alert only goes into HeadlessPlatform's pending list and log, and its
        /// task completes when Alert.Respond is called; nothing is shown, unlike Xamarin.Forms,
        /// where the platform displays a dialog.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel) => HeadlessPlatform.ShowAlert(title, message, null, cancel);
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => HeadlessPlatform.ShowAlert(title, message, accept, cancel);
    }

    public class ContentPage : Page
    {
        public View Content { get => Get<View>(); set { if (value != null) value.Parent = this; Set(value); } }
        public override IEnumerable<Element> LogicalChildren => Content == null ? Enumerable.Empty<Element>() : new[] { Content };
        internal override void AddContent(object content) => Content = (View)content;
    }

    public class NavigationPage : Page, INavigation
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage));

        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root) { Push(root); }

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static View GetTitleView(BindableObject page) => (View)page.GetValue(TitleViewProperty);

        public Page CurrentPage => stack.LastOrDefault();
        public IReadOnlyList<Page> NavigationStack => stack.ToList();
        public override IEnumerable<Element> LogicalChildren => stack;

        void Push(Page page) { page.Parent = this; stack.Add(page); }

        public Task PushAsync(Page page) => PushAsync(page, true);

        /// <summary>
        /// The animated flag is ignored and the returned task is already complete, while in
        /// Xamarin.Forms the push can animate and the task completes when it ends.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            CurrentPage?.SendDisappearing();
            Push(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated)
        {
            if (stack.Count < 2) return Task.FromResult<Page>(null);
            var top = CurrentPage;
            stack.Remove(top);
            top.SendDisappearing();
            CurrentPage.SendAppearing();
            return Task.FromResult(top);
        }

        /// <summary>
        /// Unlike Xamarin.Forms, which rejects a page already in the stack with an
        /// ArgumentException, this stub inserts it again.
        /// </summary>
        public void InsertPageBefore(Page page, Page before)
        {
            var index = stack.IndexOf(before);
            if (index < 0) throw new ArgumentException("before is not in the navigation stack");
            page.Parent = this;
            stack.Insert(index, page);
        }

        public override void SendAppearing() { base.SendAppearing(); CurrentPage?.SendAppearing(); }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage.SendBackButtonPressed()) return true;
            if (stack.Count < 2) return false;
            PopAsync();
            return true;
        }
    }

    public class TabbedPage : Page
    {
        readonly List<Page> children = new List<Page>();
        Page current;

        public TabbedPage() { Children = new TabList(this); }

        public IList<Page> Children { get; }
        public override IEnumerable<Element> LogicalChildren => children;
        internal override void AddContent(object content) => Children.Add((Page)content);

        public Page CurrentPage
        {
            get => current ?? children.FirstOrDefault();
            set
            {
                if (value == CurrentPage) return;
                CurrentPage?.SendDisappearing();
                current = value;
                value.SendAppearing();
                OnPropertyChanged();
            }
        }

        public override void SendAppearing() { base.SendAppearing(); CurrentPage?.SendAppearing(); }
        public override void SendDisappearing() { CurrentPage?.SendDisappearing(); base.SendDisappearing(); }
        protected override bool OnBackButtonPressed() => CurrentPage?.SendBackButtonPressed() ?? false;

        /// <summary>
        /// Only adding is tracked: removing, replacing or clearing tabs through Children leaves
        /// them in LogicalChildren, CurrentPage and their Parent, unlike Xamarin.Forms, where
        /// removed tabs leave the page.
        /// </summary>
        sealed class TabList : System.Collections.ObjectModel.Collection<Page>
        {
            readonly TabbedPage owner;
            public TabList(TabbedPage owner) { this.owner = owner; }
            protected override void InsertItem(int index, Page item) { base.InsertItem(index, item); owner.children.Insert(index, item); item.Parent = owner; }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementor) { Implementor = implementor; }
        public Type Implementor { get; }
    }

    /// <summary>Finds the implementations that assemblies register with [assembly: Dependency(typeof(X))].</summary>
    public static class DependencyService
    {
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static T Get<T>() where T : class
        {
            lock (instances)
            {
                if (instances.TryGetValue(typeof(T), out var found)) return (T)found;
                var type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetCustomAttributes<DependencyAttribute>())
                    .Select(d => d.Implementor)
                    .FirstOrDefault(typeof(T).IsAssignableFrom);
                var instance = type == null ? null : (T)Activator.CreateInstance(type);
                if (instance != null) instances[typeof(T)] = instance;
                return instance;
            }
        }
    }
}

namespace Xamarin.Forms.Internals
{
    /// <summary>An alert the app shows; the platform side answers it.</summary>
    public sealed class Alert
    {
        internal Alert(string title, string message, string accept, string cancel) { Title = title; Message = message; Accept = accept; Cancel = cancel; }
        public string Title { get; }
        public string Message { get; }
        public string Accept { get; }
        public string Cancel { get; }
        internal readonly TaskCompletionSource<bool> Answer = new TaskCompletionSource<bool>();

        /// <summary>The user's answer: true for Accept, false for Cancel.</summary>
        public void Respond(bool accept)
        {
            HeadlessPlatform.PendingAlerts.Remove(this);
            Answer.SetResult(accept);
        }

        public override string ToString() => $"{Title}: {Message}";
    }

    /// <summary>What the platform side drives: the main-thread loop and the alerts waiting for an answer.</summary>
    public static class HeadlessPlatform
    {
        public static MainLoop MainLoop { get; private set; } = new MainLoop();
        public static List<Alert> PendingAlerts { get; } = new List<Alert>();
        public static List<Alert> AlertLog { get; } = new List<Alert>();
        /// <summary>Other things that wait for the user (pop-up dialogs): each counts the waits it holds.</summary>
        public static List<Func<int>> UserWaitSources { get; } = new List<Func<int>>();

        /// <summary>A phone started afresh: a new main loop, no alerts (what the old app still awaited is dropped).</summary>
        public static void Reset()
        {
            MainLoop = new MainLoop();
            PendingAlerts.Clear();
            AlertLog.Clear();
        }

        /// <summary>Lets the app's queued and running work finish, up to what waits for the user.</summary>
        public static bool RunUntilIdle(int timeoutSeconds = 60)
            => MainLoop.RunUntilIdle(() => PendingAlerts.Count + UserWaitSources.Sum(count => count()), TimeSpan.FromSeconds(timeoutSeconds));

        internal static Task<bool> ShowAlert(string title, string message, string accept, string cancel)
        {
            var alert = new Alert(title, message, accept, cancel);
            PendingAlerts.Add(alert);
            AlertLog.Add(alert);
            return alert.Answer.Task;
        }
    }
}
