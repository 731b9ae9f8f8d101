/*
 * Shows the driver's time-off entries and offers a link to the request form. The constructor and
 * LoadTimeOff both go through TimeOff, which uses IsFilling to skip a load that starts during
 * another and keeps IsBusy on for the length of GetTimeOffData. GetTimeOffData clears
 * TimeOffModels and fetches the entries with the stored bearer token. It fills start and end
 * display text on each entry before adding it.
 */
using WordPressPCL.Models;
using RestSharp;
using System.Collections.ObjectModel;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using LORRIFEN.Services;
using LORRIFEN.Models;
using Newtonsoft.Json;
using System.Text.Json;

namespace LORRIFEN.ViewModels
{
    public class ToolboxTimeOffViewModel : BaseViewModel
    {

        private HttpClient client;

        private bool IsFilling;

        public ToolboxTimeOffViewModel()
        {

            Title = "Time Off";
            TimeOffModels = new ObservableCollection<TimeOffModel>();

            LoadTimeOff = new Command(async () => await TimeOff());
            // Opens the request form. This page's list changes only through LoadTimeOff or a new
            // instance.
            RequestTimeOff = new Command(async () => await Shell.Current.GoToAsync("ToolboxRequestTimeOffPage"));

            InitiatePage();

        }

        private async Task InitiatePage()
        {
            await TimeOff();

        }

        public ObservableCollection<TimeOffModel> TimeOffModels { get; }

        public Command LoadTimeOff { get; }
        public Command RequestTimeOff { get; }

        private async Task TimeOff()
        {
            try
            {
                // A load requested while another is running is skipped rather than queued.
                if (IsFilling == false)
                {
                    IsFilling = true;
                    IsBusy = true;
                    await GetTimeOffData();
                    IsBusy = false;
                    IsFilling = false;
                }
            }
            catch (Exception ex)
            {
                string test = ex.Message;

            }
        }
        private async Task GetTimeOffData()
        {
            var token = Preferences.Get("Token", string.Empty);
            var driverID = Preferences.Get("DriverID", string.Empty);
            try
            {
                // Cleared before the request, so a failed fetch leaves the list empty.
                TimeOffModels.Clear();
                client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);



                Uri uriCall = new Uri(ApiAddress.Resolve(@"https://fleetapi.example/api/DashUp/gettimeoffdata"));


                var response = await client.GetAsync(uriCall);
                var parsedData = System.Text.Json.JsonSerializer.Deserialize<List<TimeOffModel>>(response.Content.ReadAsStringAsync().Result);

                foreach (var timeoff in parsedData)
                {
                    // The date part has no year. For example, a start at 14:05 on the seventh of
                    // March shows as "March 07" followed by the long time text in the device
                    // culture.
                    timeoff.startDateText = timeoff.startDate.ToString("MMMM dd") + " " + timeoff.startDate.ToLongTimeString();
                    timeoff.endDateText = timeoff.endDate.ToString("MMMM dd") + " " + timeoff.endDate.ToLongTimeString();
                    TimeOffModels.Add(timeoff);
                }

            }
            catch (Exception e)
            {
                var Log = new ErrorLoggingService();
                await Log.LogError(e.Message, e.StackTrace);
            }


        }
    }
}
