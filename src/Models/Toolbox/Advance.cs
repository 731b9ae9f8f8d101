/*
 * Holds one advance record: a Guid key, two tractor fields, a decimal amount, update and
 * deactivation dates, a status, and a recurring text value with its own Guid key.
 */
using System;

namespace LORRIFEN.Models.Toolbox
{
    public class Advance
    {
        public Guid primaryKey { get; set; }
        public string tractor { get; set; }
        public string tractorNumb { get; set; }
        public decimal amount { get; set; }
        public DateTime latestUpdate { get; set; }
        public DateTime deactivationDate { get; set; }
        public string status { get; set; }
        public string recurring { get; set; }
        public Guid recurringPrimaryKey { get; set; }
    }
}
