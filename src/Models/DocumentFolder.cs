/*
 * Holds a single displayName string, with no other data or logic.
 */
namespace LORRIFEN.Models
{
    public class DocumentFolder
    {
        public string displayName { get; set; }
    }
}
