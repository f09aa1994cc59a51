/*
 * Declares the Excel cell range as a dispatch-only COM interface, the hub through which the other
 * declared types are reached. Font, Interior and Borders are read from a range, and EntireColumn
 * returns another Range. Cell values and formatting travel as VARIANTs, so callers box what they
 * write and cast what they read.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, TypeIdentifier, Guid("00020846-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Range
    {
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(237), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        object AutoFit();
        /// <summary>
        /// Both indices are optional VARIANTs, so row 2, column 3 is passed as [2, 3]. The getter
        /// returns a VARIANT, so a cell reached this way must be cast before its members are used.
        /// </summary>
        [IndexerName("_Default"), DispId(0)]
        object this[[In, Optional, MarshalAs(UnmanagedType.Struct)] object RowIndex, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ColumnIndex] { [DispId(0), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][param: In, Optional, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(272)]
        object RowHeight { [DispId(272), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)] get; [DispId(272), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(136)]
        object HorizontalAlignment { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(136)][return: MarshalAs(UnmanagedType.Struct)] get; [DispId(136), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(435)]
        Borders Borders { [DispId(435), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Value2 carries the cell content as a raw VARIANT, so a string, a number or an empty cell
        /// all arrive as object.
        /// </summary>
        [DispId(1388)]
        object Value2 { [DispId(1388), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)] get; [DispId(1388), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][param: In, MarshalAs(UnmanagedType.Struct)] set; }
        /// <summary>
        /// Returns a Range covering the whole columns of this range, on which AutoFit can then be
        /// called.
        /// </summary>
        [DispId(246)]
        Range EntireColumn { [DispId(246), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(146)]
        Font Font { [DispId(146), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(129)]
        Interior Interior { [DispId(129), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
