/*
 * Creates the safety page and binds it to a new SafetyViewModel.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class SafetyPage : ContentPage
{
	public SafetyPage()
	{
			InitializeComponent();
            // Each page instance gets its own view model.
            BindingContext = new SafetyViewModel();
		
	}

}
