/*
 * Builds the commands for the Links screen. Each one navigates Shell to the shared resource page
 * with a query string that gives a page title and a DisplayPage value, and the five differ only in
 * those two values. They are created once in the constructor and exposed read-only for binding.
 */
using LORRIFEN.Views;
using System;

namespace LORRIFEN.ViewModels
{
    public class LinksViewModel : BaseViewModel
    {
        public LinksViewModel()
        {
            Title = "Links";
            NavigateIsaac = new Command(async () => { await Shell.Current.GoToAsync(nameof(CommonResourcePage) + "?PageTitle=Isaac Information&DisplayPage=Isaac"); });
            NavigateTruckright = new Command(async () => { await Shell.Current.GoToAsync(nameof(CommonResourcePage) + "?PageTitle=Truckright Information&DisplayPage=Truckright"); });
            NavigateTrainingResources = new Command(async () => { await Shell.Current.GoToAsync(nameof(CommonResourcePage) + "?PageTitle=Training and Resources&DisplayPage=TrainingAndResources"); });
            NavigateRoadWeatherLinks = new Command(async () => { await Shell.Current.GoToAsync(nameof(CommonResourcePage) + "?PageTitle=Road and Weather&DisplayPage=RoadWeather"); });
            // This entry's DisplayPage value is General rather than a name matching its title,
            // Useful Documents.
            NavigateDocuments = new Command(async () => { await Shell.Current.GoToAsync(nameof(CommonResourcePage) + "?PageTitle=Useful Documents&DisplayPage=General"); });

        }

        public Command NavigateIsaac { get; }
        public Command NavigateTruckright { get; }
        public Command NavigateTrainingResources { get; }
        public Command NavigateRoadWeatherLinks { get; }
        public Command NavigateDocuments { get; }
    }
}
