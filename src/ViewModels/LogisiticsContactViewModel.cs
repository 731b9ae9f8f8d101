/*
 * Loads the Logistics department's employee contacts from the portal API into ContactModels for
 * display. The constructor starts a load at once without waiting for it, and LoadContacts runs the
 * same path again on demand. LoadLogisticsContactPage guards the fetch with IsFilling so only one
 * runs at a time, and GetLogisticsContacts does the request, parsing and copying. The bearer token
 * comes from the "Token" preference, which the logout in SettingsViewModel clears.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using LORRIFEN.Models;
using LORRIFEN.Services;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System.Net.Http;

namespace LORRIFEN.ViewModels
{
    public class LogisiticsContactViewModel : BaseViewModel
    {
        /// <summary>
        /// A new instance replaces this on every fetch, and the bearer header is set on that
        /// instance.
        /// </summary>
        HttpClient client;
        /// <summary>
        /// Set while a fetch is in flight, so a refresh that arrives mid-load is ignored rather
        /// than started a second time.
        /// </summary>
        bool IsFilling = false;

        public LogisiticsContactViewModel()
        {
            Title = "Logistics Contacts";
            ContactModels = new ObservableCollection<ContactPageModel>();
            // Runs the same guarded load that the constructor starts, but awaited.
            LoadContacts = new Command(async () => await LoadLogisticsContactPage());
            LoadLogisticsContactPage();
        }

        public Command LoadContacts { get; }
        public Command PlacePhoneCallCommand { get; set; }
        public Command SendEmailCommand { get; set; }
        public ObservableCollection<ContactPageModel> ContactModels { get; }


        async Task LoadLogisticsContactPage()
        {
            try
            {
                // A call made while IsFilling is set returns at once without touching the list.
                if (!IsFilling)
                {
                    IsFilling = true;
                    IsBusy = true;

                    await GetLogisticsContacts();

                    IsBusy = false;
                    IsFilling = false;
                }
            }
            catch(Exception ex)
            {
                string message = ex.Message;
            }
        }

        async Task GetLogisticsContacts()
        {
            string jwt = Preferences.Get("Token", string.Empty);
            try
            {
                
                // Cleared before the request, so if the call or the parsing throws, the list stays
                // empty instead of showing the previous contacts.
                ContactModels.Clear();
                client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", jwt);
                var apiUri = new Uri(ApiAddress.Resolve("https://portal-api.example/api/DashUp/getemployeecontacts?department=Logistics"));
                HttpResponseMessage responseMessage = await client.GetAsync(apiUri);
                string responseBody = responseMessage.Content.ReadAsStringAsync().Result;
                EmployeeContactList resultContacts = JsonConvert.DeserializeObject<EmployeeContactList>(responseBody);
                // Each contact is copied field by field into a ContactPageModel and appended in
                // the order the response lists them. contactListOrder is copied across but is not
                // used to sort.
                foreach(EmployeeContact contact in resultContacts.Contacts)
                {
                    ContactPageModel model = new ContactPageModel();
                    model.contactDepartment = contact.contactDepartment;
                    model.contactFirstName = contact.contactFirstName;
                    model.contactLastName = contact.contactLastName;
                    model.contactFullName = contact.contactFullName;
                    model.contactPosition = contact.contactPosition;
                    model.contactPhone = contact.contactPhone;
                    model.contactPhoneFormatted = contact.contactPhoneFormatted;
                    model.contactPhoneExt = contact.contactPhoneExt;
                    model.contactEmail = contact.contactEmail;
                    model.contactListOrder = contact.contactListOrder;
                    ContactModels.Add(model);
                }
                
            }
            catch(Exception ex)
            {
                // Any failure ends the fill quietly, and contacts added before the exception stay
                // in the list.
                string message = ex.Message;
            }

        }

    }
}
