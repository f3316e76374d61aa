// Stand-in for Rg.Plugins.Popup: pop-up pages on a stack of their own, above the navigation stack.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage { }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Pages;

    public static class PopupNavigation
    {
        static readonly List<PopupPage> stack = new List<PopupPage>();

        // A pop-up waits for the user unless it only shows a running activity indicator.
        static PopupNavigation() => HeadlessPlatform.UserWaitSources.Add(() => stack.Count(p => !IsBusy(p)));

        static bool IsBusy(Element e) => e is ActivityIndicator a && a.IsRunning && a.IsVisible || e.LogicalChildren.Any(IsBusy);

        public static IReadOnlyList<PopupPage> PopupStack => stack.ToList();

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        // Like the real plug-in, a pop-up leaves the stack after its disappearing animation (a turn of the main loop).
        public static async Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
            var top = stack[stack.Count - 1];
            await Task.Yield();
            if (stack.Remove(top)) top.SendDisappearing();
        }

        public static async Task PopAllAsync(bool animate = true)
        {
            if (stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
            var pages = stack.ToList();
            await Task.Yield();
            foreach (var page in pages)
                if (stack.Remove(page)) page.SendDisappearing();
        }
    }
}
