/*
 * Records miles and expected miles for a tractor in one month, the month as text and the year as a
 * number.
 */
namespace LORRIFEN.Models
{
    public class MilesMonth
    {
        public string month { get; set; }
        public int year { get; set; }
        public int miles { get; set; }
        public int expectedMiles { get; set; }
        public string tractor { get; set; }
    }
}
