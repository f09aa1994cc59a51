using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Excel's application object; the export starts Excel through its coclass CLSID and reaches
    /// the sheet cells of the active workbook through it.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000208D5-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _Application
    {
        /// <summary>
        /// False lets Quit close Excel even though it was started from code.
        /// </summary>
        [DispId(1210)]
        bool UserControl { [DispId(1210), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] get; [DispId(1210), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][param: In] set; }
        [DispId(572)]
        Workbooks Workbooks { [DispId(572), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// The cells of the active sheet; [row, column] are 1-based.
        /// </summary>
        [DispId(238)]
        Range Cells { [DispId(238), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// The block of the active sheet from Cell1 to Cell2.
        /// </summary>
        [DispId(197), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Range get_Range([In, MarshalAs(UnmanagedType.Struct)] object Cell1, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Cell2);
        [DispId(308)]
        Workbook ActiveWorkbook { [DispId(308), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(302), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void Quit();
    }
}
