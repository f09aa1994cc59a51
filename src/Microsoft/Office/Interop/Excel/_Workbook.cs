using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, TypeIdentifier, Guid("000208DA-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _Workbook
    {
        /// <summary>
        /// True makes Excel treat the workbook as unchanged, so closing it asks nothing.
        /// </summary>
        [DispId(298)]
        bool Saved { [DispId(298), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] get; [DispId(298), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][param: In] set; }
        /// <summary>
        /// Writes a copy to the file name given and leaves the open workbook as it is.
        /// </summary>
        [DispId(175), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void SaveCopyAs([In, Optional, MarshalAs(UnmanagedType.Struct)] object Filename);
    }
}
