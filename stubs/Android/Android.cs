// Stand-in for Android (Mono.Android) and Xamarin.Forms.Platform.Android: plain types that let MainActivity,
// NotificationService and the IGps implementation run. What they show (notifications, opened screens)
// is kept for the device host to print.
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle { }
    public interface IBinder { }
}

namespace Android.Content
{
    public class Intent
    {
        public Intent(string action) { Action = action; }
        public Intent(Context context, Type type) { Component = type; }
        public string Action { get; }
        public Type Component { get; }
    }

    public abstract class Context
    {
        public const string NotificationService = "notification";

        /// <summary>What the phone has been asked to show or start, in order (for the device host).</summary>
        public static List<string> DeviceLog { get; } = new List<string>();

        /// <summary>
        /// Only the notification name gives an object in this stub, and any other name gives null,
        /// while Android returns the matching system service.
        /// </summary>
        public object GetSystemService(string name) => name == NotificationService ? Android.App.NotificationManager.Instance : null;

        /// <summary>
        /// Only records the intent's action in DeviceLog; unlike on Android, no screen opens.
        /// </summary>
        public void StartActivity(Intent intent) => DeviceLog.Add("opened " + intent.Action);

        static readonly Dictionary<Type, Android.App.Service> runningServices = new Dictionary<Type, Android.App.Service>();
        /// <summary>As on a phone, a service already running gets the new start command; else it is created first.</summary>
        public Intent StartService(Intent service)
        {
            if (!runningServices.TryGetValue(service.Component, out var instance))
                runningServices[service.Component] = instance = (Android.App.Service)Activator.CreateInstance(service.Component);
            DeviceLog.Add("started service " + service.Component.Name);
            // The start id is always 1 in this stub, while Android gives each start of a service a
            // new id.
            instance.OnStartCommand(service, Android.App.StartCommandFlags.None, 1);
            return service;
        }
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }
    public enum ScreenOrientation { Portrait = 1 }
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}

namespace Android.Views
{
    [Flags] public enum WindowManagerFlags { KeepScreenOn = 128 }
    public enum WindowFeatures { ActionBar = 8 }

    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        /// <summary>
        /// Always reports success and changes nothing, whatever feature is asked for.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    public class Activity : Context
    {
        public Android.Views.Window Window { get; } = new Android.Views.Window();
        public int ThemeResId { get; private set; }
        public void SetTheme(int resId) => ThemeResId = resId;
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        /// <summary>What the system calls to create the activity.</summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }
    [Flags] public enum StartCommandFlags { None = 0 }

    public abstract class Service : Context
    {
        public abstract IBinder OnBind(Intent intent);
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
    }

    public class Notification
    {
        public string Title { get; private set; }
        public string Text { get; private set; }
        public int SmallIcon { get; private set; }

        public class Builder
        {
            readonly Notification notification = new Notification();
            public Builder(Context context) { }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Notification Build() => notification;
        }

        public override string ToString() => Title + ": " + Text;
    }

    public class NotificationManager
    {
        internal static readonly NotificationManager Instance = new NotificationManager();
        /// <summary>The notifications on the phone, by id.</summary>
        public static Dictionary<int, Notification> Shown { get; } = new Dictionary<int, Notification>();
        /// <summary>How many times a notification was posted (each post alerts the user again).</summary>
        public static int Posts { get; set; }
        public void Notify(int id, Notification notification) { Shown[id] = notification; Posts++; }
    }
}

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Only sets the flag in this stub; the real Forms.Init prepares the platform for
        /// rendering.
        /// </summary>
        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle) => IsInitialized = true;
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }
        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle) => IsInitialized = true;
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>The loaded app; the device host shows its pages.</summary>
        public Application Application { get; private set; }

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState) { }

        protected void LoadApplication(Application application)
        {
            Application = application;
            application.SendStart();
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}
