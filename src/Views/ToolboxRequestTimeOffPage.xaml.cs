/*
 * Loads the time-off request page's XAML layout and binds it to a newly created view model.
 */
using Microsoft.Maui.Controls;
using LORRIFEN.Models;
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class ToolboxRequestTimeOffPage : ContentPage
{
	public ToolboxRequestTimeOffPage()
	{
		InitializeComponent();
		BindingContext = new ToolboxRequestTimeOffViewModel();
	}
}
