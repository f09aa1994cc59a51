/*
 * Declares the font of an Excel range as a dispatch-only COM interface with three properties:
 * bold, color index and size. Each is passed as a VARIANT, so callers assign boxed values such as
 * a bool or a number.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, Guid("0002084D-0000-0000-C000-000000000046"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Font
    {
        /// <summary>
        /// The getter returns whatever VARIANT the server supplies, so callers must cast or convert
        /// it rather than assume it is a bool.
        /// </summary>
        [DispId(96)]
        object Bold { [DispId(96)][return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] get; [DispId(96)][param: In][param: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] set; }
        [DispId(97)]
        object ColorIndex { [DispId(97)][return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] get; [DispId(97)][param: In][param: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] set; }
        /// <summary>
        /// Size is typed object as well, so a point size is boxed on assignment.
        /// </summary>
        [DispId(104)]
        object Size { [DispId(104)][return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] get; [DispId(104)][param: In][param: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
    }
}
