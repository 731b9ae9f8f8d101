/*
 * Drives the toolbox menu. Each command pushes one Shell route, and InitiatePage turns on groups
 * of buttons from the stored Roles text. Role checks are substring matches, and each match only
 * ever turns flags on, so a user with several roles sees every group those roles grant.
 */
using WordPressPCL.Models;
using RestSharp;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using LORRIFEN.Services;
using LORRIFEN.Models;
using Newtonsoft.Json;
using System.Text.Json;

namespace LORRIFEN.ViewModels
{
    public class ToolboxToolsViewModel : BaseViewModel
    {
        private HttpClient client;

        public ToolboxToolsViewModel()
        {
            Title = "Toolbox Tools";

           
            NavigateMilesToDate = new Command(async () => await Shell.Current.GoToAsync("ToolboxMilesToDatePage"));
            // This route opens the tractor mileage page, which reads the getmilestodateOO data.
            NavigateMilesToDateOO = new Command(async () => await Shell.Current.GoToAsync("ToolboxMilesToDateTractorPage"));
            NavigateTimeOffRequest = new Command(async () => await Shell.Current.GoToAsync("ToolboxTimeOffPage"));
            // The company pay button opens the vacation pay page.
            NavigateCompanyPay = new Command(async () => await Shell.Current.GoToAsync("ToolboxVacationPayPage"));
            NavigateOwnerOperatorAdvance = new Command(async () => await Shell.Current.GoToAsync("ToolboxAdvancePage"));
            NavigateWifiDoorCodes = new Command(async () => await Shell.Current.GoToAsync("WifiDoorCodesPage"));




            // InitiatePage contains no await, so the visibility flags are set before the
            // constructor returns.
            InitiatePage();
        }

        private async Task InitiatePage()
        {

            var roleString = Preferences.Get("Roles", string.Empty);

            if (roleString != null)
            {
                // OWNEROPERATOR shows the owner-operator and driver buttons, COMPANYDRIVER shows
                // the company and driver buttons, and OTHERDRIVER shows the driver buttons only.
                if (roleString.Contains("OWNEROPERATOR"))
                {
                    OwnerOpButtonsVisible = true;
                    DriverButtonsVisible = true;

                }
                if (roleString.Contains("COMPANYDRIVER"))
                {
                    CompanyButtonsVisible = true;
                    DriverButtonsVisible = true;
                }
                if (roleString.Contains("OTHERDRIVER"))
                {
                    DriverButtonsVisible = true;
                }
            }
        }

        bool companybuttonsvisible;
        public bool CompanyButtonsVisible
        {
            get { return companybuttonsvisible; }
            set { SetProperty(ref companybuttonsvisible, value); }
        }

        bool owneropbuttonsvisible;
        public bool OwnerOpButtonsVisible
        {
            get { return owneropbuttonsvisible; }
            set { SetProperty(ref owneropbuttonsvisible, value); }
        }

        bool driverbuttonsvisible;
        public bool DriverButtonsVisible
        {
            get { return driverbuttonsvisible; }
            set { SetProperty(ref driverbuttonsvisible, value); }
        }

        bool otherbuttonsvisible;
        /// <summary>
        /// InitiatePage sets no role for this flag, so it keeps its false default.
        /// </summary>
        public bool OtherButtonsVisible
        {
            get { return otherbuttonsvisible; }
            set { SetProperty(ref otherbuttonsvisible, value); }
        }

        public Command NavigateMilesToDate { get; }
        public Command NavigateMilesToDateOO { get; }
        public Command NavigateTimeOffRequest { get; }
        public Command NavigateCompanyPay { get; }
        public Command NavigateOwnerOperatorAdvance { get; }

        public Command NavigateWifiDoorCodes { get; }

    }
}
