namespace ScanLibCtl {
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    /// The coclass interface of the scan control: the dispatch interface and its events, created
    /// through ImgScanClass.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("84926CA1-2941-101C-816F-0E6013114B7F")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(ImgScanClass))]
    public interface ImgScan : _DImgScan, _DImgScanEvents_Event {
    }
    
    /// <summary>
    /// The events of _DImgScanEvents as .NET events.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface _DImgScanEvents_Event {
        
        event _DImgScanEvents_ScanStartedEventHandler ScanStarted;
        
        event _DImgScanEvents_ScanDoneEventHandler ScanDone;
        
        event _DImgScanEvents_PageDoneEventHandler PageDone;
        
        event _DImgScanEvents_ScanUIDoneEventHandler ScanUIDone;
    }
}
