/*
 * Declares the fill of an Excel range as a dispatch-only COM interface that exposes only its color
 * index, read and written as a VARIANT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, Guid("00020870-0000-0000-C000-000000000046"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Interior
    {
        /// <summary>
        /// Shares dispatch ID 97 with Font.ColorIndex.
        /// </summary>
        [DispId(97)]
        object ColorIndex { [DispId(97)][return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] get; [DispId(97)][param: In][param: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
    }
}
