/*
 * Backs a page for creating or changing one tractor's advance, reached through Shell with
 * PrimaryKey and TractorNumb query values. Setting TractorNumbQuery starts LoadPageData. That
 * method copies the tractor number into the bound properties and, when primaryKeyQuery parses as a
 * non-empty Guid, posts it to getadvance to fill Amount and Recurring. Submit runs SubmitAdvance,
 * which checks the amount and recurring choice, posts an Advance built from the bound values with
 * the stored bearer token, and goes back one page on success. Failures set Error, and exceptions
 * are also passed to ErrorLoggingService.
 */
using WordPressPCL.Models;
using RestSharp;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using LORRIFEN.Services;
using LORRIFEN.Models;
using Newtonsoft.Json;
using System.Text.Json;
using System.Text;
using static System.Net.WebRequestMethods;
using LORRIFEN.Models.Toolbox;
using Advance = LORRIFEN.Models.Toolbox.Advance;

namespace LORRIFEN.ViewModels
{
    /// <summary>
    /// Shell copies the PrimaryKey and TractorNumb query parameters into these two properties when
    /// this page is navigated to. ToolboxAdvanceViewModel builds that query.
    /// </summary>
    [QueryProperty(nameof(PrimaryKeyQuery), "PrimaryKey")]
    [QueryProperty(nameof(TractorNumbQuery), "TractorNumb")]

    public class ToolboxAdvanceModifyViewModel : BaseViewModel
    {
        string primaryKeyQuery;

        /// <summary>
        /// Holds the raw query text and raises no change notice. LoadPageData reads it only when
        /// TractorNumbQuery is set, so an existing advance loads only if this value arrived first.
        /// </summary>
        public string PrimaryKeyQuery
        {
            get { return primaryKeyQuery; }
            set
            {
                primaryKeyQuery = value;
            }
        }

        string tractorNumbQuery;

        public string TractorNumbQuery
        {
            get { return tractorNumbQuery; }
            set
            {
                tractorNumbQuery = value;
                // The returned task is not awaited, so the setter returns at once and any load
                // failure is seen only through Error.
                LoadPageData();
            }
        }
        /// <summary>
        /// Each request replaces this with a new HttpClient that carries that request's bearer
        /// header.
        /// </summary>
        private HttpClient client;

        public ToolboxAdvanceModifyViewModel()
        {
            Title = "Advance Request";
            Submit = new Command(async () => await SubmitAdvance());
        }

        public Command Submit { get; }

        string primaryKey;
        /// <summary>
        /// Key of the advance being edited, as text. SubmitAdvance parses it, and LoadPageData
        /// writes the backing field directly.
        /// </summary>
        public string PrimaryKey
        {
            get { return primaryKey; }
            set
            {
                SetProperty(ref primaryKey, value);
            }
        }


        string tractor;
        public string Tractor
        {
            get { return tractor; }
            set
            {
                SetProperty(ref tractor, value);
            }
        }


        string tractorNumb;
        public string TractorNumb
        {
            get { return tractorNumb; }
            set
            {
                SetProperty(ref tractorNumb, value);
            }
        }


        decimal amount;
        /// <summary>
        /// SubmitAdvance requires this to be above 0 and a whole multiple of 500.
        /// </summary>
        public decimal Amount
        {
            get { return amount; }
            set
            {
                SetProperty(ref amount, value);
            }
        }

        string recurring;
        /// <summary>
        /// Null means no choice has been made yet, and SubmitAdvance refuses to post until it is
        /// set.
        /// </summary>
        public string Recurring
        {
            get { return recurring; }
            set
            {
                SetProperty(ref recurring, value);
            }
        }


        /// <summary>
        /// These properties have no notifying setter, so each assignment below is followed by its
        /// own OnPropertyChanged call.
        /// </summary>
        public string Message { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// Checks run in order: amount above 0, amount a multiple of 500, then recurring chosen.
        /// For example, 1200 gives 1200 % 500 = 200 and fails with the increment message, while
        /// 1500 passes to the recurring check.
        /// </summary>
        private async Task SubmitAdvance()
        {
            try
            {
                // Only the earlier success text is cleared here. An older Error stays until a
                // success or a newer error replaces it.
                Message = "";

                OnPropertyChanged(nameof(Message));
                if (Amount > 0)
                {
                    if (Amount % 500 == 0)
                    {
                        if (Recurring != null)
                        {
                            var token = Preferences.Get("Token", string.Empty);

                            var advance = new Advance();
                            // A null, blank or empty-Guid key leaves advance.primaryKey unset, so
                            // the post is for a new advance. Any other text that is not a Guid
                            // makes Guid.Parse throw, which lands in the catch.
                            if(PrimaryKey != Guid.Empty.ToString() && !string.IsNullOrWhiteSpace( PrimaryKey))
                            {
                                advance.primaryKey = Guid.Parse(PrimaryKey);
                            }
               
                            advance.amount = Amount;
                            advance.recurring = Recurring;
                            advance.tractorNumb = TractorNumb;


                            client = new HttpClient();
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                            Uri uriCall = new Uri(ApiAddress.Resolve(@"https://fleetapi.example/api/DashUp/submitadvance"));

                            // The request body is written with Newtonsoft.Json while LoadPageData
                            // reads replies with System.Text.Json, so Advance's property names
                            // must work with both.
                            var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(advance), Encoding.UTF8, "application/json");

                            HttpResponseMessage response = null;


                            response = await client.PostAsync(uriCall, content);

                            if (response.IsSuccessStatusCode)
                            {
                                Message = "Advance successfully submitted for Tractor " + tractorNumb + ".";
                                OnPropertyChanged(nameof(Message));
                                Error = "";
                                OnPropertyChanged(nameof(Error));

                                // ".." pops back to the previous page. The Message set just above
                                // belongs to this view model.
                                await Shell.Current.GoToAsync("..");
                            }
                            else
                            {
                                Error = "There was an error submitting the advance. Please try again and if the issue continues contact IT.";
                                OnPropertyChanged(nameof(Error));
                            }
                        }
                        else
                        {
                            Error = "Must select whether advance is recurring.";
                            OnPropertyChanged(nameof(Error));
                        }

                    }
                    else
                    {
                        Error = "Advance amount must be an increment of 500.";
                        OnPropertyChanged(nameof(Error));
                    }
                }
                else
                {
                    Error = "Advance amount must be over 0.";
                    OnPropertyChanged(nameof(Error));
                }


            }
            catch (Exception ex)
            {
                Error = "There was an error submitting the advance. Please try again and if the issue continues contact IT.";
                OnPropertyChanged(nameof(Error));
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);
            }

        }


        /// <summary>
        /// Fetches the advance only when a valid, non-empty key came in the query. Otherwise it
        /// sets just the tractor fields and leaves Amount and Recurring unset for a new advance.
        /// </summary>
        public async Task LoadPageData()
        {
            try
            {
                var token = Preferences.Get("Token", string.Empty);
                var AdvParams = new Advance();

                Guid primaryKeyGuid;
                if (Guid.TryParse(primaryKeyQuery, out primaryKeyGuid))
                {
                    // This writes the backing field, so no change notice is raised for PrimaryKey.
                    primaryKey = primaryKeyQuery;
                    AdvParams.primaryKey = primaryKeyGuid;
                }


                AdvParams.tractorNumb = tractorNumbQuery;

                // This is the heading text. For example, tractor number 42 gives "Tractor 42".
                Tractor = "Tractor " + tractorNumbQuery;

                TractorNumb = tractorNumbQuery;



                if (AdvParams.primaryKey != Guid.Empty)
                {
                    client = new HttpClient();
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);




                    Uri uriCall = new Uri(ApiAddress.Resolve(@"https://fleetapi.example/api/DashUp/getadvance"));



                    // The lookup is a POST that carries the key and tractor number in the JSON
                    // body.
                    var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(AdvParams), Encoding.UTF8, "application/json");

                    HttpResponseMessage response = null;


                    // Awaited, so the calling thread (the query setter's, the UI thread) is free
                    // while the request is under way.
                    response = await client.PostAsync(uriCall, content);



                    // A non-success status leaves the fields unchanged and sets no Error.
                    if (response.IsSuccessStatusCode)
                    {
                        // Only recurring and amount are taken from the server's copy of the
                        // advance.
                        AdvParams = System.Text.Json.JsonSerializer.Deserialize<Advance>(response.Content.ReadAsStringAsync().Result);

                        Recurring = AdvParams.recurring;
                        Amount = AdvParams.amount;
                    }

                }



            }
            catch (Exception ex)
            {

                Error = "There was an error getting the advance. Please try again and if the issue continues contact IT.";
                OnPropertyChanged(nameof(Error));
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);

            }

        }

    }
}
