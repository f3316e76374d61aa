/*
 * Shows a selection view in a popup and returns its CarryResult once Save, with a non-empty VALUE,
 * or Cancel completes the popup's task.
 */
using Rg.Plugins.Popup.Services;
using System;

using System.Threading.Tasks;
using Xamarin.Forms;
namespace BELDENOR
{	
	public partial class ReportingPage : ContentPage
	{	
		private async Task<Models.CarryResult> VeiwReportdeptdialog()
		{
			var view = new Assets.CustomViews.GetPlantDeptView("TEST");

			var popup = new Assets.CustomViews.InputAlertDialogBase<Models.CarryResult>(view);

			view.SaveButtonEventHandler += (sender, obj) =>
			{
				// With an empty VALUE, Save leaves the task pending, so the popup stays open.
				if (!string.IsNullOrEmpty(((Assets.CustomViews.GetPlantDeptView)sender).SelectionResult.VALUE))
				{
					popup.PageClosedTaskCompletionSource.TrySetResult(((Assets.CustomViews.GetPlantDeptView)sender).SelectionResult);
				}
			};

			view.CancelButtonEventHandler += (sender, obj) => {
				// Cancel returns a new CarryResult instead of null.
				popup.PageClosedTaskCompletionSource.TrySetResult(new Models.CarryResult());
			};

			await PopupNavigation.PushAsync(popup);
			
			var result = await popup.PageClosedTask;

			// Runs only after the task completes, so either button closes the popup.
			await PopupNavigation.PopAsync();

			return result;
		}
		}
}
