/*
 * Maps a JSON user profile onto properties through Newtonsoft.Json attributes, which bind
 * snake_case keys such as given_name or verified_email to PascalCase properties.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace LORRIFEN.AuthHelpers
{
    public class UserAccount
    {
        /// <summary>
        /// The attribute name, not the C# name, decides which JSON key fills each property, so
        /// renaming a property leaves its binding unchanged.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("verified_email")]
        public bool VerifiedEmail { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("given_name")]
        public string GivenName { get; set; }

        [JsonProperty("family_name")]
        public string FamilyName { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }

        [JsonProperty("picture")]
        public string Picture { get; set; }

        [JsonProperty("gender")]
        public string Gender { get; set; }
    }
}
