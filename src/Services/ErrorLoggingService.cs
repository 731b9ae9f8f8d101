using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using LORRIFEN.Models;

namespace LORRIFEN.Services
{
    /// <summary>
    /// Reports an error of the signed-in user to the mobile API's error log.
    /// </summary>
    public class ErrorLoggingService
    {
        /// <summary>
        /// Called from catch blocks, so its own failure is swallowed.
        /// </summary>
        public async Task LogError(string message, string stackTrace)
        {
            try
            {
                var error = new ErrorModel
                {
                    userid = Preferences.Get("UserID", string.Empty),
                    message = message,
                    stacktrace = stackTrace
                };

                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Preferences.Get("Token", string.Empty));
                var content = new StringContent(JsonConvert.SerializeObject(error), Encoding.UTF8, "application/json");
                await client.PostAsync(new Uri(ApiAddress.Resolve("https://mobileapi.example/api/ErrorLog")), content);
            }
            catch (Exception)
            {
            }
        }
    }
}
