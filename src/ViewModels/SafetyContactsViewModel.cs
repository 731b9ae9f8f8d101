/*
 * Fetches the Safety department's contacts from the portal API and exposes them as
 * ContactPageModel items in ContactModels. Construction starts a load without awaiting it, and
 * LoadContacts repeats it. LoadSafetyContactPage sets IsFilling and IsBusy around
 * GetSafetyContacts. GetSafetyContacts sends the stored token as a bearer header, deserializes an
 * EmployeeContactList and copies each contact across.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http.Headers;
using System.Reflection.Metadata.Ecma335;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using LORRIFEN.Models;
using LORRIFEN.Services;
using System.Net.Http;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace LORRIFEN.ViewModels
{
    public class SafetyContactsViewModel : BaseViewModel
    {
        HttpClient client;
        /// <summary>
        /// Guards against a second fetch starting while one is still running.
        /// </summary>
        bool IsFilling = false;

        public SafetyContactsViewModel()
        {
            Title = "Safety Contacts";
            ContactModels = new ObservableCollection<ContactPageModel>();
            LoadContacts = new Command(async () => await LoadSafetyContactPage());
            LoadSafetyContactPage();
        }

        public Command LoadContacts { get; }
        public ObservableCollection<ContactPageModel> ContactModels { get; }

        async Task LoadSafetyContactPage()
        {
            try
            {
                // Skips the call when a load is already running, so repeated pulls produce only
                // one request.
                if (!IsFilling)
                {
                    IsFilling = true;
                    IsBusy = true;

                    await GetSafetyContacts();

                    IsBusy = false;
                    IsFilling = false;
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
        }

        async Task GetSafetyContacts()
        {
            // Read once per fetch, so a token stored after an earlier failure is used on the next
            // refresh.
            string jwt = Preferences.Get("Token", string.Empty);
            try
            {            
                    // Emptied up front, so a failed request leaves no contacts rather than the
                    // previous ones.
                    ContactModels.Clear();
                client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", jwt);
                // Uses the same endpoint as the logistics contacts, differing only in the
                // department query value.
                var apiUri = new Uri(ApiAddress.Resolve("https://portal-api.example/api/DashUp/getemployeecontacts?department=Safety"));
                HttpResponseMessage responseMessage = await client.GetAsync(apiUri);
                string responseBody = responseMessage.Content.ReadAsStringAsync().Result;
                EmployeeContactList resultContacts = JsonConvert.DeserializeObject<EmployeeContactList>(responseBody);
                // Copies ten fields for each contact and keeps the response order. A response
                // whose Contacts is null throws here, and the catch leaves the list empty.
                foreach (EmployeeContact contact in resultContacts.Contacts)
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
            catch (Exception ex)
            {
                // The exception text is read into a local and then dropped, so the list shows
                // whatever was added before the failure.
                string message = ex.Message;
            }

        }
    }
}
