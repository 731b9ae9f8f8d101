/*
 * Requests a password reset for the username or email the user enters. ResetPasswordCall sends the
 * value, escaped, as a query parameter to the portal API and shows the server's reply message.
 * Message and Error are plain properties, so each path sets both and raises change notifications
 * by hand. Any exception shows a generic error and is passed to ErrorLoggingService.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using LORRIFEN.AuthHelpers;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Net;
using LORRIFEN.Services;
using Microsoft.Maui.ApplicationModel;
using LORRIFEN.Views;

namespace LORRIFEN.ViewModels
{
    public class PasswordResetViewModel : BaseViewModel
    {
        HttpClient client;
        private readonly string api_url = "";

        public PasswordResetViewModel()
        {
            Title = "Password Reset";

            // Awaits the call so that its own exception handling covers the whole request.
            ResetPassword = new Command(async () => await ResetPasswordCall());

            ReturnToLogin = new Command(async () => await Shell.Current.GoToAsync(nameof(LoginPage)));
        }

        public string UserIdentification { get; set; }
        public string Message { get; set; }
        public string Error { get; set; }

        public Command ResetPassword { get; set; }
        public Command ReturnToLogin { get; set; }

        public async Task ResetPasswordCall()
        {
            try
            {
                // Only null is rejected here, so an empty string still sends a request.
                if(UserIdentification != null)
                {
                    client = new HttpClient();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    // EscapeDataString keeps the value intact as one parameter; for example, "j
                    // doe" becomes "j%20doe".
                    var apiUri = new Uri(ApiAddress.Resolve($"{"https://portal-api.example/api/Authenticate/passwordresettoken?userIdentification="}{Uri.EscapeDataString(UserIdentification)}"));
                    HttpResponseMessage responseMessage = await client.GetAsync(apiUri);
                    string responseBody = await responseMessage.Content.ReadAsStringAsync();
                    // If the body parses to null, the read of Message below throws and control
                    // lands in the catch block.
                    Response returnedResponse = JsonConvert.DeserializeObject<Response>(responseBody);
                    // Both branches act the same way: the error line is cleared and the server's
                    // own message is shown, whatever the status code.
                    if (responseMessage.StatusCode == HttpStatusCode.OK)
                    {
                        this.Error = "";
                        this.Message = returnedResponse.Message;
                        // Needed because Message and Error are auto-properties that raise no
                        // notification when assigned.
                        OnPropertyChanged(nameof(Message));
                        OnPropertyChanged(nameof(Error));
                    }
                    else
                    {
                        this.Error = "";
                        this.Message = returnedResponse.Message;
                        OnPropertyChanged(nameof(Message));
                        OnPropertyChanged(nameof(Error));
                    }

                }
                else
                {
                    this.Message = "";
                    this.Error = "Please enter the email address or username associated with your account.";
                    OnPropertyChanged(nameof(Message));
                    OnPropertyChanged(nameof(Error));
                }                
            }
            catch(Exception ex)
            {
                this.Message = "";
                this.Error = "Error requesting password reset. Please try again. If the issue persists, contact the IT department.";
                OnPropertyChanged(nameof(Message));
                OnPropertyChanged(nameof(Error));
                // The user sees the generic error before the logging call is awaited, so a slow
                // logger does not delay the message.
                ErrorLoggingService errorLoggingService = new ErrorLoggingService();
                await errorLoggingService.LogError(ex.Message, ex.StackTrace);
            }
        }
    }
}
