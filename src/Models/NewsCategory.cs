/*
 * Holds a category's integer id, description and name, with no behaviour.
 */
namespace LORRIFEN.Models
{
    public class NewsCategory
    {
        public int id { get; set; }
        public string description { get; set; }
        public string name { get; set; }
    }
}
