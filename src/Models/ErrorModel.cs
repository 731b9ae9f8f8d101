/*
 * Holds a user id, message and stack trace as plain strings.
 */
namespace LORRIFEN.Models
{
    public class ErrorModel
    {
        public string userid { get; set; }
        public string message { get; set; }
        public string stacktrace { get; set; }
    }
}
