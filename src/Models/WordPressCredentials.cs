/*
 * Holds the WordPress server, client path, user and password strings.
 */
namespace LORRIFEN.Models
{
    class WordPressCredentials
    {
        public string server { get; set; }
        public string clientPath { get; set; }
        public string user { get; set; }
        public string password { get; set; }
    }
}
