/*
 * Drives the toolbox screen. When it is constructed, and when the LoadToolbox command runs, it
 * reads the stored roles to decide which sections show. For driver roles it then fetches trailer
 * trackdown records with the stored bearer token and fills TrackdownModels. TrackdownSize holds
 * the height of the trackdown list and is set to zero when that section is hidden. The other two
 * commands only navigate through Shell routes.
 */
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using LORRIFEN.Models;
using System.Collections.ObjectModel;
using System.Net.Http.Headers;
using LORRIFEN.Services;

namespace LORRIFEN.ViewModels
{
    public class ToolboxViewModel : BaseViewModel
    {
        public Command LoadToolbox { get; }
        public Command NavigateTools { get; }
        public Command NavigateWELRIVEXEdge { get; }

        public string? Error { get; set; }
        public ObservableCollection<TrackdownModel> TrackdownModels { get; }

        public int TrackdownSize
        {
            get => trackdownSize;
            set => SetProperty(ref trackdownSize, value);
        }

        public bool DriverToolboxVisible
        {
            get => drivertoolboxvisible;
            set => SetProperty(ref drivertoolboxvisible, value);
        }

        public bool TrackdownVisible
        {
            get => trackdownvisible;
            set => SetProperty(ref trackdownvisible, value);
        }

        const string URL_BASE = "https://mobileapi.example/";
        const int TRACKDOWN_BASE_HEIGHT = 400;
        HttpClient client;

        bool IsFilling = false;
        bool drivertoolboxvisible = false;
        bool trackdownvisible = false;
        private int trackdownSize = TRACKDOWN_BASE_HEIGHT;

        public ToolboxViewModel()
        {
            Title = "Toolbox";
            TrackdownModels = new ObservableCollection<TrackdownModel>();

            LoadToolbox = new Command(async () => {
                await InitiatePage();
            });

            NavigateTools = new Command(async () => {
                await Shell.Current.GoToAsync("ToolboxToolsPage");
            });

            NavigateWELRIVEXEdge = new Command(async () =>
            {
                await Shell.Current.GoToAsync("CommonResourcePage?PageTitle=WELRIVEX Edge&DisplayPage=WELRIVEX_Edge");
            });

            // Called without await, so loading starts in the background and the constructor
            // returns before any data arrives.
            InitiatePage();
        }

        private async Task InitiatePage()
        {
            string roles = Microsoft.Maui.Storage.Preferences.Default.Get("Roles", string.Empty);
            if (!string.IsNullOrEmpty(roles))
            {
                // Matching uses Contains on the whole roles string, so any role name that contains
                // one of these words also matches. The first three roles get both sections and the
                // data load, while hopper drivers get only the toolbox section.
                if (roles.Contains("OWNEROPERATOR") || roles.Contains("COMPANYDRIVER") || roles.Contains("OTHERDRIVER"))
                {
                    TrackdownVisible = true;
                    DriverToolboxVisible = true;

                    await GetToolboxData();
                }
                else if (roles.Contains("HOPPERDRIVER"))
                {
                    DriverToolboxVisible = true;
                    TrackdownSize = 0;
                }
                else
                {
                    TrackdownSize = 0;
                }
            }
            else
            {
                // With no stored roles, the trackdown area is collapsed by giving it zero height.
                TrackdownSize = 0;
            }
        }

        async Task GetToolboxData()
        {
            try
            {
                // IsFilling stops a second load from overlapping one that is still running, so a
                // repeated command returns at once.
                if (!IsFilling)
                {
                    IsFilling = true;
                    IsBusy = true;

                    await GetTrackdownData();

                    IsBusy = false;
                    IsFilling = false;
                }
            }
            catch (Exception e)
            {
                var error = e.Message;
            }
        }

        private async Task GetTrackdownData()
        {
            string token = Microsoft.Maui.Storage.Preferences.Get("Token", string.Empty);

            try
            {
                //Building HTTP Request and sending it
                TrackdownModels.Clear();
                // A new client is built on each load and carries the token currently stored in
                // preferences.
                client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                Uri uri = new Uri(ApiAddress.Resolve(URL_BASE + "api/DashUp/gettrackdowndata"));

                //Deserializing recieved data
                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<TrackdownList>((await client.GetAsync(uri)).Content.ReadAsStringAsync().Result);
                foreach (TrackdownModel trackdown in result.trailerList)
                {
                    TrackdownModels.Add(trackdown);
                }
                // The height grows by 400 per trailer, with a floor of 400: 3 trailers give 1200,
                // and zero trailers still give 400.
                TrackdownSize = Math.Max(TRACKDOWN_BASE_HEIGHT, TRACKDOWN_BASE_HEIGHT * result.trailerList.Count);
            }
            catch (Exception e)
            {
                // Request and parsing failures are logged here, and TrackdownSize keeps its
                // previous value while the cleared list stays empty.
                ErrorLoggingService? errorLogger = new ErrorLoggingService();
                await errorLogger.LogError(e.Message, e.StackTrace);
            }
        }
    }
}
