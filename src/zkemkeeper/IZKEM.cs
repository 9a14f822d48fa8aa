/*
 * Declares the part of the zkemkeeper COM device interface that the program calls: connect to a
 * device by IP and port, load its attendance log, fetch log records through output parameters, and
 * disconnect. The runtime forwards each call to the COM object, and the methods return success as
 * a bool.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace zkemkeeper
{
    /// <summary>
    /// TypeIdentifier with ComImport and this Guid lets the runtime treat this declaration as
    /// equivalent to the library's own interface type.
    /// </summary>
    [TypeIdentifier]
    [Guid("102F4206-E43D-4FC9-BAB0-331CFFE4D25B")]
    [ComImport]
    public interface IZKEM
    {
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool ReadGeneralLogData([In] int dwMachineNumber);
        [DispId(39)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool Connect_Net([In, MarshalAs(UnmanagedType.BStr)] string IPAdd, [In] int Port);
        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Disconnect();
        [DispId(65)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool GetGeneralLogDataStr([In] int dwMachineNumber, [In, Out] ref int dwEnrollNumber, [In, Out] ref int dwVerifyMode, [In, Out] ref int dwInOutMode, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string TimeStr);
        /// <summary>
        /// Each call fills its output parameters with one record's fields: the enroll number as a
        /// string, and the date and time as six separate integers.
        /// </summary>
        [DispId(145)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool SSR_GetGeneralLogData([In] int dwMachineNumber, [MarshalAs(UnmanagedType.BStr)] out string dwEnrollNumber, out int dwVerifyMode, out int dwInOutMode, out int dwYear, out int dwMonth, out int dwDay, out int dwHour, out int dwMinute, out int dwSecond, [In, Out] ref int dwWorkCode);
    }
}
