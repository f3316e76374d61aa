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
        public LoginPage()
		{
			InitializeComponent();
            Username.Text = null;
            Username.Keyboard = Keyboard.Numeric;
		}
        public string shift;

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
            Username.Keyboard =  Keyboard.Default;
        }

        public async void ButtonLogin_Clicked(object sender, EventArgs e)
        {
            if (await IsValidation())
            {
                TestProjectAPI.RestAPI restApi = new TestProjectAPI.RestAPI();
                await PopupNavigation.PushAsync(new InputAlertDialogBase<string>(new Activityindicator()));
                if (Loginemp.TextColor == Color.White)
                {
                    try
                    {
                        string UserName = Username.Text;
                        string passWord = Password.Text;
                        
                        string str = restApi.ZLOGIN_AD_BELDENOR(Username.Text, Password.Text).ToString();
                        
                        string[] ary3 = str.Replace("{", "").Replace("}", "").Replace(":", ",").Replace("\"", "").Split(',');
                        
                        string[] ary4 = ary3[3].ToString().Trim().Split('_');
                        string result1 = ary4[0].ToString().Trim();
                        if (result1 == "Welcome")
                        {
                            string employeeId = Username.Text.Trim();
                            App.IsUserLoggedIn = true;
                            App.EMPID = employeeId;
                            
                            var empdetails = await GetINCEmployee.GetJsonData(employeeId);
                            App.EMPName = empdetails.Name.ToString();
                            App.EMAIL = empdetails.Mailid.ToString();

                            App.Role = ary4[1].ToString().Trim();
                            App.Plant = ary4[2].ToString().Trim();
                            App.Dept = ary4[3].ToString().Trim();
                            App.Location = ary4[4].ToString().Trim();
                            App.Priority = ary4[5].ToString().Trim();
                            App.DBStatus = Convert.ToInt16(ary4[6].ToString().Trim());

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

                //Loginasst
                else if (Loginasst.TextColor == Color.White)
                {
                    try
                    {
                        string UserName = Username.Text.ToUpper().ToString();
                        string passWord = Password.Text;
                        string str = restApi.ZLOGIN_AD_BELDENOR(UserName, passWord).ToString();
                        string[] ary3 = str.Replace("{", "").Replace("}", "").Replace(":", ",").Replace("\"", "").Split(',');
                        string[] ary4 = ary3[3].ToString().Trim().Split('_');
                        string result1 = ary4[0].ToString().Trim();
                        if (result1 == "Welcome")
                        {

                            string employeeId = Username.Text.Trim();
                            App.IsUserLoggedIn = true;
                            App.EMPID = employeeId;
                            App.EMPName = ary4[6].ToString().Trim();
                            App.EMAIL = ary4[7].ToString().Trim();
                            App.DBStatus = Convert.ToInt16(ary4[8].ToString().Trim());
                            App.Role = ary4[1].ToString().Trim();
                            App.Plant = ary4[2].ToString().Trim();
                            App.Dept = ary4[3].ToString().Trim();
                            App.Location = ary4[4].ToString().Trim();
                            App.Priority = ary4[5].ToString().Trim();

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
                    await PopupNavigation.PopAsync();
                    await DisplayAlert("Server Error", "Server not responding please try again... ", "Cancel");
                }
            }
        }

        public async Task<bool> IsValidation()
        {
            bool res = true;
            if (Username.Text == null)
            {
                await DisplayAlert("Error", "Please Enter Employee Id", "Cancel");
                res = false;

            }
            else if (Password.Text == null)
            {
                await DisplayAlert("Error", "Please Enter Password", "Cancel");
                res = false;

            }
            return res;
        }

    }
}
