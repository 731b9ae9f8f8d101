/*
 * Holds one contact's department, names, position, phone in raw and formatted form with extension,
 * email and an integer list order. The full name is stored as given, not built from the first and
 * last names.
 */
namespace LORRIFEN.Models
{
    public class EmployeeContact
    {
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
    }
}
