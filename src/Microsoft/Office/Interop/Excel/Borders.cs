/*
 * Declares the Excel collection of a range's borders. Its default indexer picks one Border by an
 * XlBordersIndex value, and LineStyle is read or written on the collection as a whole.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, TypeIdentifier, Guid("00020855-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Borders
    {
        /// <summary>
        /// DispId 0 marks the default member, which is what maps this indexer to the collection's
        /// item lookup.
        /// </summary>
        [IndexerName("_Default"), DispId(0)]
        Border this[[In] XlBordersIndex Index] { [DispId(0), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(119)]
        object LineStyle { [DispId(119), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][return: MarshalAs(UnmanagedType.Struct)] get; [DispId(119), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }
}
