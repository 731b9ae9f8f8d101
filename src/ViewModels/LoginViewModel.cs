using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using LORRIFEN.Models;
using LORRIFEN.Services;
using LORRIFEN.Views;

namespace LORRIFEN.ViewModels
{
    /// <summary>
    /// Signs the user in against the intranet API and stores the returned ids, token and roles.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        HttpClient client;

        public LoginViewModel()
        {
            Title = "Sign In";

            ExecuteLogin = new Command(async () => await Login());
            NavigateForgotPassword = new Command(async () => await Shell.Current.GoToAsync(nameof(PasswordResetPage)));
        }

        public string UsernameEntry { get; set; }
        public string PasswordEntry { get; set; }
        public string Error { get; set; }

        public Command ExecuteLogin { get; }
        public Command NavigateForgotPassword { get; }

        async Task Login()
        {
            if (string.IsNullOrEmpty(UsernameEntry) || string.IsNullOrEmpty(PasswordEntry))
            {
                Error = "Please enter your username and password.";
                OnPropertyChanged(nameof(Error));
                return;
            }

            try
            {
                client = new HttpClient();
                var login = new LoginModel { Username = UsernameEntry, Password = PasswordEntry };
                HttpContent content = new StringContent(JsonConvert.SerializeObject(login), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(new Uri(ApiAddress.Resolve("https://intranet-api.example/api/Authenticate/login")), content);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Error = "Incorrect username or password. Please try again.";
                    OnPropertyChanged(nameof(Error));
                    return;
                }
                response.EnsureSuccessStatusCode();

                var credentials = JsonConvert.DeserializeObject<Credentials>(await response.Content.ReadAsStringAsync());
                Preferences.Set("Token", credentials.authenticationHeader);
                Preferences.Set("UserID", credentials.userID);
                Preferences.Set("Username", credentials.username);
                Preferences.Set("EmpID", credentials.empID);
                Preferences.Set("DriverID", credentials.driverID);
                Preferences.Set("Company", credentials.company);
                // Readers test the roles with Contains, so all of them go in one string.
                Preferences.Set("Roles", string.Join(",", credentials.roles ?? new System.Collections.Generic.List<string>()));
                Preferences.Set("IsLoggedIn", true.ToString());

                Error = "";
                OnPropertyChanged(nameof(Error));
                await Shell.Current.GoToAsync("//main/news");
            }
            catch (Exception ex)
            {
                Error = "Error signing in. Please try again. If the issue persists, contact the IT department.";
                OnPropertyChanged(nameof(Error));

                ErrorLoggingService errorService = new ErrorLoggingService();
                await errorService.LogError(ex.Message, ex.StackTrace);
            }
        }
    }
}
