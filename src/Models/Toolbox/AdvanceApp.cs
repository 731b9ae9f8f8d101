/*
 * Pairs an Advance with display text and MAUI Commands to modify and clear it; the commands are
 * null until assigned.
 */
using Microsoft.Maui.Controls;

namespace LORRIFEN.Models.Toolbox
{
    public class AdvanceApp
    {
        public Advance Advance { get; set; }

        public string modifyAdvanceText { get; set; }

        public string clearAdvanceText { get; set; }

        public Command ModifyAdvance { get; set; }

        public Command ClearAdvance { get; set; }
    }
}
