/*
 * Loads the executive department's contacts from the contacts API into a bindable list. The
 * constructor starts the load without awaiting it, and the refresh command reruns it. A request
 * made while a load is running does nothing. The reply is parsed as an EmployeeContactList, and
 * each contact is copied field by field into a ContactPageModel. Errors are caught and discarded.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json;
using Microsoft.Maui.ApplicationModel;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using LORRIFEN.Models;

namespace LORRIFEN.ViewModels
{
    public class ExecContactViewModel: BaseViewModel
    {
        /// <summary>
        /// A new client replaces this one on each load.
        /// </summary>
        HttpClient client;
        bool IsFilling;

        public ExecContactViewModel()
        {
            Title = "Executive Team Contacts";
            ContactModels = new ObservableCollection<ContactPageModel>();
            LoadContacts = new Command(async () => await LoadExecContactPage());

            LoadExecContactPage();            
        }

        public Command LoadContacts { get; }

        public ObservableCollection<ContactPageModel> ContactModels { get; }

        async Task LoadExecContactPage()
        {
            try
            {
                if (!IsFilling)
                {
                    IsFilling = true;
                    IsBusy = true;

                    // Exceptions inside GetExecContacts' try block are caught there, so they do
                    // not skip the flag reset below.
                    await GetExecContacts();

                    IsBusy = false;
                    IsFilling = false;
                }
                
            }
            catch (Exception ex)
            {
                var test = ex.Message;
            }
        }

        async Task GetExecContacts()
        {
            var tempToken = Preferences.Get("Token", string.Empty);
            try
            {
                // Cleared before the request, so after a failure the list is empty or holds only
                // the contacts copied before the error.
                ContactModels.Clear();

                client = new HttpClient();

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tempToken);

                // department=Exec selects which contacts come back, and the address passes through
                // ApiAddress.Resolve before use.
                Uri url = new Uri(LORRIFEN.Services.ApiAddress.Resolve($"https://intranet-api.example/api/DashUp/getemployeecontacts?department=Exec"));
                var response = await client.GetAsync(url);
                var responseString = response.Content.ReadAsStringAsync().Result;
                // The whole body is parsed with Newtonsoft, whatever the status code, and its
                // Contacts list drives the copy below.
                var responseModel = JsonConvert.DeserializeObject<EmployeeContactList>(responseString);

                // Contacts are added in the order the API returns them. contactListOrder is copied
                // across but not used for sorting here.
                foreach (EmployeeContact employeeContact in responseModel.Contacts)
                {
                    ContactPageModel newModel = new ContactPageModel();
                    newModel.contactDepartment = employeeContact.contactDepartment;
                    newModel.contactFirstName = employeeContact.contactFirstName;
                    newModel.contactLastName = employeeContact.contactLastName;
                    newModel.contactFullName = employeeContact.contactFullName;
                    newModel.contactPosition = employeeContact.contactPosition;
                    newModel.contactPhone = employeeContact.contactPhone;
                    newModel.contactPhoneFormatted = employeeContact.contactPhoneFormatted;
                    newModel.contactPhoneExt = employeeContact.contactPhoneExt;
                    newModel.contactEmail = employeeContact.contactEmail;
                    newModel.contactListOrder = employeeContact.contactListOrder;

                    ContactModels.Add(newModel);
                }

               
            }
            catch (Exception ex)
            {
                var test = ex.Message;
            }                   
        }
    }
}
