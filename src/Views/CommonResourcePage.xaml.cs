/*
 * Content page whose markup binds to a CommonResourceViewModel.
 */
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class CommonResourcePage : ContentPage
{
	public CommonResourcePage()
	{
		InitializeComponent();
		// Each page instance gets its own view model, not a shared one.
		BindingContext = new CommonResourceViewModel();
	}
}
