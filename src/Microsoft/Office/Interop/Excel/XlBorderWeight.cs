/*
 * Border thicknesses for Excel; each value must equal Excel's own constant for that weight.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [TypeIdentifier("00020813-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Excel.XlBorderWeight")]
    public enum XlBorderWeight
    {
        xlThin = 2,
        xlMedium = -4138
    }
}
