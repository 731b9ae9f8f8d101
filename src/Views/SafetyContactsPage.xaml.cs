/*
 * Creates the page's controls from XAML, then binds them to a new contacts view model.
 */
namespace LORRIFEN.Views;

public partial class SafetyContactsPage : ContentPage
{
    public SafetyContactsPage()
	{
		InitializeComponent();
		this.BindingContext = new LORRIFEN.ViewModels.SafetyContactsViewModel();
	}
}
