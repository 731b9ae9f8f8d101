/*
 * Menu of contact pages, where each command navigates the Shell to a fixed relative route.
 */
using System;
using Microsoft.Maui.Controls;

namespace LORRIFEN.ViewModels
{
    public class ContactLinksViewModel: BaseViewModel
    {
        public ContactLinksViewModel()
        {
            Title = "Contact Links";
            // These route names must match the routes registered with Shell exactly.
            NavigateCompanyNumbers = new Command(async () => await Shell.Current.GoToAsync("CompanyNumbersPage"));
            NavigateExecContact = new Command(async () => await Shell.Current.GoToAsync("ExecContactPage"));
            NavigateLogisticsContact = new Command(async () => await Shell.Current.GoToAsync("LogisitcsContactPage"));
        }
        
        public Command NavigateCompanyNumbers { get; }
        public Command NavigateExecContact { get; }
        public Command NavigateLogisticsContact { get; }
    }
}
