/*
 * Declares Excel's sheet collection. Unlike the other interfaces it has no InterfaceType
 * attribute, so it defaults to a dual interface, and it can be enumerated.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, TypeIdentifier, Guid("000208D7-0000-0000-C000-000000000046")]
    public interface Sheets : IEnumerable
    {
        [IndexerName("_Default"), DispId(0)]
        object this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }
}
