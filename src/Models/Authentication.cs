/*
 * Wraps a single token string and has no behaviour of its own.
 */
namespace LORRIFEN.Models
{
    public class Authentication
    {
        public string token { get; set; }
    }
}
