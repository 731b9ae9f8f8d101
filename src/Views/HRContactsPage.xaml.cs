/*
 * Builds the XAML layout, then binds it to a new view model.
 */
namespace LORRIFEN.Views;

public partial class HRContactsPage : ContentPage
{
    public HRContactsPage()
    {
        InitializeComponent();

        // Each page instance gets its own view model, which its XAML bindings read.
        BindingContext = new ViewModels.HRContactsViewModel();
    }
}
