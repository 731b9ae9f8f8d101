/*
 * Builds the commands behind the Human Resources screen and exposes them as read-only properties
 * for binding. One goes to the contacts page. Four go to one shared resource page, each with its
 * own page title and DisplayPage value in the query string. Two open web addresses outside the app
 * through the system launcher. All seven are created once in the constructor.
 */
using LORRIFEN.Views;
using System;
using Microsoft.Maui.ApplicationModel;

namespace LORRIFEN.ViewModels
{
    public class HRViewModel : BaseViewModel
    {
        public HRViewModel()
        {
            Title = "Human Resources";

            // Routes by the page's type name, so that name must be registered as a Shell route for
            // this navigation to resolve.
            NavigateContacts = new Command(async () => { await Shell.Current.GoToAsync(nameof(HRContactsPage));});
            // Shell passes the text after '?' to the target page as the PageTitle and DisplayPage
            // query parameters. The next two commands reuse the same page with different values.
            NavigateBenefitsInfo = new Command(async () => { await Shell.Current.GoToAsync(nameof(CommonResourcePage) + "?PageTitle=Benefits Info&DisplayPage=HR_Benefits"); });
            NavigateWSH = new Command(async () => { await Shell.Current.GoToAsync(nameof(CommonResourcePage) + "?PageTitle=Workplace Safety and Health&DisplayPage=HR_WorkplaceSafetyHealth"); });
            NavigateResources = new Command(async () => { await Shell.Current.GoToAsync(nameof(CommonResourcePage) + "?PageTitle=Resources&DisplayPage=HR_Resources"); });                                                                   
            NavigateSupport = new Command(async () => { await Shell.Current.GoToAsync(nameof(CommonResourcePage) + "?PageTitle=Mental Health and Community Supports&DisplayPage=HR_Support"); });
            // Launcher.OpenAsync hands the address to the device's default handler, so this page
            // opens outside the app rather than through Shell routing.
            NavigateJobPostings = new Command(async () => { await Launcher.OpenAsync(new Uri("https://online.adp.com/signin/v1/?APPID=WFNPortal&productId=80e309c3-7085-bae1-e053-3505430b5495&returnURL=https://workforcenow.adp.com/&callingAppId=WFN&TARGET=-SM-https://workforcenow.adp.com/theme/unified.html")); }); 
            NavigateDriverReferal = new Command(async () => { await Launcher.OpenAsync(new Uri("https://forms.office.com/Pages/ResponsePage.aspx?id=FORM_ID_PLACEHOLDER")); });
        }

        public Command NavigateContacts { get; }
        public Command NavigateBenefitsInfo { get; }
        public Command NavigateWSH { get; }
        public Command NavigateResources { get; }
        public Command NavigateSupport { get; }
        public Command NavigateJobPostings { get; }
        public Command NavigateDriverReferal { get; }
    }
}
