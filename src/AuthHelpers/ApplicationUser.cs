/*
 * Extends the ASP.NET Core Identity user with employee id, driver id and company strings.
 */
using Microsoft.AspNetCore.Identity;

namespace LORRIFEN.AuthHelpers
{
   
    public class ApplicationUser : IdentityUser
    {
        
        public string empID { get; set; }
        public string driverID { get; set; }

        public string company { get; set; }
    }
}
