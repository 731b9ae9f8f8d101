/*
 * Wraps a list of Advance records in an internal class.
 */
using System.Collections.Generic;

namespace LORRIFEN.Models.Toolbox
{
    class AdvanceList
    {
        public List<Advance> advances { get; set; }
    }
}
