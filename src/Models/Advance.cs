/*
 * Defines the JSON shapes for advances. AdvanceRequest wraps an optional utilities string and an
 * Advance, and AdvanceResult carries the advance, status and message strings.
 */
using Newtonsoft.Json;

namespace LORRIFEN.Models
{
    public class Advance
    {
        public string name { get; set; }
        public string tractor { get; set; }
        public decimal amount { get; set; }
        public string recurring { get; set; }
    }

    public class AdvanceRequest
    {
        
        /// <summary>
        /// A null value is left out of the JSON rather than written as null.
        /// </summary>
        [JsonProperty("utilities", NullValueHandling = NullValueHandling.Ignore)]
        public string Utilities { get; set; }

        [JsonProperty("advance", NullValueHandling = NullValueHandling.Ignore)]
        public Advance Advance { get; set; }
    }

    public class AdvanceResult
    {
        [JsonProperty("advance")]
        public string Advance { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
