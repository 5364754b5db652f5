/*
 * Declares COM interop types for the Shockwave Flash ActiveX control and its events. The first
 * namespace holds delegates that take a sender and an event object. The second holds an
 * IUnknown-based IServiceProvider import, an event interface that ComEventInterface ties to the
 * _IShockwaveFlashEvents source interface and its event provider, and raw delegates whose
 * parameters are marshaled as BSTR strings or ints. Delegates with the same names exist in both
 * namespaces with different signatures, so the namespace a handler is written against decides
 * which shape it must have.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

#pragma warning disable 1591

namespace AxShockwaveFlashObjects {
    internal delegate void _IShockwaveFlashEvents_FSCommandEventHandler(object sender, _IShockwaveFlashEvents_FSCommandEvent e);

    internal delegate void _IShockwaveFlashEvents_FlashCallEventHandler(object sender, _IShockwaveFlashEvents_FlashCallEvent e);

    internal delegate void _IShockwaveFlashEvents_OnProgressEventHandler(object sender, _IShockwaveFlashEvents_OnProgressEvent e);

    internal delegate void _IShockwaveFlashEvents_OnReadyStateChangeEventHandler(object sender, _IShockwaveFlashEvents_OnReadyStateChangeEvent e);
}

namespace ShockwaveFlashObjects {
    
    
    /// <summary>
    /// Imported by GUID as an IUnknown-based COM interface. Member order defines the vtable layout,
    /// so RemoteQueryService must stay the first and only method.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((short)0)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.GuidAttribute("6D5140C1-7436-11CE-8034-00AA006009FA")]
    internal interface IServiceProvider {

        /// <summary>
        /// Asks for the service identified by guidService and returns the interface riid through
        /// ppvObject, marshaled as IUnknown.
        /// </summary>
        void RemoteQueryService(
                    [System.Runtime.InteropServices.InAttribute()] ref System.Guid guidService, 
                    [System.Runtime.InteropServices.InAttribute()] ref System.Guid riid, 
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown), 
                    System.Runtime.InteropServices.OutAttribute()] out object ppvObject);
    }

    /// <summary>
    /// Hidden from COM. The runtime routes subscriptions to these four events through the provider
    /// type named in ComEventInterface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IShockwaveFlashEvents), typeof(_IShockwaveFlashEvents_EventProvider))]
    internal interface _IShockwaveFlashEvents_Event {

        event _IShockwaveFlashEvents_OnReadyStateChangeEventHandler OnReadyStateChange;

        event _IShockwaveFlashEvents_OnProgressEventHandler OnProgress;

        event _IShockwaveFlashEvents_FSCommandEventHandler FSCommand;

        event _IShockwaveFlashEvents_FlashCallEventHandler FlashCall;
    }
    
    internal delegate void _IShockwaveFlashEvents_FSCommandEventHandler([System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] string command, [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] string args);
    
    internal delegate void _IShockwaveFlashEvents_FlashCallEventHandler([System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] string request);
    
    internal delegate void _IShockwaveFlashEvents_OnProgressEventHandler(int percentDone);
    
    internal delegate void _IShockwaveFlashEvents_OnReadyStateChangeEventHandler(int newState);
}
