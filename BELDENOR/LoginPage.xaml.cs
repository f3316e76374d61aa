/*
 * Handles the login screen, where two mode labels (Loginemp and Loginasst) record the chosen mode
 * only through which one has white text. ButtonLogin_Clicked validates the inputs, shows a busy
 * popup, calls the REST login, and parses the reply by stripping JSON punctuation and splitting on
 * commas and underscores. On a "Welcome" status it stores the user details in static App fields
 * and swaps itself for HomePage. In Loginemp mode the name and email come from a separate
 * GetINCEmployee lookup; in Loginasst mode they are read from the login reply itself.
 */
using System;
using System.Data.Common;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Media;
using Plugin.Media.Abstractions;
using TestProjectAPI;
using Rg.Plugins.Popup.Services;
using BELDENOR.Assets;
using BELDENOR.Assets.CustomViews;
using BELDENOR.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BELDENOR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Starts with the same numeric keyboard and empty username that Loginemp_Clicked sets up.
        /// </summary>
        public LoginPage()
		{
			InitializeComponent();
            Username.Text = null;
            Username.Keyboard = Keyboard.Numeric;
		}
        public string shift;

        /// <summary>
        /// The white text colour set here is what ButtonLogin_Clicked compares against to pick the
        /// login branch, so both labels' colours must stay in step. The username is cleared so text
        /// typed in the other mode is not carried over.
        /// </summary>
        public void Loginemp_Clicked(object sender, EventArgs e)
        {
            Loginemp.TextColor = Color.White;
            Loginasst.TextColor = Color.Gray;
            Username.Text = null;
            Username.Keyboard = Keyboard.Numeric;
        }

        public void Loginasst_Clicked(object sender, EventArgs e)
        {
            Loginemp.TextColor = Color.Gray;
            Loginasst.TextColor = Color.White;
            Username.Text = null;
            // The default keyboard allows letters, and this mode's username is uppercased before
            // it is sent.
            Username.Keyboard =  Keyboard.Default;
        }

        public async void ButtonLogin_Clicked(object sender, EventArgs e)
        {
            if (await IsValidation())
            {
                TestProjectAPI.RestAPI restApi = new TestProjectAPI.RestAPI();
                // Every outcome below pops this popup again, so adding a branch needs a matching
                // PopAsync.
                await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));
                if (Loginemp.TextColor == Color.White)
                {
                    try
                    {
                        string response = restApi.ZLOGIN_AD_BELDENOR(Username.Text, Password.Text).ToString();
                        
                        // Example: {"a":"b","c":"Welcome_R_P_D_L_1_0"} becomes
                        // a,b,c,Welcome_R_P_D_L_1_0, so index 3 is the value of the second key. A
                        // colon or comma inside any earlier value would shift that index.
                        string[] responseFields = response.Replace("{", "").Replace("}", "").Replace(":", ",").Replace("\"", "").Split(',');
                        
                        // In this branch the underscore parts are status, role, plant, dept,
                        // location, priority and DBStatus. A reply with fewer parts throws and
                        // ends in the "Server Error" alert.
                        string[] loginFields = responseFields[3].Trim().Split('_');
                        string loginStatus = loginFields[0].Trim();
                        if (loginStatus == "Welcome")
                        {
                            string employeeId = Username.Text.Trim();
                            
                            // Name and email are looked up by the trimmed username rather than
                            // taken from the login reply.
                            var empdetails = await GetINCEmployee.GetJsonData(employeeId);
                            App.EMPName = empdetails.Name.ToString();
                            App.EMAIL = empdetails.Mailid.ToString();

                            App.Role = loginFields[1].Trim();
                            App.Plant = loginFields[2].Trim();
                            App.Dept = loginFields[3].Trim();
                            App.Location = loginFields[4].Trim();
                            App.Priority = loginFields[5].Trim();
                            // A non-numeric value makes Convert.ToInt16 throw, which the catch
                            // below also reports as a server error.
                            App.DBStatus = Convert.ToInt16(loginFields[6].Trim());
                            App.IsUserLoggedIn = true;
                            App.EMPID = employeeId;

                            // Inserting HomePage beneath this page and then popping leaves
                            // HomePage in its place, so Back does not return to the login screen.
                            Navigation.InsertPageBefore(new HomePage(), this);
                            await Navigation.PopAsync();
                            await PopupNavigation.PopAsync();

                        }
                        else
                        {
                            await DisplayAlert("Login Error", "Authentication Failed! username/password Invalid", "Cancel");
                            await PopupNavigation.PopAsync();
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure in the try, including parsing, conversion or the employee
                        // lookup, lands here with the same message.
                        await DisplayAlert("Server Error", "Server not responding please try again... ", "Cancel");
                        await PopupNavigation.PopAsync();
                    }
                }

                //Loginasst
                else if (Loginasst.TextColor == Color.White)
                {
                    try
                    {
                        // The server receives the uppercased name, but App.EMPID below keeps the
                        // text as typed, only trimmed.
                        string UserName = Username.Text.ToUpper();
                        string passWord = Password.Text;
                        string response = restApi.ZLOGIN_AD_BELDENOR(UserName, passWord).ToString();
                        string[] responseFields = response.Replace("{", "").Replace("}", "").Replace(":", ",").Replace("\"", "").Split(',');
                        string[] loginFields = responseFields[3].Trim().Split('_');
                        string loginStatus = loginFields[0].Trim();
                        if (loginStatus == "Welcome")
                        {

                            string employeeId = Username.Text.Trim();
                            App.IsUserLoggedIn = true;
                            App.EMPID = employeeId;
                            // Here parts 6 and 7 carry name and email and DBStatus moves to part
                            // 8, so this reply needs at least nine parts.
                            App.EMPName = loginFields[6].Trim();
                            App.EMAIL = loginFields[7].Trim();
                            App.DBStatus = Convert.ToInt16(loginFields[8].Trim());
                            App.Role = loginFields[1].Trim();
                            App.Plant = loginFields[2].Trim();
                            App.Dept = loginFields[3].Trim();
                            App.Location = loginFields[4].Trim();
                            App.Priority = loginFields[5].Trim();

                            App.IsUserLoggedIn = true;

                            Navigation.InsertPageBefore(new HomePage(), this);
                            await Navigation.PopAsync();
                            await PopupNavigation.PopAsync();

                        }
                        else
                        {
                            await DisplayAlert("Login Error", "Authentication Failed! username/password Invalid", "Cancel");
                            await PopupNavigation.PopAsync();
                        }
                    }
                    catch (Exception)
                    {
                        await DisplayAlert("Server Error", "Server not responding please try again... ", "Cancel");
                        await PopupNavigation.PopAsync();
                    }
                }
                else
                {
                    // Reached when neither label is white; unlike the other branches, the popup is
                    // closed before the alert appears.
                    await PopupNavigation.PopAsync();
                    await DisplayAlert("Server Error", "Server not responding please try again... ", "Cancel");
                }
            }
        }

        /// <summary>
        /// Checks the username first, so only one alert appears even when both fields are empty.
        /// Returns true only when both fields are non-empty.
        /// </summary>
        public async Task<bool> IsValidation()
        {
            bool res = true;
            if (string.IsNullOrEmpty(Username.Text))
            {
                await DisplayAlert("Error", "Please Enter Employee Id", "Cancel");
                res = false;

            }
            else if (string.IsNullOrEmpty(Password.Text))
            {
                await DisplayAlert("Error", "Please Enter Password", "Cancel");
                res = false;

            }
            return res;
        }

    }
}
