/*
 * Declares the event interface the control calls back through IDispatch; its single member reports
 * each change of the control's ready state as an integer.
 */
namespace AWSWAXLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("4CBBC677-507F-11D0-B98B-000000000000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _AuthorwareShockwaveControlEvents
    {
        /// <summary>
        /// DispId -609 is the standard OLE ready-state-change event ID, so calls are matched by
        /// that number.
        /// </summary>
        [DispId(-609), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnReadyStateChange(int lReadyState);
    }
}
