/*
 * Backs the time-off request form. It loads the driver ID and, for company or other drivers, the
 * available vacation pay, then posts a TimeOffModel built from the chosen dates, times and
 * comment. Setting StartDate or EndDate goes through VacationPayRequestCalculate, which stores the
 * date and recomputes VacPayRequest at 250 per whole day, capped at VacPayAvailable. SubmitTimeOff
 * joins each date with its time of day, requires the start to be before the end, and sends the
 * vacation request only when VacationVisible is set. SubmitEnabled is off while a submit runs.
 */
using WordPressPCL.Models;
using RestSharp;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using LORRIFEN.Services;
using LORRIFEN.Models;
using Newtonsoft.Json;
using System.Text.Json;
using System.Diagnostics;
using System.Text;

namespace LORRIFEN.ViewModels
{
    public class ToolboxRequestTimeOffViewModel : BaseViewModel
    {
        private const string url = "https://fleetapi.example/api/";
        private HttpClient client;
        public ToolboxRequestTimeOffViewModel()
        {
            Title = "Request Time Off";
            // This starts without being awaited, so the vacation pay can arrive after the page is
            // shown.
            InitiatePage();
            Submit = new Command(async () => await SubmitTimeOff());
        }

        private async Task InitiatePage()
        {

            DriverID = Preferences.Get("DriverID", string.Empty);

            // Setting both dates runs the pay calculation, which gives 0 for the same day.
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;

            var roleString = Preferences.Default.Get<string>("Roles", string.Empty);
            // Roles are matched as substrings of the stored text. Only these two roles fetch
            // vacation pay, and the vacation section shows only once that fetch succeeds.
            if (roleString.Contains("COMPANYDRIVER") || roleString.Contains("OTHERDRIVER"))
            {
                await VacationPayAvailable();
            }


        }

        public Command Submit { get; }



        public string DriverID { get; set; }
        /// <summary>
        /// Time of day joined with StartDate on submit; seconds and smaller parts are dropped.
        /// </summary>
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public decimal VacPayAvailable { get; set; }
        public decimal VacPayRequest { get; set; }
        public string Comment { get; set; }





        public string Message { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// Written only through VacationPayRequestCalculate, which raises the change notice for
        /// StartDate.
        /// </summary>
        private DateTime startdate = DateTime.Now;
        public DateTime StartDate
        {
            get { return startdate; }
            set
            {
                // The task is not awaited, but its date store and calculation run before any
                // await. The getter therefore returns the new value as soon as the setter returns.
                VacationPayRequestCalculate("startdate", value);
            }
        }

        private DateTime enddate = DateTime.Now;
        public DateTime EndDate
        {
            get { return enddate; }
            set
            {
                VacationPayRequestCalculate("enddate", value);
            }
        }

        bool vacationvisible;
        public bool VacationVisible
        {
            get { return vacationvisible; }
            set { SetProperty(ref vacationvisible, value); }
        }

        bool submitenabled = true;
        public bool SubmitEnabled
        {
            get { return submitenabled; }
            set { SetProperty(ref submitenabled, value); }
        }

        private async Task SubmitTimeOff()
        {
            try
            {
                SubmitEnabled = false;
                OnPropertyChanged(nameof(SubmitEnabled));
                Message = "";

                OnPropertyChanged(nameof(Message));
                Error = "";
                OnPropertyChanged(nameof(Error));

                // Each date keeps its calendar day and takes hours and minutes from its time. For
                // example, a StartTime of 08:30:45 gives 08:30 on the chosen start day.
                DateTime startDate = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day);
                DateTime endDate = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day);
                startDate = startDate.AddHours(StartTime.Hours);
                startDate = startDate.AddMinutes(StartTime.Minutes);
                endDate = endDate.AddHours(EndTime.Hours);
                endDate = endDate.AddMinutes(EndTime.Minutes);



                // A start equal to the end is also rejected.
                if (startDate < endDate)
                {

                    TimeOffModel newTimeOff = new TimeOffModel();
                    // vacationPay is always sent; when the vacation section is hidden its request
                    // amount is left unset.
                    newTimeOff.vacationPay = new VacationPay();

                    newTimeOff.driverID = DriverID;
                    newTimeOff.startDate = startDate;
                    newTimeOff.endDate = endDate;
                    newTimeOff.comment = Comment;

                    if (VacationVisible)
                    {
                        newTimeOff.vacationPay.vacationPayRequest = VacPayRequest;
                    }

                    var token = Preferences.Get("Token", string.Empty);

                    client = new HttpClient();
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);


                    Uri uriCall = new Uri(ApiAddress.Resolve($"{url}DashUp/submittimeoff"));

                    var content = new StringContent(JsonConvert.SerializeObject(newTimeOff), Encoding.UTF8, "application/json");



                    HttpResponseMessage response = await client.PostAsync(uriCall, content);
                    await response.Content.ReadAsStringAsync();

                    if (response.IsSuccessStatusCode)
                    {
                        Message = "Time off successfully submitted. Please allow 15-30 minutes for your request to process. Do not resubmit.";
                        OnPropertyChanged(nameof(Message));

                        // A success goes back to the previous page, and SubmitEnabled is still
                        // re-enabled below.
                        await Shell.Current.GoToAsync("..");
                    }
                    else
                    {
                        Error = "There was an error submitting time off. Please try again and if the issue continues contact IT.";
                        OnPropertyChanged(nameof(Error));

                    }


                }
                else
                {

                    Error = "Request failed. Start Date must start before End Date";
                    OnPropertyChanged(nameof(Error));

                }
                // Re-enabled on both the success and the date-error paths so the form can be used
                // again.
                SubmitEnabled = true;
                OnPropertyChanged(nameof(SubmitEnabled));



            }
            catch (Exception ex)
            {

                Error = "There was an error submitting time off. Please try again and if the issue continues contact IT.";
                OnPropertyChanged(nameof(Error));
                SubmitEnabled = true;
                OnPropertyChanged(nameof(SubmitEnabled));
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);
            }
        }


        /// <summary>
        /// Any error is dropped without logging. VacationVisible then stays false and the vacation
        /// fields remain hidden.
        /// </summary>
        private async Task VacationPayAvailable()
        {
            try
            {
                var token = Preferences.Get("Token", string.Empty);
                client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                Uri uriCall = new Uri(ApiAddress.Resolve($"{url}DashUp/getVacationPay"));


                var response = await client.GetAsync(uriCall);
                VacationPay pay = System.Text.Json.JsonSerializer.Deserialize<VacationPay>(await response.Content.ReadAsStringAsync());
                VacPayAvailable = pay.vacationPayAvailable;
                OnPropertyChanged(nameof(VacPayAvailable));
                // This is set last, so the section appears only once the available amount is
                // filled in.
                VacationVisible = true;
            }
            catch (Exception e)
            {
                var error = e.Message;

            }
        }

        /// <summary>
        /// Stores the changed date, then sets VacPayRequest to 250 per whole day between the start
        /// and end days, capped at VacPayAvailable. For example, start on day 1 and end on day 4
        /// gives 3 days and 750. With 500 available, the request becomes 500.
        /// </summary>
        private async Task VacationPayRequestCalculate(string datetype, DateTime value)
        {
            try
            {
                if (datetype == "startdate")
                {
                    SetProperty(ref startdate, value);


                }
                if (datetype == "enddate")
                {
                    SetProperty(ref enddate, value);

                }

                // Only calendar days count and times of day are ignored, so the span is a whole
                // number of days.
                DateTime startDate = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day);
                DateTime endDate = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day);

                var difference = endDate - startDate;

                double dayDifference = difference.TotalDays;

                // For the same day or a reversed range, no whole day is requested, so VacPayRequest
                // is 0.
                if (dayDifference > 0)
                {

                    // hye is the uncapped amount for the span at 250 per day.
                    decimal hye = Convert.ToDecimal(dayDifference * 250d);

                    if (VacPayAvailable >= hye)
                    {
                        VacPayRequest = hye;

                    }
                    else
                    {


                        VacPayRequest = VacPayAvailable;

                    }
                    OnPropertyChanged(nameof(VacPayRequest));
                }
                else
                {
                    VacPayRequest = 0;
                    OnPropertyChanged(nameof(VacPayRequest));
                }


            }
            catch (Exception ex)
            {
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);
            }

        }

    }
}
