using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class SettingsPage : ContentPage
{
	public SettingsPage()
	{
		InitializeComponent();
		// Set after InitializeComponent; the Title and command bindings resolve against this view
		// model.
		BindingContext = new SettingsViewModel();
	}
}
