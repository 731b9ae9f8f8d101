namespace LORRIFEN.Views;

using Microsoft.Maui.Controls;
using LORRIFEN.Models;
using LORRIFEN.ViewModels;

public partial class ToolboxPage : ContentPage
{
    /// <summary>
    /// Stays null when InitializeComponent throws, since assignment follows it.
    /// </summary>
    private readonly ToolboxViewModel ViewModel;

    public ToolboxPage(ToolboxViewModel viewModel)
    {
        try
        {
            InitializeComponent();

            this.ViewModel = viewModel;
        }
        catch (Exception ex)
        {
            // Swallowed so construction still returns a page; the failure only reaches debug
            // output.
            LogError(ex);
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    private static void LogError(Exception ex)
    {
        var errorMessage = $"Error: {ex.Message}\nStackTrace: {ex.StackTrace}";
        System.Diagnostics.Debug.WriteLine(errorMessage);
    }
}
