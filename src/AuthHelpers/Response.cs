/*
 * Pairs a status string with a message string and holds no logic.
 */
namespace LORRIFEN.AuthHelpers
{
    public class Response
    {
        public string Status { get; set; }
        public string Message { get; set; }
    }
}
