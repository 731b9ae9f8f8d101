/*
 * Wraps a list of TrackdownModel entries under the trailerList property.
 */
using System.Collections.Generic;

namespace LORRIFEN.Models
{
    public class TrackdownList
    {
        public List<TrackdownModel> trailerList { get; set; }
    }
}
