using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class PasswordResetPage : ContentPage
{
	public PasswordResetPage()
	{
		// Must run before BindingContext so XAML bindings resolve against the new view model.
		InitializeComponent();

        // Set the ViewModel as the BindingContext
        BindingContext = new PasswordResetViewModel();
    }
}
