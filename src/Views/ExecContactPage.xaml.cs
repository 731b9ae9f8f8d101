/*
 * Builds the page from its XAML layout, then binds it to a new ExecContactViewModel.
 */
namespace LORRIFEN.Views;

public partial class ExecContactPage : ContentPage
{
	public ExecContactPage()
	{
		InitializeComponent();

        BindingContext = new ViewModels.ExecContactViewModel();
    }
}
