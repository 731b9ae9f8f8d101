/*
 * Backs a change-password form. Its command checks that the two new-password entries match, then
 * posts the user id and the old and new passwords as JSON to the authentication API with the
 * stored bearer token. On success it navigates to SettingsPage. Every failure is reported through
 * Message, which is announced with explicit OnPropertyChanged calls because the form properties
 * are plain auto-properties.
 */
using System;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using LORRIFEN.AuthHelpers;
using LORRIFEN.Services;

namespace LORRIFEN.ViewModels
{
    public class ChangePasswordViewModel: BaseViewModel
    {
        /// <summary>
        /// A new HttpClient replaces this one on each attempt.
        /// </summary>
        HttpClient client;

        public ChangePasswordViewModel()
        {
            Title = "Change Password";

            ChangePassword = new Command(async () => await ChangePasswordCall());
        }

        /// <summary>
        /// Setting these auto-properties raises no change notification.
        /// </summary>
        public String OldPassword { get; set; }
        public String NewPassword { get; set; }
        public String NewPasswordVerify { get; set; }
        public String Message { get; set; }
        
        public Command ChangePassword { get; }

        async Task ChangePasswordCall()
        {
            PasswordModel tempModel = new PasswordModel();

            try
            {
                // Ordinal comparison, under which two nulls count as equal, so leaving both
                // new-password fields empty still passes this check.
                if (NewPassword == NewPasswordVerify)
                {
                    // Token and UserID are read from Preferences and fall back to an empty string
                    // when absent.
                    var tempToken = Preferences.Get("Token", string.Empty);
                    tempModel.UserID = Preferences.Get("UserID", string.Empty);
                    tempModel.OldPassword = OldPassword;
                    tempModel.NewPassword = NewPassword;
                    client = new HttpClient();

                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tempToken);

                    Uri url = new Uri(ApiAddress.Resolve($"https://intranet-api.example/api/Authenticate/changepassword"));
                    HttpContent content = new StringContent(JsonConvert.SerializeObject(tempModel), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(url, content);

                    if (response.IsSuccessStatusCode)
                    {
                        await Shell.Current.GoToAsync($"SettingsPage");
                    }
                    else
                    {
                        // Every non-success status code produces this same message, whatever the
                        // server's reason.
                        Message = "New Password does not meet requirements. Please look at requirements above and try again";
                        OnPropertyChanged(nameof(Message));
                    }
                }
                else
                {
                    Message = "New Password and Reenter Password do not match. Please ensure they match and try again.";
                    OnPropertyChanged(nameof(Message));
                }
            }
            catch (Exception ex)
            {
                // Exceptions from building the request, sending it or navigating land here. The
                // message is shown first, and then the error is logged.
                Message = "Error changing password. Please try again. If the issue persists, contact the IT department.";
                OnPropertyChanged(nameof(Message));

                ErrorLoggingService errorService = new ErrorLoggingService();
                await errorService.LogError(ex.Message, ex.StackTrace);

            }
        }
    }
}
