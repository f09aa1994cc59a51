/*
 * Declares the Excel border object as a dispatch-only COM interface. Each property access goes
 * through IDispatch by its dispatch ID, and each value travels as a VARIANT boxed in an object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00020854-0000-0000-C000-000000000046")]
    public interface Border
    {
        /// <summary>
        /// Dispatch IDs must equal Excel's own, because changing 119 would invoke a different
        /// member.
        /// </summary>
        [DispId(119)]
        object LineStyle { [DispId(119)][return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] get; [DispId(119)][param: In][param: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] set; }
        [DispId(120)]
        object Weight { [DispId(120)][return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] get; [DispId(120)][param: In][param: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] set; }
    }
}
