/*
 * Holds a visibility flag, decimal available, total and requested vacation pay, and an integer
 * per-check figure.
 */
namespace LORRIFEN.Models
{
    public class VacationPay
    {
        public bool visible { get; set; }
        public decimal vacationPayAvailable { get; set; }
        public decimal vacationPayTotal { get; set; }
        public int vacationEveryCheck { get; set; }
        public decimal vacationPayRequest { get; set; }
    }
}
