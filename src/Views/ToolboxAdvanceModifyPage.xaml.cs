using Microsoft.Maui.Controls;
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class ToolboxAdvanceModifyPage : ContentPage
{
	public ToolboxAdvanceModifyPage()
	{
		InitializeComponent();
		// Shell hands the route's PrimaryKey and TractorNumb to this view model's query properties.
		BindingContext = new ToolboxAdvanceModifyViewModel();
	}
}
