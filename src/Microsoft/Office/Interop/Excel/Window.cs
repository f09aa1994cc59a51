/*
 * Declares the Excel window as a dispatch-only COM interface for freezing panes. SplitRow and
 * SplitColumn give the split position as plain ints, and FreezePanes toggles the freeze, all
 * without VARIANT boxing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, TypeIdentifier, Guid("00020893-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Window
    {
        /// <summary>
        /// FreezePanes is a bool, so it is set with true or false directly instead of a boxed
        /// object.
        /// </summary>
        [DispId(650)]
        bool FreezePanes { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(650)] get; [DispId(650), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] set; }
        [DispId(658)]
        int SplitColumn { [DispId(658), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [DispId(658), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] set; }
        [DispId(660)]
        int SplitRow { [DispId(660), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] get; [DispId(660), MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)] set; }
    }
}
