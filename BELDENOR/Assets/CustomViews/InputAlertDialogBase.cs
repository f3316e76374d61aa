using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace BELDENOR.Assets.CustomViews
{
    // Pop-up page that shows a view and hands back its result when the view closes it.
    public class InputAlertDialogBase<T> : PopupPage
    {
        /// <summary>
        /// The content view raises save or cancel, and the owner completes
        /// PageClosedTaskCompletionSource so whoever awaits PageClosedTask resumes.
        /// </summary>
        public InputAlertDialogBase(View contentBody)
        {
            Content = contentBody;
            PageClosedTaskCompletionSource = new TaskCompletionSource<T>();
        }

        public TaskCompletionSource<T> PageClosedTaskCompletionSource { get; set; }

        public Task<T> PageClosedTask { get { return PageClosedTaskCompletionSource.Task; } }

        /// <summary>
        /// Returning true swallows the hardware back button, so the popup closes only through the
        /// view's own buttons, which complete the task.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
