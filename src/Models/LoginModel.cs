/*
 * Holds username, password and token strings with no logic of its own.
 */
namespace LORRIFEN.Models
{
    public class LoginModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Token { get; set; }
    }
}
