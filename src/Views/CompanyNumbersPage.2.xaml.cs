using System.Diagnostics;
using Microsoft.Maui.Controls;
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class CompanyNumbersPage
{
    /// <summary>
    /// Loads the XAML page listing the office phone-call buttons.
    /// </summary>
    public CompanyNumbersPage()
    {
        InitializeComponent();
        
        // Every button in the XAML binds PlacePhoneCallCommand and a Title label, so the page
        // needs this view model as its binding context to work.
        BindingContext = new CompanyNumbersViewModel();
    }

    protected override bool OnBackButtonPressed()
    {
        Debug.WriteLine("Page BackButtonPressed");
        
        return base.OnBackButtonPressed();
    }

    protected override void OnAppearing()
    {
        Debug.WriteLine("Page OnAppearing");
        
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        Debug.WriteLine("Page OnDisappearing");
        
        base.OnDisappearing();
    }
}
