/*
 * Hosts a COM ActiveX control inside a Windows Forms AxHost so that .NET code and the forms
 * designer can use it like any other control. AxHost creates the control from the CLSID and then
 * calls AttachInterfaces, which stores the control's typed dispatch interface in ocx. CreateSink
 * connects an event multicaster to the control's event interface, and DetachSink disconnects it.
 * Every public property and method except Enabled first checks ocx and throws
 * InvalidActiveXStateException when it is null. It then forwards the call, converting colors,
 * fonts and pictures between their .NET and OLE forms where the signature needs it. The internal
 * RaiseOn* methods fire the matching public events, and CreateSink hands the multicaster a
 * reference to this control, which gives it access to them.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;
using AxHost = System.Windows.Forms.AxHost;

namespace AxImgeditLibCtl
{
    /// <summary>
    /// The CLSID here and the string passed to the base constructor name the same control, so the
    /// two must stay identical. DefaultEventAttribute makes Close the event the designer wires up
    /// when the control is double-clicked, and DesignTimeVisible(true) lets the control appear on
    /// design surfaces.
    /// </summary>
    [AxHost.ClsidAttribute("{6d940280-9f11-11ce-83fd-02608c3ec08a}")]
    [DesignTimeVisibleAttribute(true)]
    [DefaultEventAttribute("Close")]
    public class AxImgEdit : AxHost
    {
        /// <summary>
        /// The control's typed dispatch interface, assigned only in AttachInterfaces. It is null
        /// until the control exists, or if attaching failed. While it is null, each forwarding
        /// member throws InvalidActiveXStateException naming itself and whether it was a property
        /// get, a property set or a method call.
        /// </summary>
        private ImgeditLibCtl._DImgEdit ocx = null;

        /// <summary>
        /// The sink object created in CreateSink and registered with the connection point. This
        /// field keeps it reachable for as long as the connection is meant to last.
        /// </summary>
        private AxImgEditEventMulticaster eventMulticaster;

        /// <summary>
        /// The handle to the connection-point advise made in CreateSink, which DetachSink uses to
        /// disconnect. It stays unassigned if CreateSink never ran or the cookie constructor threw.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Passes AxHost the CLSID without braces so it can create the control instance. It also
        /// registers AboutBox as the about-box delegate, so an about-box request from AxHost runs
        /// AboutBox, which in turn throws if the control has not been attached yet.
        /// </summary>
        public AxImgEdit()
            : base("6d940280-9f11-11ce-83fd-02608c3ec08a")
        {
            SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
        }

        /// <summary>
        /// Connects the multicaster to the control's event interface. The cookie is built on
        /// this.ocx, so this depends on AttachInterfaces having already stored the interface. Any
        /// exception is caught, for example when the control does not expose the requested
        /// connection point. In that case properties and methods still work, but no control events
        /// reach this wrapper.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // The multicaster is created first because the cookie constructor advises it
                // immediately. If that constructor throws, the new multicaster stays in the field
                // with no connection, and cookie keeps its previous value.
                eventMulticaster = new AxImgEditEventMulticaster(this);
                cookie = new AxHost.ConnectionPointCookie(this.ocx, eventMulticaster, typeof(ImgeditLibCtl._DImgEditEvents));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reverses the advise made by CreateSink when AxHost tears down the sink. Exceptions are
        /// caught so that teardown continues even when no connection was made, such as after
        /// CreateSink failed and cookie was never assigned.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// AxHost calls this once the control object exists. GetOcx returns that object, and the
        /// cast pins it to the library's dispatch interface. If either step throws, the exception
        /// is discarded and ocx stays null, so callers later see InvalidActiveXStateException from
        /// each member rather than a cast error here.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = (ImgeditLibCtl._DImgEdit)GetOcx();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A string property forwarded in both directions. Like every property in this class, its
        /// serialization is Hidden, so the designer does not write the value into generated code.
        /// The DispId attribute ties the wrapper property to the control's dispatch member number.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1)]
        public virtual string Image
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Image", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Image;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Image", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Image = value;
            }
        }

        /// <summary>
        /// A plain string pass-through with the same null guard as Image. The value reaches the
        /// control exactly as given, null or empty included; this wrapper does no validation.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2)]
        public virtual string ImageControl
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageControl", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageControl;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageControl", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageControl = value;
            }
        }
        
        /// <summary>
        /// Typed with the library's enum, so callers assign its named values and interop carries
        /// the underlying integer to the control unchanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(3)]
        public virtual ImgeditLibCtl.AnnotationTypeConstants AnnotationType
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationType", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AnnotationType;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationType", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationType = value;
            }
        }
        
        /// <summary>
        /// Exposed as short to match the control's 16-bit type, so a caller holding an int must
        /// cast explicitly. Values outside -32768 to 32767 cannot be passed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(4)]
        public virtual short AnnotationGroupCount
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationGroupCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AnnotationGroupCount;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationGroupCount", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationGroupCount = value;
            }
        }
        
        /// <summary>
        /// A single-precision value passed through as is. This wrapper applies no range check, so
        /// any limits on the value are enforced by the control alone.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(5)]
        public virtual float Zoom
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Zoom", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Zoom;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Zoom", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Zoom = value;
            }
        }
        
        /// <summary>
        /// Forwarded as an int without being compared against PageCount here. Whatever bounds apply
        /// come from the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(6)]
        public virtual int Page
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Page", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Page;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Page", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Page = value;
            }
        }
        
        /// <summary>
        /// The control stores colors as OLE color values, which ComAliasName marks as UInt32. The
        /// getter therefore converts with GetColorFromOleColor and the setter with
        /// GetOleColorFromColor. For example, assigning Color.Red sends 0x000000FF, because OLE
        /// colors keep red in the low byte and blue in the third byte.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(7)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color AnnotationBackColor
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationBackColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.AnnotationBackColor);
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationBackColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationBackColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Uses the same OLE color conversion as AnnotationBackColor. A round trip keeps red, green
        /// and blue but not alpha, since OLE colors carry none. Assigning Color.FromArgb(128, 0,
        /// 255, 0) and reading it back yields an opaque green with alpha 255.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(8)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color AnnotationFillColor
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationFillColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.AnnotationFillColor);
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationFillColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationFillColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Typed with the library's style enum, which AnnotationLineStyle shares. The value is
        /// passed to the control without conversion.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(9)]
        public virtual ImgeditLibCtl.AnnotationStyleConstants AnnotationFillStyle
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationFillStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AnnotationFillStyle;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationFillStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationFillStyle = value;
            }
        }
        
        /// <summary>
        /// Fonts cross the COM boundary as IFontDisp. The getter converts the control's font with
        /// GetFontFromIFont and casts the result to Font, and the setter converts the assigned Font
        /// with GetIFontFromFont. Font objects are immutable, so changing the control's font means
        /// assigning a new Font here rather than altering the returned one.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(10)]
        [ComAliasName("stdole.IFontDisp")]
        public virtual System.Drawing.Font AnnotationFont
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationFont", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return (System.Drawing.Font)GetFontFromIFont(this.ocx.AnnotationFont);
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationFont", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationFont = (stdole.IFontDisp)GetIFontFromFont(value);
            }
        }
        
        /// <summary>
        /// A string forwarded unchanged in both directions, guarded like every other property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(11)]
        public virtual string AnnotationImage
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationImage", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AnnotationImage;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationImage", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationImage = value;
            }
        }
        
        /// <summary>
        /// Converted between Color and the OLE color form exactly as the other annotation color
        /// properties are, so alpha is lost on the way in and reads back as 255.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(12)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color AnnotationLineColor
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationLineColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.AnnotationLineColor);
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationLineColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationLineColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Shares its enum type with AnnotationFillStyle. Values are passed through, and nothing
        /// here restricts which members of that enum are accepted.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(13)]
        public virtual ImgeditLibCtl.AnnotationStyleConstants AnnotationLineStyle
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationLineStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AnnotationLineStyle;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationLineStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationLineStyle = value;
            }
        }
        
        /// <summary>
        /// A 16-bit value matching the control's type. Note that SetSelectedAnnotationLineWidth
        /// takes the same short type but acts through a separate control method.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(14)]
        public virtual short AnnotationLineWidth
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationLineWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AnnotationLineWidth;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationLineWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationLineWidth = value;
            }
        }
        
        /// <summary>
        /// A string forwarded unchanged. A null or empty value is handed to the control as given.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(15)]
        public virtual string AnnotationStampText
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationStampText", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AnnotationStampText;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationStampText", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationStampText = value;
            }
        }
        
        /// <summary>
        /// A string forwarded unchanged. This wrapper does not open or check any file itself.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(16)]
        public virtual string AnnotationTextFile
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationTextFile", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AnnotationTextFile;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationTextFile", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationTextFile = value;
            }
        }
        
        /// <summary>
        /// Typed with the library's display-scale enum and forwarded without conversion.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(17)]
        public virtual ImgeditLibCtl.DisplayScaleConstants DisplayScaleAlgorithm
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayScaleAlgorithm", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayScaleAlgorithm;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayScaleAlgorithm", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayScaleAlgorithm = value;
            }
        }
        
        /// <summary>
        /// A bool with both accessors forwarded. The wrapper does not stop callers from setting it,
        /// so whether a set has any effect depends on the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(18)]
        public virtual bool ImageDisplayed
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageDisplayed", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageDisplayed;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageDisplayed", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageDisplayed = value;
            }
        }
        
        /// <summary>
        /// Both get and set are forwarded. No relationship with ImageWidth, ImageScaleHeight or the
        /// resolution properties is enforced by this wrapper.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(19)]
        public virtual int ImageHeight
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageHeight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageHeight;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageHeight", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageHeight = value;
            }
        }
        
        /// <summary>
        /// A bool forwarded in both directions; the wrapper keeps no copy of it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(20)]
        public virtual bool ImageModified
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageModified", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageModified;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageModified", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageModified = value;
            }
        }
        
        /// <summary>
        /// Typed with the palette enum. SetImagePalette further down takes a short instead, so the
        /// two members do not share a parameter type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(21)]
        public virtual ImgeditLibCtl.ImagePaletteConstants ImagePalette
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImagePalette", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImagePalette;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImagePalette", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImagePalette = value;
            }
        }
        
        /// <summary>
        /// An int forwarded unchanged, paired with ImageResolutionY and checked independently of
        /// it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(22)]
        public virtual int ImageResolutionX
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageResolutionX", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageResolutionX;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageResolutionX", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageResolutionX = value;
            }
        }

        /// <summary>
        /// An int forwarded unchanged. Nothing here keeps it consistent with ImageResolutionX.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(23)]
        public virtual int ImageResolutionY
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageResolutionY", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageResolutionY;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageResolutionY", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageResolutionY = value;
            }
        }
        
        /// <summary>
        /// Typed with the library's pointer enum. MouseIcon is a separate picture property that
        /// this wrapper forwards independently.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(24)]
        public virtual ImgeditLibCtl.MousePointerConstants MousePointer
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MousePointer", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MousePointer;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MousePointer", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MousePointer = value;
            }
        }
        
        /// <summary>
        /// Settable as well as readable through the wrapper. Page is never compared with this value
        /// in this class.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(25)]
        public virtual int PageCount
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PageCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PageCount;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PageCount", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PageCount = value;
            }
        }
        
        /// <summary>
        /// A bool forwarded to the control. It is distinct from any scrolling support inherited
        /// from Control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(26)]
        public virtual bool ScrollBars
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ScrollBars", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ScrollBars;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ScrollBars", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ScrollBars = value;
            }
        }
        
        /// <summary>
        /// An int forwarded unchanged, alongside ScrollPositionY. ScrollImage offers a method-based
        /// alternative that this wrapper forwards separately.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(27)]
        public virtual int ScrollPositionX
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ScrollPositionX", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ScrollPositionX;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ScrollPositionX", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ScrollPositionX = value;
            }
        }
        
        /// <summary>
        /// An int forwarded unchanged. No clamping against image size is done here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(28)]
        public virtual int ScrollPositionY
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ScrollPositionY", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ScrollPositionY;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ScrollPositionY", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ScrollPositionY = value;
            }
        }
        
        /// <summary>
        /// Converted between Color and the OLE color form like the other color properties, so alpha
        /// does not survive the round trip.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(29)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color AnnotationFontColor
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationFontColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.AnnotationFontColor);
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AnnotationFontColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AnnotationFontColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// A short passed through. SaveAs and SavePage accept a compression type as an optional
        /// object argument instead of reading this property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(30)]
        public virtual short CompressionType
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CompressionType", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CompressionType;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CompressionType", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CompressionType = value;
            }
        }
        
        /// <summary>
        /// A short forwarded unchanged. The optional fileType arguments of SaveAs and SavePage are
        /// separate values and are not taken from here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(31)]
        public virtual short FileType
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("FileType", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FileType;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("FileType", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileType = value;
            }
        }
        
        /// <summary>
        /// A bool forwarded in both directions, guarded like the other properties.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(32)]
        public virtual bool ScrollShortcutsEnabled
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ScrollShortcutsEnabled", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ScrollShortcutsEnabled;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ScrollShortcutsEnabled", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ScrollShortcutsEnabled = value;
            }
        }
        
        /// <summary>
        /// A bool forwarded in both directions. DrawSelectionRect is a separate method that this
        /// wrapper forwards independently.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(33)]
        public virtual bool SelectionRectangle
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SelectionRectangle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SelectionRectangle;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SelectionRectangle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelectionRectangle = value;
            }
        }
        
        /// <summary>
        /// A short forwarded unchanged. ConvertPageType is the method form, and it also takes a
        /// short.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(34)]
        public virtual short PageType
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PageType", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PageType;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PageType", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PageType = value;
            }
        }
        
        /// <summary>
        /// An int forwarded unchanged. The compressionInfo arguments of SaveAs and SavePage are
        /// passed separately.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(35)]
        public virtual int CompressionInfo
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CompressionInfo", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CompressionInfo;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CompressionInfo", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CompressionInfo = value;
            }
        }
        
        /// <summary>
        /// Both accessors are forwarded, so callers can write this value as well as read it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(36)]
        public virtual int StatusCode
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("StatusCode", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.StatusCode;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("StatusCode", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.StatusCode = value;
            }
        }
        
        /// <summary>
        /// Pictures cross the COM boundary as IPictureDisp. The getter converts with
        /// GetPictureFromIPicture and casts the result to Image, and the setter converts the
        /// assigned Image with GetIPictureFromPicture.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(37)]
        [ComAliasName("stdole.IPictureDisp")]
        public virtual System.Drawing.Image MouseIcon
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MouseIcon", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return (System.Drawing.Image)GetPictureFromIPicture(this.ocx.MouseIcon);
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MouseIcon", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MouseIcon = (stdole.IPictureDisp)GetIPictureFromPicture(value);
            }
        }
        
        /// <summary>
        /// A bool forwarded in both directions without any caching in the wrapper.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(38)]
        public virtual bool AutoRefresh
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AutoRefresh", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoRefresh;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AutoRefresh", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoRefresh = value;
            }
        }
        
        /// <summary>
        /// An int forwarded unchanged. Nothing keeps it consistent with ImageHeight here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(39)]
        public virtual int ImageWidth
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageWidth;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageWidth = value;
            }
        }
        
        /// <summary>
        /// A short forwarded to the control. Its negative DispId falls in the range COM reserves
        /// for standard dispatch members rather than ones defined by the control's own library.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-504)]
        public virtual short BorderStyle
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("BorderStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BorderStyle;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("BorderStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BorderStyle = value;
            }
        }
        
        /// <summary>
        /// Unlike every other property, this one never throws. Browsable(true) keeps it visible in
        /// the property grid. It also overrides Control.Enabled, so code that disables the host
        /// through the base type reaches this logic.
        /// </summary>
        [BrowsableAttribute(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-514)]
        public override bool Enabled
        {
            get
            {
                // Reads from the control only when ocx is set and PropsValid reports that the
                // control's properties can be read. Otherwise it answers from base.Enabled.
                if (this.ocx != null && this.PropsValid())
                {
                    return this.ocx.Enabled;
                }
                return base.Enabled;
            }
            set
            {
                // base.Enabled is set first and unconditionally, so the value is recorded even
                // before the control exists. For example, setting Enabled to false before creation
                // updates only the base, and the getter then returns false from base.Enabled. Once
                // ocx is set, the same value is also pushed to the control.
                base.Enabled = value;
                if (this.ocx != null)
                {
                    this.ocx.Enabled = value;
                }
            }
        }
        
        /// <summary>
        /// Hidden from the property grid by Browsable(false) and typed as int through ComAliasName.
        /// This is the control's own property, separate from Control.Handle, and its setter is
        /// forwarded like any other.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-515)]
        [ComAliasName("System.Int32")]
        public virtual int hWnd
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("hWnd", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.hWnd;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("hWnd", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.hWnd = value;
            }
        }
        
        /// <summary>
        /// An int forwarded unchanged. It is independent of ImageHeight as far as this wrapper is
        /// concerned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(40)]
        public virtual int ImageScaleHeight
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageScaleHeight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageScaleHeight;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageScaleHeight", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageScaleHeight = value;
            }
        }
        
        /// <summary>
        /// An int forwarded unchanged. It is independent of ImageWidth as far as this wrapper is
        /// concerned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(41)]
        public virtual int ImageScaleWidth
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageScaleWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageScaleWidth;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ImageScaleWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ImageScaleWidth = value;
            }
        }
        
        /// <summary>
        /// The DispIds jump from 41 to 2048 at this point, and each must match the control's own
        /// dispatch numbering. The value itself is an int passed through.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2048)]
        public virtual int UndoLevels
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UndoLevels", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.UndoLevels;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UndoLevels", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.UndoLevels = value;
            }
        }
        
        /// <summary>
        /// An int forwarded unchanged. The wrapper does not interpret how it relates to UndoLevels.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2049)]
        public virtual int UndoScope
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UndoScope", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.UndoScope;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UndoScope", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.UndoScope = value;
            }
        }
        
        /// <summary>
        /// An int forwarded unchanged. No minimum or maximum is applied here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2050)]
        public virtual int UndoBufferSize
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UndoBufferSize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.UndoBufferSize;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UndoBufferSize", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.UndoBufferSize = value;
            }
        }
        
        /// <summary>
        /// A bool forwarded to the control. The CheckContinuePrinting event declared below is
        /// exposed separately.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2056)]
        public virtual bool UseCheckContinuePrinting
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UseCheckContinuePrinting", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.UseCheckContinuePrinting;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UseCheckContinuePrinting", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.UseCheckContinuePrinting = value;
            }
        }
        
        /// <summary>
        /// A bool forwarded in both directions. The wrapper reads or writes it only when the caller
        /// asks.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2057)]
        public virtual bool ContinuePrinting
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ContinuePrinting", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ContinuePrinting;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ContinuePrinting", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ContinuePrinting = value;
            }
        }
        
        /// <summary>
        /// A bool forwarded in both directions, guarded like the other properties.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2058)]
        public virtual bool ContinueWithoutUndo
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ContinueWithoutUndo", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ContinueWithoutUndo;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ContinueWithoutUndo", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ContinueWithoutUndo = value;
            }
        }
        
        /// <summary>
        /// A bool forwarded in both directions. The ICM methods further down act through their own
        /// control calls.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2059)]
        public virtual bool DisplayICMEnabled
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayICMEnabled", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayICMEnabled;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayICMEnabled", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayICMEnabled = value;
            }
        }
        
        /// <summary>
        /// A string forwarded unchanged. This wrapper performs no data binding of its own.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2060)]
        public virtual string DataField
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DataField", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DataField;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DataField", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DataField = value;
            }
        }
        
        /// <summary>
        /// Read-only here because only a getter is declared, so assigning it does not compile. Its
        /// negative DispId places it in COM's reserved range of standard members.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(-525)]
        public virtual int ReadyState
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ReadyState", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ReadyState;
            }
        }

        /// <summary>
        /// The public events mirror the control's event interface. Events that carry data use the
        /// _DImgEditEvents_* handler and argument types, and events without data use EventHandler
        /// with EventArgs.
        /// </summary>
        public event _DImgEditEvents_ReadyStateChangeEventHandler ReadyStateChange;

        public event _DImgEditEvents_PasteClipEventHandler PasteClip;

        public event _DImgEditEvents_EditingTextAnnotationEventHandler EditingTextAnnotation;

        public event _DImgEditEvents_HyperlinkGoToDocEventHandler HyperlinkGoToDoc;

        public event _DImgEditEvents_ErrorSavingUndoInformationEventHandler ErrorSavingUndoInformation;

        public event _DImgEditEvents_HyperlinkGoToPageEventHandler HyperlinkGoToPage;

        public event _DImgEditEvents_CheckContinuePrintingEventHandler CheckContinuePrinting;

        /// <summary>
        /// A no-data event. Its raiser passes whatever EventArgs it receives straight through.
        /// </summary>
        public event EventHandler PagePropertiesClose;

        public event _DImgEditEvents_MarkMoveEventHandler MarkMove;

        /// <summary>
        /// Named Load without any suffix. It uses its own _DImgEditEvents_LoadEvent argument type.
        /// </summary>
        public event _DImgEditEvents_LoadEventHandler Load;

        public event EventHandler PasteCompleted;

        public event _DImgEditEvents_MarkSelectEventHandler MarkSelect;

        /// <summary>
        /// A no-data event using EventHandler. It is declared on this class rather than inherited.
        /// </summary>
        public event EventHandler Scroll;

        public event _DImgEditEvents_ToolPaletteHiddenEventHandler ToolPaletteHidden;

        public event _DImgEditEvents_ToolTipEventHandler ToolTip;

        public event _DImgEditEvents_SelectionRectDrawnEventHandler SelectionRectDrawn;

        public event _DImgEditEvents_ToolSelectedEventHandler ToolSelected;

        public event _DImgEditEvents_MarkEndEventHandler MarkEnd;

        /// <summary>
        /// The designer's default event because of DefaultEventAttribute. It carries no data.
        /// </summary>
        public event EventHandler Close;

        public event _DImgEditEvents_ErrorEventHandler Error;

        public event EventHandler DblClick;

        /// <summary>
        /// Named ClickEvent because Control already defines Click. The mouse and key events below
        /// carry an Event suffix for the same reason: Control already has MouseUp, MouseMove,
        /// MouseDown, KeyPress, KeyUp and KeyDown. These events are separate from the inherited
        /// ones.
        /// </summary>
        public event EventHandler ClickEvent;

        public event _DImgEditEvents_MouseUpEventHandler MouseUpEvent;

        public event _DImgEditEvents_MouseMoveEventHandler MouseMoveEvent;

        public event _DImgEditEvents_MouseDownEventHandler MouseDownEvent;

        public event _DImgEditEvents_KeyPressEventHandler KeyPressEvent;

        public event _DImgEditEvents_KeyUpEventHandler KeyUpEvent;

        public event _DImgEditEvents_KeyDownEventHandler KeyDownEvent;

        /// <summary>
        /// Each RaiseOn* method invokes its event with exactly the sender and argument it receives,
        /// without substituting this control as sender. When nothing has subscribed, the
        /// notification is dropped without error. All of them are internal, so only code in this
        /// assembly can fire them.
        /// </summary>
        internal void RaiseOnReadyStateChange(object sender, _DImgEditEvents_ReadyStateChangeEvent e)
        {
            if (ReadyStateChange != null) ReadyStateChange(sender, e);
        }

        /// <summary>
        /// The same pattern as RaiseOnReadyStateChange, carrying the paste-clip argument type
        /// through to subscribers.
        /// </summary>
        internal void RaiseOnPasteClip(object sender, _DImgEditEvents_PasteClipEvent e)
        {
            if (PasteClip != null) PasteClip(sender, e);
        }

        internal void RaiseOnEditingTextAnnotation(object sender, _DImgEditEvents_EditingTextAnnotationEvent e)
        {
            if (EditingTextAnnotation != null) EditingTextAnnotation(sender, e);
        }

        internal void RaiseOnHyperlinkGoToDoc(object sender, _DImgEditEvents_HyperlinkGoToDocEvent e)
        {
            if (HyperlinkGoToDoc != null) HyperlinkGoToDoc(sender, e);
        }

        /// <summary>
        /// Passes the undo-error argument object to handlers unchanged. Any value a handler sets on
        /// it is visible to the caller after this returns, since the same object is used.
        /// </summary>
        internal void RaiseOnErrorSavingUndoInformation(object sender, _DImgEditEvents_ErrorSavingUndoInformationEvent e)
        {
            if (ErrorSavingUndoInformation != null) ErrorSavingUndoInformation(sender, e);
        }

        internal void RaiseOnHyperlinkGoToPage(object sender, _DImgEditEvents_HyperlinkGoToPageEvent e)
        {
            if (HyperlinkGoToPage != null) HyperlinkGoToPage(sender, e);
        }

        /// <summary>
        /// Handlers receive the same argument instance the caller supplied, so the caller can read
        /// whatever a handler wrote to it after the call returns.
        /// </summary>
        internal void RaiseOnCheckContinuePrinting(object sender, _DImgEditEvents_CheckContinuePrintingEvent e)
        {
            if (CheckContinuePrinting != null) CheckContinuePrinting(sender, e);
        }

        /// <summary>
        /// A no-data event, so any EventArgs passed in, including EventArgs.Empty, reaches handlers
        /// unchanged.
        /// </summary>
        internal void RaiseOnPagePropertiesClose(object sender, EventArgs e)
        {
            if (PagePropertiesClose != null) PagePropertiesClose(sender, e);
        }

        internal void RaiseOnMarkMove(object sender, _DImgEditEvents_MarkMoveEvent e)
        {
            if (MarkMove != null) MarkMove(sender, e);
        }

        internal void RaiseOnLoad(object sender, _DImgEditEvents_LoadEvent e)
        {
            if (Load != null) Load(sender, e);
        }

        internal void RaiseOnPasteCompleted(object sender, EventArgs e)
        {
            if (PasteCompleted != null) PasteCompleted(sender, e);
        }

        internal void RaiseOnMarkSelect(object sender, _DImgEditEvents_MarkSelectEvent e)
        {
            if (MarkSelect != null) MarkSelect(sender, e);
        }

        /// <summary>
        /// Fires this class's own Scroll event, not any inherited scrolling notification.
        /// </summary>
        internal void RaiseOnScroll(object sender, EventArgs e)
        {
            if (Scroll != null) Scroll(sender, e);
        }

        internal void RaiseOnToolPaletteHidden(object sender, _DImgEditEvents_ToolPaletteHiddenEvent e)
        {
            if (ToolPaletteHidden != null) ToolPaletteHidden(sender, e);
        }

        internal void RaiseOnToolTip(object sender, _DImgEditEvents_ToolTipEvent e)
        {
            if (ToolTip != null) ToolTip(sender, e);
        }

        internal void RaiseOnSelectionRectDrawn(object sender, _DImgEditEvents_SelectionRectDrawnEvent e)
        {
            if (SelectionRectDrawn != null) SelectionRectDrawn(sender, e);
        }

        internal void RaiseOnToolSelected(object sender, _DImgEditEvents_ToolSelectedEvent e)
        {
            if (ToolSelected != null) ToolSelected(sender, e);
        }

        internal void RaiseOnMarkEnd(object sender, _DImgEditEvents_MarkEndEvent e)
        {
            if (MarkEnd != null) MarkEnd(sender, e);
        }

        /// <summary>
        /// Fires Close, the designer's default event, with the given sender and arguments.
        /// </summary>
        internal void RaiseOnClose(object sender, EventArgs e)
        {
            if (Close != null) Close(sender, e);
        }

        internal void RaiseOnError(object sender, _DImgEditEvents_ErrorEvent e)
        {
            if (Error != null) Error(sender, e);
        }

        internal void RaiseOnDblClick(object sender, EventArgs e)
        {
            if (DblClick != null) DblClick(sender, e);
        }

        /// <summary>
        /// Fires only ClickEvent. The inherited Control.Click is not raised here.
        /// </summary>
        internal void RaiseOnClickEvent(object sender, EventArgs e)
        {
            if (ClickEvent != null) ClickEvent(sender, e);
        }

        /// <summary>
        /// Fires MouseUpEvent with the control's own argument type. Control.MouseUp is not raised
        /// by this method.
        /// </summary>
        internal void RaiseOnMouseUpEvent(object sender, _DImgEditEvents_MouseUpEvent e)
        {
            if (MouseUpEvent != null) MouseUpEvent(sender, e);
        }

        internal void RaiseOnMouseMoveEvent(object sender, _DImgEditEvents_MouseMoveEvent e)
        {
            if (MouseMoveEvent != null) MouseMoveEvent(sender, e);
        }

        internal void RaiseOnMouseDownEvent(object sender, _DImgEditEvents_MouseDownEvent e)
        {
            if (MouseDownEvent != null) MouseDownEvent(sender, e);
        }

        /// <summary>
        /// Fires KeyPressEvent only. The inherited KeyPress event is not raised by this method.
        /// </summary>
        internal void RaiseOnKeyPressEvent(object sender, _DImgEditEvents_KeyPressEvent e)
        {
            if (KeyPressEvent != null) KeyPressEvent(sender, e);
        }

        internal void RaiseOnKeyUpEvent(object sender, _DImgEditEvents_KeyUpEvent e)
        {
            if (KeyUpEvent != null) KeyUpEvent(sender, e);
        }

        internal void RaiseOnKeyDownEvent(object sender, _DImgEditEvents_KeyDownEvent e)
        {
            if (KeyDownEvent != null) KeyDownEvent(sender, e);
        }

        /// <summary>
        /// From here on, each method uses MethodInvoke as the invoke kind in its null guard, then
        /// forwards its arguments in order and returns the control's result unchanged.
        /// </summary>
        public virtual string ListFilesInCache()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ListFilesInCache", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ListFilesInCache();
        }

        public virtual void ResetICMDefaults()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ResetICMDefaults", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ResetICMDefaults();
        }

        /// <summary>
        /// Forwards an int option unchanged. GetICMOptions reads it back through a separate control
        /// call.
        /// </summary>
        public virtual void SetICMOptions(int option)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetICMOptions", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetICMOptions(option);
        }

        public virtual int GetICMOptions()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetICMOptions", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetICMOptions();
        }

        /// <summary>
        /// Returns the control's int result directly. The wrapper does not translate it into an
        /// exception.
        /// </summary>
        public virtual int ExecuteTextEditCommand(ImgeditLibCtl.EditCommandConstants editCommand)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ExecuteTextEditCommand", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ExecuteTextEditCommand(editCommand);
        }

        /// <summary>
        /// Forwards an int unchanged. GetRenderingIntent is the matching read.
        /// </summary>
        public virtual void SetRenderingIntent(int renderingIntent)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetRenderingIntent", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetRenderingIntent(renderingIntent);
        }

        /// <summary>
        /// Passes the profile string unchanged. No file lookup happens in the wrapper.
        /// </summary>
        public virtual void SetPrinterProfile(string printerProfile)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetPrinterProfile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetPrinterProfile(printerProfile);
        }

        public virtual void SetMonitorProfile(string monitorProfile)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetMonitorProfile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetMonitorProfile(monitorProfile);
        }

        public virtual int GetRenderingIntent()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetRenderingIntent", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetRenderingIntent();
        }

        public virtual string GetPrinterProfile()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetPrinterProfile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetPrinterProfile();
        }

        public virtual string GetMonitorProfile()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetMonitorProfile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetMonitorProfile();
        }

        /// <summary>
        /// Inside this method, hWnd refers to the optional object parameter, which hides the hWnd
        /// property. It is that argument, not the property, that goes to the control.
        /// </summary>
        public virtual int ShowColorMatchingOptions(string sourceName, [Optional] object hWnd)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ShowColorMatchingOptions", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ShowColorMatchingOptions(sourceName, hWnd);
        }

        /// <summary>
        /// The method registered as the about-box delegate in the constructor. If an about box is
        /// requested before the control is attached, it throws InvalidActiveXStateException.
        /// </summary>
        public virtual void AboutBox()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }

        /// <summary>
        /// Only image is required. The six object arguments are passed positionally in this exact
        /// order, so a caller skipping one must still keep the later ones in their slots. These
        /// arguments are independent of the FileType, PageType and compression properties.
        /// </summary>
        public virtual void SavePage(string image, [Optional] object fileType, [Optional] object pageType, [Optional] object compressionType, [Optional] object compressionInfo, [Optional] object saveAtZoom, [Optional] object pageNumber)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SavePage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SavePage(image, fileType, pageType, compressionType, compressionInfo, saveAtZoom, pageNumber);
        }

        /// <summary>
        /// Forwards the name string unchanged. The Image property is not touched by this wrapper.
        /// </summary>
        public virtual void SetExternalName(string externalImageName)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetExternalName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetExternalName(externalImageName);
        }

        /// <summary>
        /// Passes the flag and returns the control's int result. The PagePropertiesClose event is
        /// separate.
        /// </summary>
        public virtual int ShowPageProperties(bool bReadOnly)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ShowPageProperties", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ShowPageProperties(bReadOnly);
        }

        /// <summary>
        /// The optional options object is passed through unchanged, as it is for Undo below.
        /// </summary>
        public virtual void Redo([Optional] object options)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Redo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Redo(options);
        }

        public virtual void Undo([Optional] object options)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Undo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Undo(options);
        }

        /// <summary>
        /// Returns the control's short item number without mapping it to anything.
        /// </summary>
        public virtual short GetRubberStampItem()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetRubberStampItem", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetRubberStampItem();
        }

        public virtual void SetRubberStampItem(short itemNo)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetRubberStampItem", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetRubberStampItem(itemNo);
        }

        /// <summary>
        /// Returns the control's string as is. The wrapper does not split or parse it.
        /// </summary>
        public virtual string GetRubberStampMenuItems()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetRubberStampMenuItems", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetRubberStampMenuItems();
        }

        /// <summary>
        /// Both arguments are shorts passed positionally in order, option first and then
        /// markOption.
        /// </summary>
        public virtual int RenderAllPages(short option, short markOption)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RenderAllPages", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.RenderAllPages(option, markOption);
        }

        /// <summary>
        /// Eight positional object arguments, with jobName in the fifth slot. PrintImage below has
        /// no jobName, so printer, driver and portNumber sit one position earlier there. Arguments
        /// cannot be moved between the two methods without shifting them.
        /// </summary>
        public virtual void PrintImageAs([Optional] object startPage, [Optional] object endPage, [Optional] object outputFormat, [Optional] object annotations, [Optional] object jobName, [Optional] object printer, [Optional] object driver, [Optional] object portNumber)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("PrintImageAs", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintImageAs(startPage, endPage, outputFormat, annotations, jobName, printer, driver, portNumber);
        }

        public virtual string GetVersion()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetVersion", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetVersion();
        }

        /// <summary>
        /// Forwards the group name. GetCurrentAnnotationGroup reads back through its own control
        /// call.
        /// </summary>
        public virtual void SetCurrentAnnotationGroup(string groupName)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetCurrentAnnotationGroup", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetCurrentAnnotationGroup(groupName);
        }

        /// <summary>
        /// Takes the same image and page pair as CacheImage and forwards both unchanged.
        /// </summary>
        public virtual void RemoveImageCache(string image, int page)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RemoveImageCache", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.RemoveImageCache(image, page);
        }

        /// <summary>
        /// Forwards with no arguments. Any PasteCompleted notification is raised through
        /// RaiseOnPasteCompleted, not by this method.
        /// </summary>
        public virtual void CompletePaste()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CompletePaste", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CompletePaste();
        }

        /// <summary>
        /// Passes two ints, left first and then top.
        /// </summary>
        public virtual void EditSelectedAnnotationText(int left, int top)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("EditSelectedAnnotationText", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EditSelectedAnnotationText(left, top);
        }

        public virtual void CacheImage(string image, int page)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CacheImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CacheImage(image, page);
        }

        /// <summary>
        /// The degrees argument is an optional object, passed through as given, as it is for
        /// RotateLeft and RotateRight.
        /// </summary>
        public virtual void RotateAll([Optional] object degrees)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RotateAll", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.RotateAll(degrees);
        }

        public virtual void ShowRubberStampDialog()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ShowRubberStampDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowRubberStampDialog();
        }

        /// <summary>
        /// An optional object flag passed through as given.
        /// </summary>
        public virtual void ShowAttribsDialog([Optional] object showMarkAttrDialog)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ShowAttribsDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowAttribsDialog(showMarkAttrDialog);
        }

        /// <summary>
        /// option is a required short, and repaint is optional and passed as given.
        /// </summary>
        public virtual void FitTo(short option, [Optional] object repaint)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("FitTo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FitTo(option, repaint);
        }

        /// <summary>
        /// Seven positional object arguments in the order shown. Note the missing jobName slot
        /// compared with PrintImageAs.
        /// </summary>
        public virtual void PrintImage([Optional] object startPage, [Optional] object endPage, [Optional] object outputFormat, [Optional] object annotations, [Optional] object printer, [Optional] object driver, [Optional] object portNumber)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("PrintImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintImage(startPage, endPage, outputFormat, annotations, printer, driver, portNumber);
        }

        /// <summary>
        /// Two optional coordinates passed as objects. CompletePaste is a separate call.
        /// </summary>
        public virtual void ClipboardPaste([Optional] object left, [Optional] object top)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ClipboardPaste", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClipboardPaste(left, top);
        }

        /// <summary>
        /// Width and height are required ints. Resolution and page type are optional objects
        /// forwarded in order after them.
        /// </summary>
        public virtual void DisplayBlankImage(int imageWidth, int imageHeight, [Optional] object resolutionX, [Optional] object resolutionY, [Optional] object pageType)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DisplayBlankImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DisplayBlankImage(imageWidth, imageHeight, resolutionX, resolutionY, pageType);
        }

        /// <summary>
        /// A short tool id passed to the control. The ToolSelected event is delivered separately
        /// through RaiseOnToolSelected.
        /// </summary>
        public virtual void SelectTool(short toolId)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SelectTool", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SelectTool(toolId);
        }

        /// <summary>
        /// Four optional objects passed in the order shown. HideAnnotationToolPalette is the
        /// matching call without arguments.
        /// </summary>
        public virtual void ShowAnnotationToolPalette([Optional] object showAttrDialog, [Optional] object left, [Optional] object top, [Optional] object toolTipText)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ShowAnnotationToolPalette", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowAnnotationToolPalette(showAttrDialog, left, top, toolTipText);
        }

        /// <summary>
        /// Four required ints forwarded in the order left, top, width, height.
        /// </summary>
        public virtual void DrawSelectionRect(int left, int top, int width, int height)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DrawSelectionRect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DrawSelectionRect(left, top, width, height);
        }

        /// <summary>
        /// Takes a raw int and does no conversion, unlike GetSelectedAnnotationFontColor, which
        /// returns a Color. A caller must supply the OLE layout itself:
        /// ColorTranslator.ToOle(Color.Red) gives 255, the value to pass for red.
        /// </summary>
        public virtual void SetSelectedAnnotationFontColor(int color)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSelectedAnnotationFontColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSelectedAnnotationFontColor(color);
        }

        /// <summary>
        /// Expects a raw OLE color int, as SetSelectedAnnotationFontColor does. The getter at
        /// GetSelectedAnnotationBackColor converts back to Color.
        /// </summary>
        public virtual void SetSelectedAnnotationBackColor(int color)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSelectedAnnotationBackColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSelectedAnnotationBackColor(color);
        }

        /// <summary>
        /// The same optional arguments as SavePage, in the same order, without the trailing
        /// pageNumber.
        /// </summary>
        public virtual void SaveAs(string image, [Optional] object fileType, [Optional] object pageType, [Optional] object compressionType, [Optional] object compressionInfo, [Optional] object saveAtZoom)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SaveAs", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SaveAs(image, fileType, pageType, compressionType, compressionInfo, saveAtZoom);
        }

        /// <summary>
        /// Returns a short, while the AnnotationFillStyle property uses the enum type, so callers
        /// comparing the two must cast.
        /// </summary>
        public virtual short GetSelectedAnnotationFillStyle()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSelectedAnnotationFillStyle", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetSelectedAnnotationFillStyle();
        }

        /// <summary>
        /// An optional group name passed as an object. HideAnnotationGroup below takes the same
        /// shape.
        /// </summary>
        public virtual void ShowAnnotationGroup([Optional] object groupName)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ShowAnnotationGroup", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowAnnotationGroup(groupName);
        }

        public virtual void HideAnnotationGroup([Optional] object groupName)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("HideAnnotationGroup", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HideAnnotationGroup(groupName);
        }

        /// <summary>
        /// Expects a raw OLE color int. No Color conversion happens on this path.
        /// </summary>
        public virtual void SetSelectedAnnotationFillColor(int color)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSelectedAnnotationFillColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSelectedAnnotationFillColor(color);
        }

        /// <summary>
        /// Expects a raw OLE color int, symmetrical with the fill color setter above.
        /// </summary>
        public virtual void SetSelectedAnnotationLineColor(int color)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSelectedAnnotationLineColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSelectedAnnotationLineColor(color);
        }

        /// <summary>
        /// left and top are required ints. width and height are optional objects passed after them.
        /// </summary>
        public virtual void Draw(int left, int top, [Optional] object width, [Optional] object height)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Draw", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Draw(left, top, width, height);
        }

        /// <summary>
        /// Two required shorts followed by an optional group name object, forwarded in that order.
        /// </summary>
        public virtual void BurnInAnnotations(short option, short markOption, [Optional] object groupName)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("BurnInAnnotations", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.BurnInAnnotations(option, markOption, groupName);
        }

        /// <summary>
        /// pageType is a required short. repaint is optional and passed as given.
        /// </summary>
        public virtual void ConvertPageType(short pageType, [Optional] object repaint)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ConvertPageType", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ConvertPageType(pageType, repaint);
        }

        public virtual string GetCurrentAnnotationGroup()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetCurrentAnnotationGroup", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetCurrentAnnotationGroup();
        }

        /// <summary>
        /// Converts the control's OLE color with GetColorFromOleColor, so the result is always
        /// opaque. This is the reverse of the raw int accepted by SetSelectedAnnotationFontColor.
        /// </summary>
        public virtual System.Drawing.Color GetSelectedAnnotationFontColor()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSelectedAnnotationFontColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return GetColorFromOleColor(this.ocx.GetSelectedAnnotationFontColor());
        }

        /// <summary>
        /// Converted from the OLE form the same way. An OLE value of 255 comes back as a color with
        /// red 255, green 0, blue 0 and alpha 255.
        /// </summary>
        public virtual System.Drawing.Color GetSelectedAnnotationFillColor()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSelectedAnnotationFillColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return GetColorFromOleColor(this.ocx.GetSelectedAnnotationFillColor());
        }

        /// <summary>
        /// Both filters are optional objects. The count comes back as a short unchanged.
        /// </summary>
        public virtual short GetAnnotationMarkCount([Optional] object groupName, [Optional] object annotationType)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetAnnotationMarkCount", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetAnnotationMarkCount(groupName, annotationType);
        }

        public virtual void ZoomToSelection()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ZoomToSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ZoomToSelection();
        }

        /// <summary>
        /// A short passed through. GetSelectedAnnotationLineWidth reads it back.
        /// </summary>
        public virtual void SetSelectedAnnotationLineWidth(short width)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSelectedAnnotationLineWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSelectedAnnotationLineWidth(width);
        }

        public virtual void SetSelectedAnnotationLineStyle(short style)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSelectedAnnotationLineStyle", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSelectedAnnotationLineStyle(style);
        }

        /// <summary>
        /// Takes an IFontDisp directly with no conversion, unlike GetSelectedAnnotationFont, which
        /// returns a Font. A caller holding a Font must produce the IFontDisp itself.
        /// </summary>
        public virtual void SetSelectedAnnotationFont(stdole.IFontDisp font)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSelectedAnnotationFont", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSelectedAnnotationFont(font);
        }

        /// <summary>
        /// A short passed through. GetSelectedAnnotationFillStyle returns the same type.
        /// </summary>
        public virtual void SetSelectedAnnotationFillStyle(short style)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSelectedAnnotationFillStyle", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSelectedAnnotationFillStyle(style);
        }

        /// <summary>
        /// Takes a short, while the ImagePalette property uses the enum type.
        /// </summary>
        public virtual void SetImagePalette(short option)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetImagePalette", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetImagePalette(option);
        }

        public virtual void SelectAnnotationGroup(string groupName)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SelectAnnotationGroup", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SelectAnnotationGroup(groupName);
        }

        /// <summary>
        /// A short direction and an int amount forwarded positionally. The ScrollPositionX and
        /// ScrollPositionY properties are not touched here.
        /// </summary>
        public virtual void ScrollImage(short direction, int scrollAmount)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ScrollImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ScrollImage(direction, scrollAmount);
        }

        /// <summary>
        /// The optional saveAtZoom object is passed as given. No file name is supplied on this
        /// path.
        /// </summary>
        public virtual void Save([Optional] object saveAtZoom)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Save", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Save(saveAtZoom);
        }

        public virtual void RotateRight([Optional] object degrees)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RotateRight", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.RotateRight(degrees);
        }

        public virtual void RotateLeft([Optional] object degrees)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("RotateLeft", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.RotateLeft(degrees);
        }

        /// <summary>
        /// Named CtlRefresh because Control already has Refresh. It calls the control's Refresh and
        /// not Control.Refresh, so the host window is not invalidated by this method.
        /// </summary>
        public virtual void CtlRefresh()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CtlRefresh", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Refresh();
        }

        /// <summary>
        /// Returns the control's bool answer directly. The wrapper does not consult the .NET
        /// clipboard.
        /// </summary>
        public virtual bool IsClipboardDataAvailable()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("IsClipboardDataAvailable", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.IsClipboardDataAvailable();
        }

        public virtual void HideAnnotationToolPalette()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("HideAnnotationToolPalette", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HideAnnotationToolPalette();
        }

        /// <summary>
        /// Returns the short from the control unchanged.
        /// </summary>
        public virtual short GetSelectedAnnotationLineWidth()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSelectedAnnotationLineWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetSelectedAnnotationLineWidth();
        }

        public virtual short GetSelectedAnnotationLineStyle()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSelectedAnnotationLineStyle", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetSelectedAnnotationLineStyle();
        }

        public virtual string GetSelectedAnnotationImage()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSelectedAnnotationImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetSelectedAnnotationImage();
        }

        /// <summary>
        /// Converts the control's IFontDisp into a Font with GetFontFromIFont and casts the result.
        /// </summary>
        public virtual System.Drawing.Font GetSelectedAnnotationFont()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSelectedAnnotationFont", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return (System.Drawing.Font)GetFontFromIFont(this.ocx.GetSelectedAnnotationFont());
        }

        /// <summary>
        /// Converts from the OLE color form, so the returned Color is opaque.
        /// </summary>
        public virtual System.Drawing.Color GetSelectedAnnotationBackColor()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSelectedAnnotationBackColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return GetColorFromOleColor(this.ocx.GetSelectedAnnotationBackColor());
        }

        public virtual void Flip()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Flip", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Flip();
        }

        public virtual void DeleteSelectedAnnotations()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DeleteSelectedAnnotations", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DeleteSelectedAnnotations();
        }

        /// <summary>
        /// Four optional objects forwarded in the order left, top, width, height, the same shape
        /// ClipboardCopy and DeleteImageData take.
        /// </summary>
        public virtual void ClipboardCut([Optional] object left, [Optional] object top, [Optional] object width, [Optional] object height)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ClipboardCut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClipboardCut(left, top, width, height);
        }

        public virtual void ClipboardCopy([Optional] object left, [Optional] object top, [Optional] object width, [Optional] object height)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ClipboardCopy", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClipboardCopy(left, top, width, height);
        }

        /// <summary>
        /// Takes the same four optional arguments as ClipboardCut and ClipboardCopy, forwarded in
        /// the same order.
        /// </summary>
        public virtual void DeleteImageData([Optional] object left, [Optional] object top, [Optional] object width, [Optional] object height)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DeleteImageData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DeleteImageData(left, top, width, height);
        }

        /// <summary>
        /// Forwards the group name unchanged. No local list of groups is kept.
        /// </summary>
        public virtual void DeleteAnnotationGroup(string groupName)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DeleteAnnotationGroup", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DeleteAnnotationGroup(groupName);
        }

        public virtual void ClearDisplay()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ClearDisplay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearDisplay();
        }

        /// <summary>
        /// Converted from the OLE color form like the other selected-annotation color getters.
        /// </summary>
        public virtual System.Drawing.Color GetSelectedAnnotationLineColor()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSelectedAnnotationLineColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return GetColorFromOleColor(this.ocx.GetSelectedAnnotationLineColor());
        }

        public virtual void AddAnnotationGroup(string groupName)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AddAnnotationGroup", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AddAnnotationGroup(groupName);
        }

        /// <summary>
        /// The index is a short passed unchanged. The wrapper does not compare it with
        /// AnnotationGroupCount.
        /// </summary>
        public virtual string GetAnnotationGroup(short index)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetAnnotationGroup", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetAnnotationGroup(index);
        }

        /// <summary>
        /// Forwards with no arguments. As with every method here, it throws
        /// InvalidActiveXStateException if called before AttachInterfaces has set ocx.
        /// </summary>
        public virtual void Display()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Display", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Display();
        }
    }
}
