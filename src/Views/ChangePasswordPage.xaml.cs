using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class ChangePasswordPage : ContentPage
{
	public ChangePasswordPage()
	{
		InitializeComponent();
		// Set after InitializeComponent so the XAML bindings resolve against this view model.
		BindingContext = new ChangePasswordViewModel();
	}
}
