/*
 * Page that owns its view model as binding context and asks it to load advances every time the
 * page appears.
 */
namespace LORRIFEN.Views
{
    public partial class ToolboxAdvancePage : ContentPage
	{
		private readonly LORRIFEN.ViewModels.ToolboxAdvanceViewModel _model;

		public ToolboxAdvancePage()
        {
            InitializeComponent();

            _model = new ViewModels.ToolboxAdvanceViewModel();
            BindingContext = _model;
        }

        protected override void OnAppearing()
        {
            _model.GetAdvances();
        }
        
    }
}
