/*
 * Hosts an ActiveX scanning control in a Windows Forms AxHost so that a form can drive it from
 * .NET. The host creates the control, and AttachInterfaces stores its dispatch interface in ocx.
 * Every property and method then forwards straight to ocx, and throws InvalidActiveXStateException
 * while ocx is null. CreateSink connects an AxImgScanEventMulticaster to the control's event
 * interface. The control's callbacks then arrive at the Raise methods here, which invoke whatever
 * handlers the four public events currently hold.
 */
namespace AxScanLibCtl
{
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ScanLibCtl;


/// <summary>
/// DefaultEvent makes ScanStarted the event the designer picks by default for this control, and
/// ClsidAttribute names the same class id that the constructor passes to AxHost.
/// </summary>
[ 
 DefaultEvent("ScanStarted"),
 ClsidAttribute("{84926ca0-2941-101c-816f-0e6013114b7f}"), DesignTimeVisible(true)
] 
public class AxImgScan : AxHost
{
    /// <summary>
    /// Dispatch interface of the hosted control, set only by AttachInterfaces. Every forwarding
    /// member tests it first, so use before the control exists, or after a failed cast, raises
    /// InvalidActiveXStateException rather than NullReferenceException.
    /// </summary>
    private ScanLibCtl._DImgScan ocx = null;
    /// <summary>
    /// Receives the control's callbacks and relays them to this instance. It is created in
    /// CreateSink and kept referenced here for as long as the connection lives.
    /// </summary>
    private AxImgScanEventMulticaster eventMulticaster = null;
    /// <summary>
    /// Connection handle returned when the sink is advised. DetachSink uses it to disconnect, and
    /// it stays null if CreateSink failed before assigning it.
    /// </summary>
    private AxHost.ConnectionPointCookie cookie = null;
    /// <summary>
    /// Handler lists behind the four public events. Each starts null, grows and shrinks through
    /// Delegate.Combine and Delegate.Remove, and is read by the matching Raise method.
    /// </summary>
    private System.EventHandler onOnScanUIDoneDelegate = null;
    /// <summary>
    /// PageDone needs its own delegate type because its arguments carry a page number instead of
    /// plain EventArgs.
    /// </summary>
    private _DImgScanEvents_PageDoneEventHandler onOnPageDoneDelegate = null;
    private System.EventHandler onOnScanDoneDelegate = null;
    private System.EventHandler onOnScanStartedDelegate = null;

    /// <summary>
    /// The class id string tells AxHost which control to create. The About box delegate lets design
    /// tools offer the control's About box by calling AboutBox below.
    /// </summary>
    public AxImgScan() : base("84926ca0-2941-101c-816f-0e6013114b7f")
	{
	SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
	}
    

    /// <summary>
    /// Hidden stops the designer from writing this value into the form's initialization code, so
    /// values like this are set from code once the control exists. DispId ties the property to the
    /// control's dispatch member.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(1)]
    public virtual System.String Image 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("Image", AxHost.ActiveXInvokeKind.PropertyGet);
            // Returns whatever string the control reports, with no caching here, so each read is a
            // call into the control.
            return ocx.Image;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("Image", AxHost.ActiveXInvokeKind.PropertySet);
            // The value reaches the control unvalidated, so any format or range check happens
            // there. An error the control reports surfaces as an exception from this setter.
            ocx.Image = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(2)]
    public virtual System.String DestImageControl 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("DestImageControl", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.DestImageControl;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("DestImageControl", AxHost.ActiveXInvokeKind.PropertySet);
            // Stored by the control as given; this wrapper does not check that the string names
            // anything.
            ocx.DestImageControl = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(3)]
    public virtual bool Scroll 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("Scroll", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.Scroll;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("Scroll", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.Scroll = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(4)]
    public virtual bool StopScanBox 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("StopScanBox", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.StopScanBox;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("StopScanBox", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.StopScanBox = value;
        }

    }

    
    /// <summary>
    /// No bounds check is made against PageCount here, so any limit on Page is up to the control.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(5)]
    public virtual int Page 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("Page", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.Page;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("Page", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.Page = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(6)]
    public virtual ScanLibCtl.PageOptionConstants PageOption 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("PageOption", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.PageOption;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("PageOption", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.PageOption = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(7)]
    public virtual int PageCount 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("PageCount", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.PageCount;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("PageCount", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.PageCount = value;
        }

    }

    
    /// <summary>
    /// Both accessors only forward, so writing StatusCode changes the control's own stored value.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(8)]
    public virtual int StatusCode 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("StatusCode", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.StatusCode;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("StatusCode", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.StatusCode = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(9)]
    public virtual ScanLibCtl.FileTypeConstants FileType 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("FileType", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.FileType;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("FileType", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.FileType = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(10)]
    public virtual ScanLibCtl.PageTypeConstants PageType 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("PageType", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.PageType;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("PageType", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.PageType = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(11)]
    public virtual ScanLibCtl.CompressionTypeConstants CompressionType 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("CompressionType", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.CompressionType;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("CompressionType", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.CompressionType = value;
        }

    }

    
    /// <summary>
    /// An int handed to the control as is, with no relation to CompressionType enforced by this
    /// wrapper.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(12)]
    public virtual int CompressionInfo 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("CompressionInfo", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.CompressionInfo;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("CompressionInfo", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.CompressionInfo = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(13)]
    public virtual bool MultiPage 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("MultiPage", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.MultiPage;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("MultiPage", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.MultiPage = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(14)]
    public virtual ScanLibCtl.ScanToConstants ScanTo 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("ScanTo", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.ScanTo;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("ScanTo", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.ScanTo = value;
        }

    }

    
    /// <summary>
    /// Any float, including zero or negative values, is forwarded, and the control alone decides
    /// what it accepts.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(15)]
    public virtual float Zoom 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("Zoom", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.Zoom;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("Zoom", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.Zoom = value;
        }

    }

    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(16)]
    public virtual bool ShowSetupBeforeScan 
    {
        get 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("ShowSetupBeforeScan", AxHost.ActiveXInvokeKind.PropertyGet);
            return ocx.ShowSetupBeforeScan;
        }
        set 
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("ShowSetupBeforeScan", AxHost.ActiveXInvokeKind.PropertySet);
            ocx.ShowSetupBeforeScan = value;
        }

    }

    /// <summary>
    /// Synchronized accessors lock the instance, so concurrent adds and removes cannot lose a
    /// handler during the read, combine and write of the field.
    /// </summary>
    public event System.EventHandler ScanUIDone
    {
	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	    add 
	    {
		    // Combining with a null field yields just the new handler, so the first subscription
		    // needs no special case.
		    onOnScanUIDoneDelegate = (System.EventHandler)System.Delegate.Combine(onOnScanUIDoneDelegate, value);
	    }
	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	    remove 
	    {
		    // Removing the last handler leaves the field null, which is the state the Raise
		    // methods test for.
		    onOnScanUIDoneDelegate = (System.EventHandler)System.Delegate.Remove(onOnScanUIDoneDelegate, value);
	    }
    } // event


    /// <summary>
    /// Handlers receive a _DImgScanEvents_PageDoneEvent whose pageNumber is the value the control
    /// passed to the sink's PageDone.
    /// </summary>
    public event _DImgScanEvents_PageDoneEventHandler PageDone
    {
	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	    add 
	    {
		    onOnPageDoneDelegate = (_DImgScanEvents_PageDoneEventHandler)System.Delegate.Combine(onOnPageDoneDelegate, value);
	    }
	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	    remove 
	    {
		    onOnPageDoneDelegate = (_DImgScanEvents_PageDoneEventHandler)System.Delegate.Remove(onOnPageDoneDelegate, value);
	    }
    } // event


    public event System.EventHandler ScanDone
    {
	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	    add 
	    {
		    onOnScanDoneDelegate = (System.EventHandler)System.Delegate.Combine(onOnScanDoneDelegate, value);
	    }
	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	    remove 
	    {
		    onOnScanDoneDelegate = (System.EventHandler)System.Delegate.Remove(onOnScanDoneDelegate, value);
	    }
    } // event


    /// <summary>
    /// ScanStarted is the class's DefaultEvent, and its accessors follow the same locking scheme as
    /// the others.
    /// </summary>
    public event System.EventHandler ScanStarted
    {
	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	    add 
	    {
		    onOnScanStartedDelegate = (System.EventHandler)System.Delegate.Combine(onOnScanStartedDelegate, value);
	    }
	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	    remove 
	    {
		    onOnScanStartedDelegate = (System.EventHandler)System.Delegate.Remove(onOnScanStartedDelegate, value);
	    }
    } // event


	/// <summary>
	/// Also reached through the About box delegate registered in the constructor.
	/// </summary>
	public virtual void AboutBox()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						ocx.AboutBox();
					
	} 


	/// <summary>
	/// The name string is forwarded unchanged, and a null or empty value is left for the control to
	/// handle.
	/// </summary>
	public virtual void SetScannerName(System.String szScannerName)
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("SetScannerName", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						ocx.SetScannerName(szScannerName);
					
	} 


	/// <summary>
	/// Returns the control's short result unchanged, and no success check is made here.
	/// </summary>
	public virtual System.Int16 SetPageTypeCompressionOpts(ScanLibCtl.CompPreferenceConstants compPref, ScanLibCtl.ImageTypeConstants imageType, ScanLibCtl.CompTypeConstants compType, ScanLibCtl.CompInfoConstants compInfo)
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("SetPageTypeCompressionOpts", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.SetPageTypeCompressionOpts(compPref, imageType, compType, compInfo);
					
	} 


	public virtual ScanLibCtl.CompPreferenceConstants GetCompressionPreference()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("GetCompressionPreference", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.GetCompressionPreference();
					
	} 


	/// <summary>
	/// Reads back, for one image type, the compression info the control currently holds, which
	/// SetPageTypeCompressionOpts can change.
	/// </summary>
	public virtual ScanLibCtl.CompInfoConstants GetPageTypeCompressionInfo(ScanLibCtl.ImageTypeConstants imageType)
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("GetPageTypeCompressionInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.GetPageTypeCompressionInfo(imageType);
					
	} 


	public virtual ScanLibCtl.CompTypeConstants GetPageTypeCompressionType(ScanLibCtl.ImageTypeConstants imageType)
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("GetPageTypeCompressionType", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.GetPageTypeCompressionType(imageType);
					
	} 


	public virtual System.Int32 ShowScanPreferences()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("ShowScanPreferences", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.ShowScanPreferences();
					
	} 


	public virtual System.String GetVersion()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("GetVersion", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.GetVersion();
					
	} 


	public virtual void SetExternalImageName(System.String szImageTitle)
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("SetExternalImageName", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						ocx.SetExternalImageName(szImageTitle);
					
	} 


	/// <summary>
	/// The modal argument may be omitted, and whatever value arrives is handed to the control as
	/// is, leaving its meaning to the control.
	/// </summary>
	public virtual System.Int32 ShowScanPage([System.Runtime.InteropServices.Optional]System.Object modal)
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("ShowScanPage", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.ShowScanPage(modal);
					
	} 


	public virtual System.Int32 ShowScanNew([System.Runtime.InteropServices.Optional]System.Object modal)
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("ShowScanNew", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.ShowScanNew(modal);
					
	} 


	/// <summary>
	/// This and the other int-returning scanner calls pass back the control's status code
	/// unchanged, so callers inspect it themselves.
	/// </summary>
	public virtual System.Int32 ResetScanner()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("ResetScanner", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.ResetScanner();
					
	} 


	public virtual System.Int32 StopScan()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("StopScan", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.StopScan();
					
	} 


	public virtual System.Int32 ShowSelectScanner()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("ShowSelectScanner", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.ShowSelectScanner();
					
	} 


	public virtual System.Boolean ScannerAvailable()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("ScannerAvailable", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.ScannerAvailable();
					
	} 


	public virtual System.Int32 CloseScanner()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("CloseScanner", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.CloseScanner();
					
	} 


	/// <summary>
	/// Any scan callbacks the control makes reach this class's events only if CreateSink connected
	/// the sink.
	/// </summary>
	public virtual System.Int32 StartScan()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("StartScan", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.StartScan();
					
	} 


	public virtual System.Int32 ShowScannerSetup()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("ShowScannerSetup", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.ShowScannerSetup();
					
	} 


	public virtual System.Int32 OpenScanner()
	{
		if (ocx == null)
			throw new AxHost.InvalidActiveXStateException("OpenScanner", AxHost.ActiveXInvokeKind.MethodInvoke);
		
						return ocx.OpenScanner();
					
	} 


	/// <summary>
	/// Uses the ocx set by AttachInterfaces. Any failure, such as a null ocx or a control without
	/// this connection point, is caught and discarded, which leaves the four events without
	/// callbacks while property and method calls still work.
	/// </summary>
	protected override void CreateSink()
	{
		try 
		{
			eventMulticaster = new AxImgScanEventMulticaster(this);
			// Advises the control's _DImgScanEvents connection point with the multicaster, so the
			// control calls the multicaster's methods directly.
			cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(ScanLibCtl._DImgScanEvents));
		}
		catch (Exception)
		{
		}
	}

    	
	/// <summary>
	/// Breaks the connection made in CreateSink when the host detaches the sink. Any exception
	/// thrown, including one from a cookie that was never set, is discarded.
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
	/// Casts the host's control object to the scan interface. If GetOcx or the cast throws, the
	/// exception is dropped and ocx stays null, so later member calls throw
	/// InvalidActiveXStateException.
	/// </summary>
	protected override void AttachInterfaces()
	{
		try 
		{
			ocx = (ScanLibCtl._DImgScan) this.GetOcx();
		}
		catch (Exception)
		{
		}
	}

    	
	/// <summary>
	/// Called by the multicaster. The null test skips the call when no one has subscribed, since
	/// invoking a null delegate would throw.
	/// </summary>
	internal void RaiseOnScanUIDone(System.Object sender, System.EventArgs e)
	{
		if (onOnScanUIDoneDelegate != null)
			onOnScanUIDoneDelegate(sender, e);
	}


	/// <summary>
	/// The event object built by the sink goes to the handlers unchanged.
	/// </summary>
	internal void RaiseOnPageDone(System.Object sender, _DImgScanEvents_PageDoneEvent e)
	{
		if (onOnPageDoneDelegate != null)
			onOnPageDoneDelegate(sender, e);
	}


	internal void RaiseOnScanDone(System.Object sender, System.EventArgs e)
	{
		if (onOnScanDoneDelegate != null)
			onOnScanDoneDelegate(sender, e);
	}


	/// <summary>
	/// Handlers run on whatever thread the control used to deliver the callback, since nothing here
	/// marshals the call.
	/// </summary>
	internal void RaiseOnScanStarted(System.Object sender, System.EventArgs e)
	{
		if (onOnScanStartedDelegate != null)
			onOnScanStartedDelegate(sender, e);
	}


}

}
