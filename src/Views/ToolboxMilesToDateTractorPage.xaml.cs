/*
 * Loads the page's XAML layout, then binds it to a new view model per page instance.
 */
using LORRIFEN.ViewModels;
using Microsoft.Maui.Storage;

namespace LORRIFEN.Views;

public partial class ToolboxMilesToDateTractorPage : ContentPage
{
    public ToolboxMilesToDateTractorPage()
	{
		InitializeComponent();
        BindingContext = new ToolboxMilesToDateTractorViewModel();
    }
}
