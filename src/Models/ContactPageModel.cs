using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;



namespace LORRIFEN.Models
{
    /// <summary>
    /// Contact entry for binding, with commands that call or e-mail the contact.
    /// </summary>
    public class ContactPageModel
    {
        public ICommand PlacePhoneCallCommand { get; set; }
        public ICommand SendEmailCommand { get; set; }

        
        public ContactPageModel()
        {
            // Command<string> passes the bound CommandParameter string to each handler.
            PlacePhoneCallCommand = new Command<string>(PlacePhoneCall);
            SendEmailCommand = new Command<string>(SendEmail);
        }
        public string contactDepartment { get; set; }

        public string contactFirstName { get; set; }
        public string contactLastName { get; set; }
        public string contactFullName { get; set; }

        public string contactPosition { get; set; }

        public string contactPhone { get; set; }
        public string contactPhoneFormatted { get; set; }
        public string contactPhoneExt { get; set; }

        public string contactEmail { get; set; }

        public int contactListOrder { get; set; }

        

       

        ////Allow user to dial a number.
        /// <summary>
        /// Call a phone number through the phone
        /// </summary>
        /// <param name="number"></param>
        public  void PlacePhoneCall(string number) 
        {
            
            // The number must be a complete URI, such as one with a tel: scheme; plain digits make
            // new Uri throw, which the general handler catches.
            try
            {
                Launcher.OpenAsync(new Uri(number));
                
            }
            catch (ArgumentNullException anEx)
            {
                // Number was null or white space
            }
            catch (FeatureNotSupportedException ex)
            {
                // Phone Dialer is not supported on this device.
            }
            catch (Exception ex)
            {
                // Other error has occurred.
            }
           
        }


        /// <summary>
        /// Sets up simple emails to allow for user to swtich to [default] mail app and sends a plain text email to the appropriate department.
        /// </summary>
        public async void SendEmail(string email)
        {
            // Exceptions are caught here because an async void handler would otherwise let them
            // escape to the caller's context.
            try
            {
               

               
                // One recipient only: the address passed in by the command.
                var recipient = new List<string>() { email };

                // Subject and body start empty so the user writes the message in the mail app.
                var message = new Microsoft.Maui.ApplicationModel.Communication.EmailMessage
                {
                    Subject = "",
                    Body = "",
                    BodyFormat = Microsoft.Maui.ApplicationModel.Communication.EmailBodyFormat.PlainText,
                    To = new List<string>(recipient)

                };

                await Microsoft.Maui.ApplicationModel.Communication.Email.Default.ComposeAsync(message);
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }
    }
}
