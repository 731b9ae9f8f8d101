/*
 * Holds a tag's id, description and name, and uses the name as its string form.
 */
namespace LORRIFEN.Models
{
    public class NewsTag
    {
        public int id { get; set; }
        public string description { get; set; }
        public string name { get; set; }
        public override string ToString()
        {
            return name;
        }
    }
}
