/*
 * Exposes a COM scanning control to .NET. ImgScanClass is a COM-imported class whose extern
 * properties and methods the runtime forwards to the native object. _DImgScan declares the same
 * members as a dispatch interface keyed by the same dispatch IDs. Progress flows back through the
 * _DImgScanEvents source interface: the native object calls ScanStarted, PageDone, ScanDone and
 * ScanUIDone on a sink, and _DImgScanEvents_SinkHelper turns each call into a call of the delegate
 * in its matching field. The enums name the integer codes the members take and return; several
 * give two names per value, and the compression codes use two separate numberings.
 */
namespace ScanLibCtl {
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    ///Wrapper class for _DImgScanEvents source interface sink
    ///</summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
    public sealed class _DImgScanEvents_SinkHelper : _DImgScanEvents {
        
        /// <summary>
        /// Invoked by ScanUIDone. It stays null until a handler is assigned, and while it is null
        /// the matching callback does nothing. Like the other three delegate fields it is public,
        /// so any code holding the helper can replace the handler outright rather than add to it.
        /// </summary>
        public _DImgScanEvents_ScanUIDoneEventHandler m_ScanUIDoneDelegate;
        
        /// <summary>
        /// Receives the page number passed to PageDone. If several handlers are combined into this
        /// delegate, they run in order, and an exception from one stops the later ones.
        /// </summary>
        public _DImgScanEvents_PageDoneEventHandler m_PageDoneDelegate;
        
        /// <summary>
        /// Target of ScanDone. The class never assigns it after construction, so the owner of the
        /// helper must set it before the completion callback can reach managed code.
        /// </summary>
        public _DImgScanEvents_ScanDoneEventHandler m_ScanDoneDelegate;
        
        /// <summary>
        /// Target of ScanStarted, the callback with dispatch ID 1 on _DImgScanEvents.
        /// </summary>
        public _DImgScanEvents_ScanStartedEventHandler m_ScanStartedDelegate;
        
        /// <summary>
        /// Holds an integer cookie. The constructor sets it to 0, and no member of this class reads
        /// or writes it after that, so its value is whatever the code owning the helper stores
        /// there.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        ///Wrapper function for raising the ScanUIDone event
        ///</summary>
        public void ScanUIDone() {
            // The null test lets the COM object raise ScanUIDone when no handler is attached.
            // Invoking a null delegate would throw NullReferenceException inside a callback coming
            // from native code.
            if ((this.m_ScanUIDoneDelegate != null)) {
                // Runs the handler synchronously on the thread that delivered the COM callback, so
                // the handler finishes before ScanUIDone returns to the native object.
                this.m_ScanUIDoneDelegate();
            }
        }
        
        /// <summary>
        ///Wrapper function for raising the PageDone event
        ///</summary>
        public void PageDone(int a) {
            // Same guard as the other callbacks. The page number arrives as the parameter a
            // (declared PageNumber on _DImgScanEvents) and is passed on unchanged; for example,
            // PageDone(3) reaches the handler as 3.
            if ((this.m_PageDoneDelegate != null)) {
                this.m_PageDoneDelegate(a);
            }
        }
        
        /// <summary>
        ///Wrapper function for raising the ScanDone event
        ///</summary>
        public void ScanDone() {
            // Returns without doing anything when no completion handler is set, so a scan can
            // finish without any managed listener.
            if ((this.m_ScanDoneDelegate != null)) {
                this.m_ScanDoneDelegate();
            }
        }
        
        /// <summary>
        ///Wrapper function for raising the ScanStarted event
        ///</summary>
        public void ScanStarted() {
            // Only callbacks that have a handler do any work; with all four fields null, the
            // helper accepts every event and ignores it.
            if ((this.m_ScanStartedDelegate != null)) {
                this.m_ScanStartedDelegate();
            }
        }
        
        /// <summary>
        ///C'Tor
        ///</summary>
        internal _DImgScanEvents_SinkHelper() {
            // Resets the cookie and all four delegates explicitly, although the runtime would
            // already have zeroed them. The constructor is internal, so only code in this assembly
            // can create a sink.
            this.m_dwCookie = 0;
            this.m_ScanUIDoneDelegate = null;
            this.m_PageDoneDelegate = null;
            this.m_ScanDoneDelegate = null;
            this.m_ScanStartedDelegate = null;
        }
    }
    
    /// <summary>
    /// Values returned by GetPageTypeCompressionInfo and passed to SetPageTypeCompressionOpts. The
    /// CompressionInfo property holds the same kind of code as a raw int. Several names share a
    /// value, so converting a number back to a name cannot tell them apart.
    /// </summary>
    public enum CompInfoConstants {
        
        NoCompInfo = 0,
        
        G31DModifiedHuffman = 4096,
        
        /// <summary>
        /// Equal to NoCompInfo, as are TIFFPackbitsInfo and LZWInfo. A 0 read back from the control
        /// therefore maps to any of these four names, and Enum.ToString may print any one of them.
        /// </summary>
        G31DModifiedHuffmanRBO = 0,
        
        G31DFax = 6400,
        
        G31DFaxRBO = 2304,
        
        G42DFax = 4608,
        
        G42DFaxRBO = 512,
        
        TIFFPackbitsInfo = 0,
        
        LZWInfo = 0,
        
        JPEGLowLow = 11610,
        
        JPEGLowMed = 7740,
        
        JPEGLowHigh = 3870,
        
        JPEGMedLow = 27994,
        
        JPEGMedMed = 24124,
        
        JPEGMedHigh = 20254,
        
        /// <summary>
        /// This member and the two JPEGHigh members below it are negative. Code that stores or
        /// compares these codes must keep them in a signed 32-bit type so the value passed to the
        /// control stays the same.
        /// </summary>
        JPEGHighLow = -21158,
        
        JPEGHighMed = -25028,
        
        JPEGHighHigh = -28898,
    }
    
    /// <summary>
    /// Compression preference returned by GetCompressionPreference and passed as the first argument
    /// to SetPageTypeCompressionOpts. Values run from 0 to 3 with no gaps.
    /// </summary>
    public enum CompPreferenceConstants {
        
        BestDisplay = 0,
        
        GoodDisplay = 1,
        
        SmallestFile = 2,
        
        CustomSettings = 3,
    }

    /// <summary>
    /// Compression kinds used by GetPageTypeCompressionType and SetPageTypeCompressionOpts. This
    /// numbering differs from CompressionTypeConstants: JPEG is 8 here but 6 there, and LZW is 21
    /// here but 7 there. Never cast a value of one enum to the other.
    /// </summary>
    public enum CompTypeConstants {

        Uncompressed = 0,

        CCITTGroup31D = 1,

        CCITTGroup42D = 2,

        TIFFPackbits = 4,

        JPEGCompression = 8,

        LZWCompression = 21,
    }

    /// <summary>
    /// Compression kinds for the CompressionType property, numbered 1 to 7. Each value has two
    /// names, a mixed-case one and a FILE_COMPRESSION_ one. Either name works when passing a value
    /// in, but Enum.ToString on a value read back may return either name.
    /// </summary>
    public enum CompressionTypeConstants {
        
        NoCompression = 1,
        
        FILE_COMPRESSION_NONE = 1,
        
        CCITTGroup3_1d_Fax = 2,
        
        FILE_COMPRESSION_CCITTGROUP3 = 2,
        
        CCITTGroup3_1d_ModifiedHuffman = 3,
        
        FILE_COMPRESSION_CCITTGROUP3_2D = 3,
        
        PackedBits = 4,
        
        FILE_COMPRESSION_PACKED_BITS = 4,
        
        CCITTGroup4_2d_Fax = 5,
        
        FILE_COMPRESSION_CCITTGROUP4 = 5,
        
        JPEG = 6,
        
        FILE_COMPRESSION_JPEG = 6,
        
        LZW = 7,
        
        FILE_COMPRESSION_LZW = 7,
    }
    /// <summary>
    /// File formats for the FileType property, with two names per value. Values 4 and 5 are not
    /// defined, so casting those integers produces a value that Enum.IsDefined rejects.
    /// </summary>
    public enum FileTypeConstants {
        
        TIFF = 1,
        
        FILE_TIFF = 1,
        
        AWD_MicrosoftFax = 2,
        
        FILE_AWD = 2,
        
        BMP_Bitmap = 3,
        
        FILE_BMP = 3,

        JPG_File = 6,
        
        FILE_JPEG = 6,
    }
    /// <summary>
    /// Image kinds passed to the per-image-type compression methods. The numbering differs from
    /// PageTypeConstants: TrueColor24bitRGB is 5 here while TrueColor24bit is 6 there, and 4 is
    /// ColorPal8Bit here but Color16Count there. Convert between the two enums by name, not by
    /// cast.
    /// </summary>
    public enum ImageTypeConstants {
        
        BlackAndWhite1Bit = 1,
        
        Gray4Bit = 2,
        
        Gray8Bit = 3,
        
        ColorPal8Bit = 4,
        
        TrueColor24bitRGB = 5,
        
        ColorPal4Bit = 6,
    }
    /// <summary>
    /// A COM-imported class. Constructing it with new makes the runtime create the native object
    /// from the class GUID, and every extern member is forwarded to that object. The
    /// ComSourceInterfaces string names _DImgScanEvents as the event interface in the
    /// null-separated list format. The TypeLibType flags mark the class as creatable and as a
    /// control.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("84926CA0-2941-101C-816F-0E6013114B7F")]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("ScanLibCtl._DImgScanEvents\0\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate | System.Runtime.InteropServices.TypeLibTypeFlags.FControl)]
    public class ImgScanClass : _DImgScan, ImgScan, _DImgScanEvents_Event {
        
        /// <summary>
        /// Properties use dispatch IDs 1 to 16, the same as on _DImgScan. The IDs, not the member
        /// names, decide which native property is reached, so both lists must stay matched. Strings
        /// cross the boundary as BSTRs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern string Image { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern string DestImageControl { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern bool Scroll { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern bool StopScanBox { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern int Page { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern PageOptionConstants PageOption { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern int PageCount { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual extern int StatusCode { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual extern FileTypeConstants FileType { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern PageTypeConstants PageType { get; set; }
        
        /// <summary>
        /// Takes CompressionTypeConstants codes (1 to 7), not the CompTypeConstants codes returned
        /// by GetPageTypeCompressionType.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern CompressionTypeConstants CompressionType { get; set; }
        
        /// <summary>
        /// Typed as int even though CompInfoConstants names these codes, so a value from
        /// GetPageTypeCompressionInfo needs an explicit cast before it is stored here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual extern int CompressionInfo { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual extern bool MultiPage { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual extern ScanToConstants ScanTo { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        public virtual extern float Zoom { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        public virtual extern bool ShowSetupBeforeScan { get; set; }
        
        /// <summary>
        /// The four events use the delegate types declared at the end of the namespace and match
        /// the four callbacks of _DImgScanEvents. Like every member of this class, they are extern
        /// and have no managed body.
        /// </summary>
        public virtual extern event _DImgScanEvents_ScanStartedEventHandler ScanStarted;
        
        public virtual extern event _DImgScanEvents_ScanDoneEventHandler ScanDone;
        
        public virtual extern event _DImgScanEvents_PageDoneEventHandler PageDone;
        
        public virtual extern event _DImgScanEvents_ScanUIDoneEventHandler ScanUIDone;
        
        /// <summary>
        /// Method dispatch IDs begin at 100, except for AboutBox. Each method is marked
        /// InternalCall with runtime-supplied code, so there is no managed body to step into, and
        /// the result is whatever the native object returns.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(100)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern int OpenScanner();
        
        /// <summary>
        /// FHidden only hides the method from type-library browsers; managed code can still call
        /// it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(101)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern int ShowScannerSetup();
        
        [System.Runtime.InteropServices.DispIdAttribute(102)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern int StartScan();
        
        [System.Runtime.InteropServices.DispIdAttribute(103)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern int CloseScanner();
        
        [System.Runtime.InteropServices.DispIdAttribute(104)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern bool ScannerAvailable();
        
        [System.Runtime.InteropServices.DispIdAttribute(105)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern int ShowSelectScanner();
        
        [System.Runtime.InteropServices.DispIdAttribute(106)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern int StopScan();
        
        [System.Runtime.InteropServices.DispIdAttribute(107)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern int ResetScanner();
        
        /// <summary>
        /// Modal is an optional VARIANT. Passing Type.Missing leaves the argument unsupplied for
        /// the native method, while any other object is marshalled as a VARIANT of its own type.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(108)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern int ShowScanNew([System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Modal);
        
        [System.Runtime.InteropServices.DispIdAttribute(109)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern int ShowScanPage([System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Modal);
        
        /// <summary>
        /// Hidden like ShowScannerSetup. The title is sent as a BSTR, and the method returns
        /// nothing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(110)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void SetExternalImageName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szImageTitle);
        
        /// <summary>
        /// The only method that returns a string; the BSTR result is converted to a managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(111)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetVersion();
        
        [System.Runtime.InteropServices.DispIdAttribute(112)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern int ShowScanPreferences();
        
        /// <summary>
        /// Takes an ImageTypeConstants value and returns a CompTypeConstants code. Call
        /// GetPageTypeCompressionInfo with the same image type to read the other half of the
        /// setting.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(115)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern CompTypeConstants GetPageTypeCompressionType(ImageTypeConstants ImageType);
        
        [System.Runtime.InteropServices.DispIdAttribute(116)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern CompInfoConstants GetPageTypeCompressionInfo(ImageTypeConstants ImageType);
        
        [System.Runtime.InteropServices.DispIdAttribute(117)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern CompPreferenceConstants GetCompressionPreference();
        
        /// <summary>
        /// Writes all four parts of a compression setting in one call, using the CompTypeConstants
        /// numbering rather than CompressionTypeConstants. It returns a 16-bit short, unlike the
        /// int results of the other methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(118)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern short SetPageTypeCompressionOpts(CompPreferenceConstants CompPref, ImageTypeConstants ImageType, CompTypeConstants CompType, CompInfoConstants CompInfo);
        
        [System.Runtime.InteropServices.DispIdAttribute(119)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void SetScannerName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szScannerName);
        
        /// <summary>
        /// Uses a negative dispatch ID. The value must stay as declared, because the dispatch call
        /// is looked up by it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void AboutBox();
    }
    
    /// <summary>
    /// Page-handling options for the PageOption property, numbered 0 to 6. Each value has a
    /// mixed-case name and an upper-case name.
    /// </summary>
    public enum PageOptionConstants {
        
        CreateNewFile = 0,
        
        NO_PROMPT_CREATE_NEW_FILE = 0,
        
        PromptToCreateNewFile = 1,
        
        PROMPT_CREATE_NEW_FILE = 1,
        
        AppendPages = 2,
        
        APPEND_TO_PAGES = 2,
        
        InsertPages = 3,
        
        INSERT_TO_PAGES = 3,
        
        OverwritePages = 4,
        
        NO_PROMPT_OVERWRITE_PAGES = 4,
        
        PromptToOverwritePages = 5,
        
        PROMPT_OVERWRITE_PAGES = 5,
        
        OverwriteAllPages = 6,
        
        NO_PROMPT_OVERWRITE_ALL_PAGES = 6,
    }
    
    /// <summary>
    /// Page kinds for the PageType property, numbered 1 to 7 with no aliases. ImageTypeConstants
    /// uses a different numbering for the compression methods.
    /// </summary>
    public enum PageTypeConstants {
        
        BlackAndWhite = 1,
        
        Gray16Shades = 2,
        
        Gray256Shades = 3,
        
        Color16Count = 4,
        
        Color256Count = 5,
        
        TrueColor24bit = 6,
        
        HighColor24bit = 7,
    }
    
    /// <summary>
    /// Destination choices for the ScanTo property, numbered 0 to 5. Each value has two names.
    /// </summary>
    public enum ScanToConstants {
        
        DisplayOnly = 0,
        
        DISPLAY_ONLY = 0,
        
        DisplayAndFile = 1,
        
        DISPLAY_AND_FILE = 1,
        
        FileOnly = 2,
        
        FILE_ONLY = 2,
        
        DisplayAndUseFileTemplate = 3,
        
        DISPLAY_AND_USE_FILE_TEMPLATE = 3,
        
        UseFileTemplateOnly = 4,
        
        USE_FILE_TEMPLATE_ONLY = 4,
        
        FaxOnly = 5,
        
        FAX_ONLY = 5,
    }
    /// <summary>
    /// A dispatch-only interface: calls through it go through IDispatch::Invoke using each member's
    /// DispId. Member order here does not matter, but every DispId must match ImgScanClass and the
    /// native object.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("84926CA1-2941-101C-816F-0E6013114B7F")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DImgScan {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string Image { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        string DestImageControl { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        bool Scroll { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        bool StopScanBox { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int Page { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        PageOptionConstants PageOption { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        int PageCount { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        int StatusCode { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        FileTypeConstants FileType { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        PageTypeConstants PageType { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        CompressionTypeConstants CompressionType { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        int CompressionInfo { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        bool MultiPage { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        ScanToConstants ScanTo { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        float Zoom { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        bool ShowSetupBeforeScan { get; set; }
        
        [System.Runtime.InteropServices.DispIdAttribute(100)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        int OpenScanner();
        
        [System.Runtime.InteropServices.DispIdAttribute(101)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        int ShowScannerSetup();
        
        [System.Runtime.InteropServices.DispIdAttribute(102)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        int StartScan();
        
        [System.Runtime.InteropServices.DispIdAttribute(103)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        int CloseScanner();
        
        [System.Runtime.InteropServices.DispIdAttribute(104)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        bool ScannerAvailable();
        
        [System.Runtime.InteropServices.DispIdAttribute(105)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        int ShowSelectScanner();
        
        [System.Runtime.InteropServices.DispIdAttribute(106)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        int StopScan();
        
        [System.Runtime.InteropServices.DispIdAttribute(107)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        int ResetScanner();
        
        /// <summary>
        /// An optional VARIANT argument, as on ImgScanClass.ShowScanNew. The two declarations must
        /// keep the same attributes, or the two call paths would marshal Modal differently.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(108)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        int ShowScanNew([System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Modal);
        
        [System.Runtime.InteropServices.DispIdAttribute(109)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        int ShowScanPage([System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Modal);
        
        [System.Runtime.InteropServices.DispIdAttribute(110)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void SetExternalImageName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szImageTitle);
        
        [System.Runtime.InteropServices.DispIdAttribute(111)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetVersion();
        
        [System.Runtime.InteropServices.DispIdAttribute(112)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        int ShowScanPreferences();
        
        [System.Runtime.InteropServices.DispIdAttribute(115)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        CompTypeConstants GetPageTypeCompressionType(ImageTypeConstants ImageType);
        
        [System.Runtime.InteropServices.DispIdAttribute(116)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        CompInfoConstants GetPageTypeCompressionInfo(ImageTypeConstants ImageType);
        
        [System.Runtime.InteropServices.DispIdAttribute(117)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        CompPreferenceConstants GetCompressionPreference();
        
        [System.Runtime.InteropServices.DispIdAttribute(118)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        short SetPageTypeCompressionOpts(CompPreferenceConstants CompPref, ImageTypeConstants ImageType, CompTypeConstants CompType, CompInfoConstants CompInfo);
        
        [System.Runtime.InteropServices.DispIdAttribute(119)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void SetScannerName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szScannerName);
        
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void AboutBox();
    }

    /// <summary>
    /// The event source interface. The native object calls these members on a connected sink, which
    /// is why _DImgScanEvents_SinkHelper implements it. Dispatch IDs 1 to 4 identify the callbacks.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("84926CA2-2941-101C-816F-0E6013114B7F")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DImgScanEvents {
        
        /// <summary>
        /// Dispatch ID 1. The sink helper's method of the same name forwards it to
        /// m_ScanStartedDelegate.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void ScanStarted();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void ScanDone();
        
        /// <summary>
        /// The only callback with an argument, a 32-bit page number, which the sink helper passes
        /// straight to its PageDone delegate.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void PageDone(int PageNumber);
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void ScanUIDone();
    }

    /// <summary>
    ///Delegate declaration for PageDone event handler
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DImgScanEvents_PageDoneEventHandler(int PageNumber);
    
    /// <summary>
    ///Delegate declaration for ScanDone event handler
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DImgScanEvents_ScanDoneEventHandler();
    
    /// <summary>
    ///Delegate declaration for ScanStarted event handler
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DImgScanEvents_ScanStartedEventHandler();
    
    /// <summary>
    ///Delegate declaration for ScanUIDone event handler
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DImgScanEvents_ScanUIDoneEventHandler();
}
