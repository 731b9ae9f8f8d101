using LORRIFEN.ViewModels;
using Microsoft.Maui.Controls;

namespace LORRIFEN.Views;

public partial class LoginPage : ContentPage
{
	/// <summary>
	/// Each page instance creates its own view model, so entered values aren't shared.
	/// </summary>
	public LoginPage()
	{
		InitializeComponent();
		// Set after InitializeComponent so the XAML bindings resolve against this view model.
		BindingContext = new LoginViewModel();
	}

	/// <summary>
	/// IsLoggedIn is kept as a string; a stored "True" skips the sign-in.
	/// </summary>
	protected override async void OnAppearing()
	{
		base.OnAppearing();
		if (bool.TryParse(Preferences.Get("IsLoggedIn", false.ToString()), out var isLoggedIn) && isLoggedIn)
			await Shell.Current.GoToAsync("//main/news");
	}
}
