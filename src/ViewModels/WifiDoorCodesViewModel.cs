/*
 * Only sets the page title for the wifi and door codes screen.
 */
namespace LORRIFEN.ViewModels
{
    public class WifiDoorCodesViewModel : BaseViewModel
    {
        public WifiDoorCodesViewModel()
        {
            Title = "Wifi and Door Codes";
        }
    }
}
