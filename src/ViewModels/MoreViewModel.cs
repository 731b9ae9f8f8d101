/*
 * Holds the navigation commands for the More menu, each pushing a Shell route named after its
 * target page. Help reuses CommonResourcePage and passes the title and the section to show as
 * query parameters.
 */
using LORRIFEN.Views;
using System;

namespace LORRIFEN.ViewModels
{
    public class MoreViewModel : BaseViewModel
    {
        public MoreViewModel()
        {
            Title = "More";

            NavigateDocuments = new Command(async () => await Shell.Current.GoToAsync(nameof(DocumentFolderPage)));
            NavigateLinks = new Command(async () => await Shell.Current.GoToAsync(nameof(LinksPage)));
            NavigateSettings = new Command(async () => await Shell.Current.GoToAsync(nameof(SettingsPage)));
            NavigateContactLinks = new Command(async () => await Shell.Current.GoToAsync(nameof(ContactLinksPage)));
            // CommonResourcePage receives PageTitle and DisplayPage from this query string, and
            // here DisplayPage is HelpTools.
            NavigateHelp = new Command(async () => await Shell.Current.GoToAsync($"{nameof(CommonResourcePage)}?PageTitle=Help Tools&DisplayPage=HelpTools"));

        }

        #region Commands

        public Command NavigateDocuments { get; set; }
        public Command NavigateLinks { get; set; }
        public Command NavigateSettings { get; set; }
        public Command NavigateContactLinks { get; }
        public Command NavigateHelp { get; set; }


        #endregion
    }
}
