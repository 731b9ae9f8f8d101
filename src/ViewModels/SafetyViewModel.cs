/*
 * Provides the Safety hub's navigation. Talk, news and contacts each open their own page. Links
 * and forms both open CommonResourcePage, with a title and a DisplayPage key in the query.
 */
using LORRIFEN.Views;
using System;
using System.Threading.Tasks;


namespace LORRIFEN.ViewModels
{
    public class SafetyViewModel : BaseViewModel
    {
        public Command NavigateCommand { get; set; }
        public SafetyViewModel()
        {
            Title = "Safety";

            
            NavigateTalk = new Command(async () => await Shell.Current.GoToAsync(nameof(SafetyTalkPage)));
            NavigateNews = new Command(async () => await Shell.Current.GoToAsync(nameof(SafetyNewsPage)));
            // Opens the same page as the forms command; only the PageTitle and DisplayPage values
            // differ.
            NavigateLinks = new Command(async () => await Shell.Current.GoToAsync($"{nameof(CommonResourcePage)}?PageTitle=Safety Links&DisplayPage=Safety_Links"));
            NavigateForms = new Command(async () => await Shell.Current.GoToAsync($"{nameof(CommonResourcePage)}?PageTitle=Safety Forms&DisplayPage=Safety_Forms"));
            NavigateContacts = new Command(async () => await Shell.Current.GoToAsync(nameof(SafetyContactsPage)));

            InitiatePage();

        }

        public bool SafetyCardVisible { get; set; }

        private async Task InitiatePage()
        {
            

        }

       
        public Command NavigateTalk { get; }
        public Command NavigateNews { get; }
        public Command NavigateLinks { get; }
        public Command NavigateForms { get; }
        public Command NavigateContacts { get; }

    }
}
