/*
 * Gives each new page its own view model and writes a debug trace line on back press, appearing
 * and disappearing, otherwise keeping the base page behavior.
 */
using System.Diagnostics;
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class CompanyNumbersPage : ContentPage
{
    public CompanyNumbersPage()
    {
        // Runs first so the XAML-built elements exist and inherit the binding context set next.
        InitializeComponent();

        // set a NEW instance so it always starts fresh
        BindingContext = new CompanyNumbersViewModel();
    }

    protected override bool OnBackButtonPressed()
    {
        Debug.WriteLine("Page BackButtonPressed");
        
        // Returning the base result keeps the default back handling, so logging never changes
        // navigation.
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
