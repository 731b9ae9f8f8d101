/*
 * Loads monthly mileage from the getmilestodateOO route into MilesMonths for the tractor
 * miles-to-date page. The constructor starts a first load without awaiting it, and LoadMilesToDate
 * repeats the load. SetData wraps each load in IsBusy and uses IsFilling to drop a load that
 * begins while another is running. Each month's label has its year appended before it is shown.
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
using LORRIFEN.Models.Toolbox;

namespace LORRIFEN.ViewModels
{
    public class ToolboxMilesToDateTractorViewModel : BaseViewModel
    {
        private HttpClient client;

        public ToolboxMilesToDateTractorViewModel()
        {
            Title = "Miles To Date";
            MilesMonths = new ObservableCollection<MilesMonth>();
            LoadMilesToDate = new Command(async () => await SetData());
            SetData();

        }

        private async Task SetData()
        {
            if (!IsFilling)
            {
                IsFilling = true;
                IsBusy = true;
                // Fetch errors are caught inside the call, so the flags below are always reset.
                await GetMilesToDateOO();
                IsBusy = false;
                IsFilling = false;
            }

        }

        public Command LoadMilesToDate { get; }
        public ObservableCollection<MilesMonth> MilesMonths { get; set; }
        bool IsFilling;
        private async Task GetMilesToDateOO()
        {

            var token = Preferences.Get("Token", string.Empty);


            try
            {
                // The list is cleared before the request, so it stays empty when the fetch or
                // parse fails.
                MilesMonths.Clear();
                client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);


                Uri uriCall = new Uri(ApiAddress.Resolve("https://fleetapi.example/api/DashUp/getmilestodateOO"));


                var response = await client.GetAsync(uriCall);
                // The body is parsed whatever the status, so an error reply that is not a list
                // throws into the catch.
                var parsedData = System.Text.Json.JsonSerializer.Deserialize<List<MilesMonth>>(response.Content.ReadAsStringAsync().Result);

                foreach (var monthMiles in parsedData)
                {
                    // This builds the shown label. For example, month "March" with year 2024
                    // becomes "March 2024".
                    monthMiles.month = monthMiles.month + " " + monthMiles.year;
                    MilesMonths.Add(monthMiles);
                }

            }
            catch (Exception e)
            {
                // Errors are logged, and the list is left empty.
                var error = e.Message;
                var Log = new ErrorLoggingService();
                await Log.LogError(e.Message, e.StackTrace);
            }

        }
    }
}
