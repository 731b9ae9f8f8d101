/*
 * Lists advances for the advance page and gives each row its own modify and clear commands.
 * LoadAdvances runs GetAdvances, which fetches the list with the stored bearer token. It wraps
 * each Advance in an AdvanceApp holding button texts and commands bound to that item. Modify
 * navigates to ToolboxAdvanceModifyPage with the key and tractor number as query values. Clear
 * posts the advance to clearadvance and reloads the list on success.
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
using System.Text;
using LORRIFEN.Models.Toolbox;
using Advance = LORRIFEN.Models.Toolbox.Advance;
using System.Diagnostics;

namespace LORRIFEN.ViewModels
{
    public class ToolboxAdvanceViewModel : BaseViewModel
    {
        private HttpClient client;

        /// <summary>
        /// Base address that GetAdvances and ClearSelectedAdvance join with their DashUp routes.
        /// </summary>
        private const string url = "https://fleetapi.example/api/";

        /// <summary>
        /// Stays set for the length of a load. A GetAdvances call made while it is set does no
        /// fetch, including the reload after a clear.
        /// </summary>
        private bool IsFilling;
        public ToolboxAdvanceViewModel()
        {
            Title = "Advance Request";

            Advances = new ObservableCollection<AdvanceApp>();
            LoadAdvances = new Command(async () => await GetAdvances());
        }


        /// <summary>
        /// Get-only, so the view keeps binding to the same collection while it is cleared and
        /// refilled.
        /// </summary>
        public ObservableCollection<AdvanceApp> Advances { get; }

        public string Message { get; set; }

        public Command LoadAdvances { get; }
        public string Error { get; set; }


        internal async Task GetAdvances()
        {
            try
            {
                var token = Preferences.Get("Token", string.Empty);

                if (!IsFilling)
                {
                    IsFilling = true;
                    IsBusy = true;
                    // The list is emptied before the request, so a failed status or an exception
                    // leaves it empty.
                    Advances.Clear();

                    client = new HttpClient();
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);


                    Uri uriCall = new Uri(ApiAddress.Resolve($"{url}DashUp/getadvances"));



                    HttpResponseMessage response = null;
                    response = await client.GetAsync(uriCall);


                    if (response.IsSuccessStatusCode)
                    {
                        var advances = System.Text.Json.JsonSerializer.Deserialize<List<Advance>>(response.Content.ReadAsStringAsync().Result);


                        foreach (var item in advances)
                        {


                            // Each iteration's item is captured separately, so a row's buttons act
                            // on that row's advance only.
                            AdvanceApp newAdvance = new AdvanceApp()
                            {
                                Advance = item,
                                modifyAdvanceText = "Modify Advance Tractor " + item.tractorNumb + "",
                                clearAdvanceText = "Clear Advance Tractor " + item.tractorNumb + "",
                                ModifyAdvance = new Command(async () => await ModifyAdvanceRedirect(item)),
                                ClearAdvance = new Command(async () => await ClearSelectedAdvance(item)),
                            };

                            Advances.Add(newAdvance);
                        }






                    }

                    // Error is cleared after a success; a failed status shows the error with the
                    // empty list.
                    Error = response.IsSuccessStatusCode ? "" : "There was an error getting advances. Please try again and if the issue continues contact IT.";
                    OnPropertyChanged(nameof(Error));

                }

                IsBusy = false;
                IsFilling = false;

            }
            catch (Exception ex)
            {
                // The flags are reset here as well, so a failed load does not block later loads.
                IsBusy = false;
                IsFilling = false;
                Error = "There was an error getting advances. Please try again and if the issue continues contact IT.";
                OnPropertyChanged(nameof(Error));
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);
            }

        }

        /// <summary>
        /// An amount above 0 is taken to mean a stored advance, so its key is passed and the modify
        /// page loads it. For example, amount 0 on tractor 42 gives
        /// "ToolboxAdvanceModifyPage?TractorNumb=42", and the page starts a new advance.
        /// </summary>
        private async Task ModifyAdvanceRedirect(Advance advance)
        {
            try
            {
                if (advance != null)
                {
                    if (advance.amount > 0)
                    {
                        await Shell.Current.GoToAsync($"ToolboxAdvanceModifyPage?PrimaryKey={advance.primaryKey.ToString()}&TractorNumb={advance.tractorNumb}");
                    }
                    else
                    {
                        await Shell.Current.GoToAsync($"ToolboxAdvanceModifyPage?TractorNumb={advance.tractorNumb}");
                    }

                }
                else
                {
                    Error = "There was an error selecting the advance. Please try again and if the issue continues contact IT.";
                    OnPropertyChanged(nameof(Error));
                }
            }
            catch (Exception ex)
            {
                Error = "There was an error selecting the advance. Please try again and if the issue continues contact IT.";
                OnPropertyChanged(nameof(Error));
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// An advance with an empty key has nothing stored to clear, so the method returns without
        /// a request or a message.
        /// </summary>
        private async Task ClearSelectedAdvance(Advance advance)
        {
            try
            {
                var token = Preferences.Get("Token", string.Empty);

                if(advance != null)
                {
                    if (advance.primaryKey != Guid.Empty)
                    {
                        client = new HttpClient();
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);


                        Uri uriCall = new Uri(ApiAddress.Resolve($"{url}DashUp/clearadvance"));
                        // The whole advance object is sent as the JSON body.
                        var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(advance), Encoding.UTF8, "application/json");
                        HttpResponseMessage response = null;


                        response = await client.PostAsync(uriCall, content);



                        if (response.IsSuccessStatusCode)
                        {
                            Error = "";
                            OnPropertyChanged(nameof(Error));
                            // A reload replaces the list with the server's current state, which
                            // drops the cleared row.
                            await GetAdvances();
                        }
                        else
                        {
                            Message = "";
                            OnPropertyChanged(nameof(Message));
                            Error = "There was an error clearing the advance. Please try again and if the issue continues contact IT.";
                            OnPropertyChanged(nameof(Error));
                        }
                    }
                }
                else
                {
                    Message = "";
                    OnPropertyChanged(nameof(Message));
                    Error = "There was an error clearing the advance. Please try again and if the issue continues contact IT.";
                    OnPropertyChanged(nameof(Error));
                }

            }
            catch (Exception ex)
            {
                Error = "There was an error clearing the advance. Please try again and if the issue continues contact IT.";
                OnPropertyChanged(nameof(Error));
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);

            }

        }

    }
}
