/*
 * Describes a stored file and derives a file name from its description.
 */
using System;

namespace LORRIFEN.Models
{
    public class Document
    {
        public Guid fileId { get; set; }
        public string description { get; set; }
        public string fileType { get; set; }
        public string filePath { get; set; }
        public DateTime dateLoaded { get; set; }
        public DateTime documentDate { get; set; }

        public string fileName
        {
            get
            {
                // "Trip Log" becomes "Trip_Log.pdf": only spaces are replaced, .pdf is added
                // whatever fileType holds, and a null description throws.
                return description.Replace(" ", "_") + ".pdf";
            }
        }
    }
}
