/*
 * Loads the XAML layout, then binds a new view model.
 */
namespace LORRIFEN.Views;

using LORRIFEN.ViewModels;

public partial class ToolboxMilesToDatePage : ContentPage
{
	public ToolboxMilesToDatePage()
	{
		InitializeComponent();

        // Each page instance gets its own view model.
        BindingContext = new ToolboxMilesToDateViewModel();
    }
}
