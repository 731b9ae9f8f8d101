/*
 * Builds the page's XAML interface, then binds it to a new ToolboxToolsViewModel.
 */
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class ToolboxToolsPage : ContentPage
{
	public ToolboxToolsPage()
	{
		InitializeComponent();

        BindingContext = new ToolboxToolsViewModel();
	}
}
