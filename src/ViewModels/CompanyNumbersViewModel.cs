/*
 * Passes a bound string to the system launcher as a URI and swallows any error this raises.
 */
using System;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace LORRIFEN.ViewModels
{
    public class CompanyNumbersViewModel: BaseViewModel
    {
        public Command PlacePhoneCallCommand { get; set; }

        public CompanyNumbersViewModel()
        {
            Title = "Company Numbers";

            PlacePhoneCallCommand = new Command<string>(PlacePhoneCall);
        }

        public void PlacePhoneCall(string number)
        {
            try
            {
                // The returned task is not awaited. Only exceptions raised before OpenAsync hands
                // back its task, such as from the Uri constructor, reach these handlers, and each
                // one is ignored.
                Launcher.OpenAsync(new Uri(number));
            }
            catch (ArgumentNullException)
            {
                // Number was null
            }
            catch (FeatureNotSupportedException)
            {
                // Phone Dialer is not supported on this device.
            }
            catch (Exception)
            {
                // Other error has occurred.
            }
        }
    }
}
