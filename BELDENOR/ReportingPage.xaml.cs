/*
 * Shows incident report lists on a Xamarin.Forms page. On appearing it binds a totals list, and
 * tapping stack1 or stack2 loads a plant-wise or department-wise breakdown into nine lists each.
 * Both loaders run nine sequential fetches, one for each of the periods CURRENT, MONTH and YEAR
 * crossed with the category codes "1", "2" and "3", passing App.Role and App.Priority. They reveal
 * only the lists that come back non-empty. The department path first awaits VeiwReportdeptdialog
 * and stores the chosen VALUE in deptid, which LoadDeptwise then reads, and while either path runs
 * the other tap target is disabled.
 */
namespace BELDENOR
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using BELDENOR.Models;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportingPage : ContentPage
    {
        /// <summary>
        /// Department key passed to every GetINCDeptwise call. VeiwReportdept_Clicked overwrites it
        /// from the dialog choice just before LoadDeptwise runs, and it stays an empty string until
        /// then; being public, it can also be set from outside before LoadDeptwise is called.
        /// </summary>
        public string deptid = string.Empty;
        /// <summary>
        /// Builds the page, gives every list the same row template and wires the two tap targets;
        /// no data is fetched here, since OnAppearing does the first load.
        /// </summary>
        public ReportingPage()
        {
            InitializeComponent();

            // All nineteen lists share one item template factory, so a change to LoadDataTemplate
            // changes the rows of the totals, plant-wise and department-wise lists alike.
            foreach (var list in new[] { this.incidenttotalview, this.incidentListview, this.incidentListviewmonth, this.incidentListviewyear, this.incidentListviewua, this.incidentListviewmonthua, this.incidentListviewyearua, this.incidentListviewuc, this.incidentListviewmonthuc, this.incidentListviewyearuc,
                this.incidentDeptview, this.incidentDeptviewmonth, this.incidentDeptviewyear, this.incidentDeptviewua, this.incidentDeptviewmonthua, this.incidentDeptviewyearua, this.incidentDeptviewuc, this.incidentDeptviewmonthuc, this.incidentDeptviewyearuc })
            {
                // Passing the method group makes the template call LoadDataTemplate for each row
                // it creates, rather than sharing one view instance.
                list.ItemTemplate = new DataTemplate(this.LoadDataTemplate);
            }

            // The two stacks act as buttons. Their commands call async void handlers, so each tap
            // starts a load without waiting for it, and the handlers catch load failures
            // themselves.
            this.stack1.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        this.VeiwReportplant_Clicked();
                    }),
                });
            this.stack2.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        this.VeiwReportdept_Clicked();
                    }),
                });
        }

        /// <summary>
        /// Fetches the CURRENT totals each time the page appears and binds them to
        /// incidenttotalview. Any exception from the fetch or the binding is swallowed, leaving the
        /// previous source in place, and the indicator is still hidden afterwards.
        /// </summary>
        protected override async void OnAppearing()
        {
            this.Activityind.IsVisible = true;

            try
            {
                // Only the CURRENT period is requested here, and unlike the report loaders there
                // is no check of App.EMPID or App.Role before the call.
                var incidentListviewcount =
                    await GetINCTotals.GetJsonData("CURRENT", App.Role, App.Priority);

                this.incidenttotalview.ItemsSource = incidentListviewcount;
            }
#pragma warning disable 168
            catch (Exception ex)
#pragma warning restore 168
            {
            }

            // Because of the await above, base.OnAppearing runs only after the fetch has completed
            // or failed.
            base.OnAppearing();
            this.Activityind.IsVisible = false;
        }

        /// <summary>
        /// Fills the nine plant-wise lists and requires App.EMPID and App.Role to be non-null;
        /// otherwise it only shows an error alert. The fetches run one after another, so the wait
        /// is the sum of nine server calls. A failure in any of them throws out of this method and
        /// leaves the sections bound so far in place.
        /// </summary>
        public async Task LoadPlantwise()
        {
            if (App.EMPID != null && App.Role != null)
            {
                // Both result stacks are hidden first, so the plant-wise stack reappears only if
                // at least one of its nine fetches returns rows.
                this.StackDeptwise.IsVisible = false;
                this.StackPlantwise.IsVisible = false;
                // Per-row height for the sizing rule below: each list gets rows × 14 + 60, so a
                // result of 5 rows gives 5 × 14 + 60 = 130.
                int heightRowsList = 14;
                
                // Category code "1" with period CURRENT; the same code drives the Labelincnearmiss
                // section for all three periods.
                var incidentListview =
                    await GetINCPlantwise.GetJsonData("CURRENT", App.Role, "1", App.Priority);

                // A non-empty result reveals its section label, its list and the plant-wise stack.
                // An empty one skips the block, leaving that list's source, height and visibility
                // as they were.
                if (incidentListview.Count() > 0)
                {
                    this.Labelincnearmiss.IsVisible = true;
                    this.incidentListview.IsVisible = true;
                    this.StackPlantwise.IsVisible = true;
                    this.incidentListview.ItemsSource = incidentListview;
                
                    // Sizing from the count lets the list fit its rows: 1 row gives 74 and 10 rows
                    // give 200, while 0 rows never reaches this line.
                    this.incidentListview.HeightRequest = (incidentListview.Count() * heightRowsList) + 60;
                }

                // Nearmiss Month
                var incidentListviewmonth =
                    await GetINCPlantwise.GetJsonData("MONTH", App.Role, "1", App.Priority);

                if (incidentListviewmonth.Count() > 0)
                {
                    this.Labelincnearmiss.IsVisible = true;
                    this.incidentListviewmonth.IsVisible = true;
                    this.StackPlantwise.IsVisible = true;
                    this.incidentListviewmonth.ItemsSource = incidentListviewmonth;

                    this.incidentListviewmonth.HeightRequest = (incidentListviewmonth.Count() * heightRowsList) + 60;
                }

                // Nearmiss year
                var incidentListviewyear =
                    await GetINCPlantwise.GetJsonData("YEAR", App.Role, "1", App.Priority);

                if (incidentListviewyear.Count() > 0)
                {
                    this.Labelincnearmiss.IsVisible = true;
                    this.incidentListviewyear.IsVisible = true;
                    this.StackPlantwise.IsVisible = true;
                    this.incidentListviewyear.ItemsSource = incidentListviewyear;

                    this.incidentListviewyear.HeightRequest = (incidentListviewyear.Count() * heightRowsList) + 60;
                }

                // Unsafeact Current

                var incidentListviewua =
                    await GetINCPlantwise.GetJsonData("CURRENT", App.Role, "2", App.Priority);

                // Code "2" results go to the Labelincua section. Each period block sets the label
                // visible because any one non-empty period alone must be able to reveal it.
                if (incidentListviewua.Count() > 0)
                {
                    this.Labelincua.IsVisible = true;
                    this.incidentListviewua.IsVisible = true;
                    this.StackPlantwise.IsVisible = true;
                    this.incidentListviewua.ItemsSource = incidentListviewua;

                    this.incidentListviewua.HeightRequest = (incidentListviewua.Count() * heightRowsList) + 60;
                }

                // UAct Month
                var incidentListviewmonthua =
                    await GetINCPlantwise.GetJsonData("MONTH", App.Role, "2", App.Priority);

                if (incidentListviewmonthua.Count() > 0)
                {
                    this.Labelincua.IsVisible = true;
                    this.incidentListviewmonthua.IsVisible = true;
                    this.StackPlantwise.IsVisible = true;
                    this.incidentListviewmonthua.ItemsSource = incidentListviewmonthua;

                    this.incidentListviewmonthua.HeightRequest = (incidentListviewmonthua.Count() * heightRowsList) + 60;
                }

                // UAct year
                var incidentListviewyearua =
                    await GetINCPlantwise.GetJsonData("YEAR", App.Role, "2", App.Priority);

                if (incidentListviewyearua.Count() > 0)
                {
                    this.Labelincua.IsVisible = true;
                    this.incidentListviewyearua.IsVisible = true;
                    this.StackPlantwise.IsVisible = true;
                    this.incidentListviewyearua.ItemsSource = incidentListviewyearua;

                    this.incidentListviewyearua.HeightRequest = (incidentListviewyearua.Count() * heightRowsList) + 60;
                }

                // Unsaf Current

                var incidentListviewuc =
                    await GetINCPlantwise.GetJsonData("CURRENT", App.Role, "3", App.Priority);

                // Code "3" results go to the Labelincuc section, following the same show-and-size
                // pattern.
                if (incidentListviewuc.Count() > 0)
                {
                    this.Labelincuc.IsVisible = true;
                    this.incidentListviewuc.IsVisible = true;
                    this.StackPlantwise.IsVisible = true;
                    this.incidentListviewuc.ItemsSource = incidentListviewuc;

                    this.incidentListviewuc.HeightRequest = (incidentListviewuc.Count() * heightRowsList) + 60;
                }

                // UC Month
                var incidentListviewmonthuc =
                    await GetINCPlantwise.GetJsonData("MONTH", App.Role, "3", App.Priority);

                if (incidentListviewmonthuc.Count() > 0)
                {
                    this.Labelincuc.IsVisible = true;
                    this.incidentListviewmonthuc.IsVisible = true;
                    this.StackPlantwise.IsVisible = true;
                    this.incidentListviewmonthuc.ItemsSource = incidentListviewmonthuc;

                    this.incidentListviewmonthuc.HeightRequest = (incidentListviewmonthuc.Count() * heightRowsList) + 60;
                }

                // UC year
                var incidentListviewyearuc =
                    await GetINCPlantwise.GetJsonData("YEAR", App.Role, "3", App.Priority);

                if (incidentListviewyearuc.Count() > 0)
                {
                    this.Labelincuc.IsVisible = true;
                    this.incidentListviewyearuc.IsVisible = true;
                    this.StackPlantwise.IsVisible = true;
                    this.incidentListviewyearuc.ItemsSource = incidentListviewyearuc;

                    this.incidentListviewyearuc.HeightRequest = (incidentListviewyearuc.Count() * heightRowsList) + 60;
                }
            }
            else
            {
                // Reached only when App.EMPID or App.Role is null. No fetch is attempted, and the
                // stacks keep the hidden or visible state they had before.
                await this.DisplayAlert("Error", "Not able to retrive Data from Server Now !", "Okay");
            }
        }

        /// <summary>
        /// Department-wise counterpart of LoadPlantwise. It makes the same nine period and category
        /// fetches, but through GetINCDeptwise with deptid as the second argument, and fills the
        /// incidentDeptview lists and StackDeptwise. deptid is read at each call, so it must be set
        /// before this runs; an empty string is passed as is.
        /// </summary>
        public async Task LoadDeptwise()
        {
            if (App.EMPID != null && App.Role != null)
            {
                // Hiding both stacks first means a department load also hides the plant-wise view,
                // so afterwards at most the department stack is visible.
                this.StackDeptwise.IsVisible = false;
                this.StackPlantwise.IsVisible = false;
                int heightRowsList = 14;

                // NearMiss CURRENT
                
                var incidentListview =
                    await GetINCDeptwise.GetJsonData("CURRENT", this.deptid, App.Role, "1", App.Priority);

                if (incidentListview.Count() > 0)
                {
                    this.Labelincdeptnm.IsVisible = true;
                    this.incidentDeptview.IsVisible = true;
                    this.StackDeptwise.IsVisible = true;
                    this.incidentDeptview.ItemsSource = incidentListview;
                
                    this.incidentDeptview.HeightRequest = (incidentListview.Count() * heightRowsList) + 60;
                }

                // NearMiss Month
                var incidentListviewmonth =
                    await GetINCDeptwise.GetJsonData("MONTH", this.deptid, App.Role, "1", App.Priority);

                if (incidentListviewmonth.Count() > 0)
                {
                    this.Labelincdeptnm.IsVisible = true;
                    this.incidentDeptviewmonth.IsVisible = true;
                    this.StackDeptwise.IsVisible = true;
                    this.incidentDeptviewmonth.ItemsSource = incidentListviewmonth;

                    this.incidentDeptviewmonth.HeightRequest = (incidentListviewmonth.Count() * heightRowsList) + 60;
                }

                // NearMiss year
                var incidentListviewyear =
                    await GetINCDeptwise.GetJsonData("YEAR", this.deptid, App.Role, "1", App.Priority);

                if (incidentListviewyear.Count() > 0)
                {
                    this.Labelincdeptnm.IsVisible = true;
                    this.incidentDeptviewyear.IsVisible = true;
                    this.StackDeptwise.IsVisible = true;
                    this.incidentDeptviewyear.ItemsSource = incidentListviewyear;

                    this.incidentDeptviewyear.HeightRequest = (incidentListviewyear.Count() * heightRowsList) + 60;
                }

                // Unsafeact Current
                
                var incidentListviewua =
                    await GetINCDeptwise.GetJsonData("CURRENT", this.deptid, App.Role, "2", App.Priority);

                // Codes "2" and "3" fill the Labelincdeptua and Labelincdeptuc sections, sized
                // with the same rows × 14 + 60 rule.
                if (incidentListviewua.Count() > 0)
                {
                    this.Labelincdeptua.IsVisible = true;
                    this.incidentDeptviewua.IsVisible = true;
                    this.StackDeptwise.IsVisible = true;
                    this.incidentDeptviewua.ItemsSource = incidentListviewua;

                    this.incidentDeptviewua.HeightRequest = (incidentListviewua.Count() * heightRowsList) + 60;
                }

                // UAct Month
                var incidentListviewmonthua =
                    await GetINCDeptwise.GetJsonData("MONTH", this.deptid, App.Role, "2", App.Priority);

                if (incidentListviewmonthua.Count() > 0)
                {
                    this.Labelincdeptua.IsVisible = true;
                    this.incidentDeptviewmonthua.IsVisible = true;
                    this.StackDeptwise.IsVisible = true;
                    this.incidentDeptviewmonthua.ItemsSource = incidentListviewmonthua;

                    this.incidentDeptviewmonthua.HeightRequest = (incidentListviewmonthua.Count() * heightRowsList) + 60;
                }

                // UAct year
                var incidentListviewyearua =
                    await GetINCDeptwise.GetJsonData("YEAR", this.deptid, App.Role, "2", App.Priority);

                if (incidentListviewyearua.Count() > 0)
                {
                    this.Labelincdeptua.IsVisible = true;
                    this.incidentDeptviewyearua.IsVisible = true;
                    this.StackDeptwise.IsVisible = true;
                    this.incidentDeptviewyearua.ItemsSource = incidentListviewyearua;

                    this.incidentDeptviewyearua.HeightRequest = (incidentListviewyearua.Count() * heightRowsList) + 60;
                }

                // Unsaf Current
                
                var incidentListviewuc =
                    await GetINCDeptwise.GetJsonData("CURRENT", this.deptid, App.Role, "3", App.Priority);

                if (incidentListviewuc.Count() > 0)
                {
                    this.Labelincdeptuc.IsVisible = true;
                    this.incidentDeptviewuc.IsVisible = true;
                    this.StackDeptwise.IsVisible = true;
                    this.incidentDeptviewuc.ItemsSource = incidentListviewuc;

                    this.incidentDeptviewuc.HeightRequest = (incidentListviewuc.Count() * heightRowsList) + 60;
                }

                // UC Month
                var incidentListviewmonthuc =
                    await GetINCDeptwise.GetJsonData("MONTH", this.deptid, App.Role, "3", App.Priority);

                if (incidentListviewmonthuc.Count() > 0)
                {
                    this.Labelincdeptuc.IsVisible = true;
                    this.incidentDeptviewmonthuc.IsVisible = true;
                    this.StackDeptwise.IsVisible = true;
                    this.incidentDeptviewmonthuc.ItemsSource = incidentListviewmonthuc;

                    this.incidentDeptviewmonthuc.HeightRequest = (incidentListviewmonthuc.Count() * heightRowsList) + 60;
                }

                // UC year
                var incidentListviewyearuc =
                    await GetINCDeptwise.GetJsonData("YEAR", this.deptid, App.Role, "3", App.Priority);

                if (incidentListviewyearuc.Count() > 0)
                {
                    this.Labelincdeptuc.IsVisible = true;
                    this.incidentDeptviewyearuc.IsVisible = true;
                    this.StackDeptwise.IsVisible = true;
                    this.incidentDeptviewyearuc.ItemsSource = incidentListviewyearuc;

                    this.incidentDeptviewyearuc.HeightRequest = (incidentListviewyearuc.Count() * heightRowsList) + 60;
                }
            }
            else
            {
                // Same guard outcome as the plant-wise loader: with App.EMPID or App.Role null,
                // only the alert is shown.
                await this.DisplayAlert("Error", "Not able to retrive Data from Server Now !", "Okay");
            }
        }

        /// <summary>
        /// Handler for taps on stack1. It disables stack2 while loading, so a department load
        /// cannot start and toggle the shared stacks and indicator mid-run; stack1 itself stays
        /// enabled.
        /// </summary>
        private async void VeiwReportplant_Clicked()
        {
            this.stack2.IsEnabled = false;
            this.Activityind.IsVisible = true;
            try
            {
                await this.LoadPlantwise();
            }
#pragma warning disable 168
            catch (Exception ex)
#pragma warning restore 168
            {
                // Any exception from LoadPlantwise, including a fetch failing part-way through,
                // ends in this alert, and sections bound before the failure stay visible.
                await this.DisplayAlert("Error", "Not able to retrive Data from Server Now !", "Okay");
            }

            // Runs after both success and failure, hiding the indicator and re-enabling stack2.
            this.Activityind.IsVisible = false;

            this.stack2.IsEnabled = true;
        }

        /// <summary>
        /// Handler for taps on stack2. It disables stack1, asks for a department through
        /// VeiwReportdeptdialog, then loads that department's figures.
        /// </summary>
        private async void VeiwReportdept_Clicked()
        {
            this.stack1.IsEnabled = false;

            var dialoglist = await VeiwReportdeptdialog();
            // The indicator is shown only after the dialog returns, so it does not appear while
            // the user is still choosing.
            this.Activityind.IsVisible = true;

            // A null VALUE skips the load and shows the same server error alert, and deptid then
            // keeps its previous value.
            if (dialoglist.VALUE != null)
            {
                try
                {
                    // Stored on the field rather than passed as an argument, because LoadDeptwise
                    // reads deptid directly.
                    this.deptid = dialoglist.VALUE.ToString();
                    await this.LoadDeptwise();
                }
                catch
                {
                    await this.DisplayAlert("Error", "Not able to retrive Data from Server Now !", "Okay");
                }
            }
            else
            {
                await this.DisplayAlert("Error", "Not able to retrive Data from Server Now !", "Okay");
            }

            // Runs after a load, an error or a null choice, hiding the indicator and re-enabling
            // stack1.
            this.Activityind.IsVisible = false;

            this.stack1.IsEnabled = true;
        }
    }
}
