/*
 * Describes a resource by Guid id, path, type and title, plus the page it shows on and an integer
 * display order.
 */
using System;

namespace LORRIFEN.Models
{
    public class CommonResourceInfo
    {
        public Guid resourceId { get; set; }
        public string resourcePath { get; set; }
        public string resourceType { get; set; }
        public string resourceTitle { get; set; }
        public string displayPage { get; set; }
        public int displayOrder { get; set; }
    }
}
