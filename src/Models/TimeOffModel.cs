/*
 * Holds one time-off request: its dates both as text and as DateTime values, comment, status,
 * description, driver id, request code and type, and VacationPay details. Nothing here keeps the
 * text and DateTime forms in step.
 */
using System;

namespace LORRIFEN.Models
{
    public class TimeOffModel
    {
        public string dateRange { get; set; }
        public string startDateText { get; set; }
        public string endDateText { get; set; }
        public string comment { get; set; }
        public string status { get; set; }
        public string description { get; set; }
        public string driverID { get; set; }
        public string requestCode { get; set; }
        public string requestType { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public VacationPay vacationPay { get; set; }
    }
}
