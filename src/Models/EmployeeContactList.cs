/*
 * Wraps a list of EmployeeContact entries; the list is null until assigned.
 */
using System.Collections.Generic;

namespace LORRIFEN.Models
{
    public class EmployeeContactList
    {
        public List<EmployeeContact> Contacts { get; set; }
    }
}
