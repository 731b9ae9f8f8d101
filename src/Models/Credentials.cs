/*
 * Holds a signed-in user's ids, username, authentication header, employee, driver and company
 * values, and a list of role names; roles stays null until assigned.
 */
using System.Collections.Generic;

namespace LORRIFEN.Models
{
    public class Credentials
    {
        public string userID { get; set; }
        public string username { get; set; }
        public string authenticationHeader { get; set; }

        public string googleID { get; set; }
        public string empID { get; set; }
        public string driverID { get; set; }

        public string company { get; set; }

        public string googleAuthID { get; set; }

        public List<string> roles { get; set; }
    }
}
