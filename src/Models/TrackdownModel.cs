/*
 * Holds integer primaryKey and ord_hdrnumber, lgh_primary_trailer, arrival estimate and location
 * as text, wash and bake start and end times, and a status. The times are non-nullable, so an
 * unset one reads as DateTime.MinValue.
 */
using System;

namespace LORRIFEN.Models
{
    public class TrackdownModel
    {
        public int primaryKey { get; set; }
        public int ord_hdrnumber { get; set; }
        public string lgh_primary_trailer { get; set; }
        public string estimatedTimeOfArrival { get; set; }
        public string currentLocation { get; set; }
        public DateTime actualWashStartTime { get; set; }
        public DateTime actualWashEndTime { get; set; }
        public DateTime actualBakeStartTime { get; set; }
        public DateTime actualBakeEndTime { get; set; }
        public string status { get; set; }
    }
}
