/*
 * Holds a user id, old and new password strings and a token, with no logic.
 */
namespace LORRIFEN.AuthHelpers
{
    public class PasswordModel
    {
        public string UserID { get; set; }

        public string OldPassword { get; set; }

        public string NewPassword { get; set; }

        public string Token { get; set; }
    }
}
