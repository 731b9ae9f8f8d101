/*
 * MAUI page code-behind that loads its XAML layout, then binds it to a newly created
 * SafetyNewsViewModel.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using LORRIFEN.ViewModels;
using LORRIFEN.Models;

namespace LORRIFEN.Views
{
    public partial class SafetyNewsPage : ContentPage
    {
        public SafetyNewsPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model instance.
            BindingContext = new SafetyNewsViewModel();
        }
    }
}
