/*
 * Keeps a chosen capture device (driver index plus display name), stores it in the registry and
 * serialization streams, and lets the user pick it through dlgWebCam. WebCamDevice is the value.
 * PropWebCam holds one as its property value, and PropWebCamDesc edits it only through the
 * selection dialog. WebCamWnd is a PictureBox that hosts a Video for Windows capture child window,
 * whose handle hHwnd stands for "connected". Setting DeviceIndex closes any open window and
 * reopens it for a non-negative index. The setters store their value always but forward it to the
 * capture window only while hHwnd is nonzero, and OpenPreviewWindow reapplies the stored values.
 */
using System;
using System.Windows .Forms;
using System.Runtime .InteropServices;
using System.Text;

namespace TelriRio
{
	#region -      UTILITY -
	/// <summary>
	/// Carries the index and name together through registry save/load, ISerializable and Clone,
	/// each calling base first so inherited settings travel too. Registry keys ("DevIndex",
	/// "DevName") differ from serialization keys ("devIdx", "devName"), so a rename must be matched
	/// in its counterpart method.
	/// </summary>
	[ Serializable ]
	public class WebCamDevice: CyvoLix.EPClientSettings , System.Runtime.Serialization.ISerializable , System.ICloneable
	{
		#region -     INTERRNAL DATA -
		/// <summary>
		/// -1 means no device chosen; passing a negative index to WebCamWnd.DeviceIndex leaves the
		/// capture window closed.
		/// </summary>
		public int DeviceIndex = -1;		// the camera device index
		public string DeviceName = "";		// the camera device name
		#endregion
		#region -    CONSTRUCTOR / DESTRUCTOR -
		public WebCamDevice()
		{
		}
		#endregion

		#region -    OVERLOAD FUNCTIONS -
		/// <summary>
		/// A property shows the device name, an empty string when nothing has been chosen.
		/// </summary>
		public override string ToString()	// for displaying
		{
			return DeviceName;
		}
		/// <summary>
		/// Every instance returns the same key name "Webcam" to the base settings class.
		/// </summary>
		public override string MainRegistryKey
		{
			get
			{
				return "Webcam";
			}
		}
		public override void OnBeforeConfig()
		{
			// do nothing
		}
		public override void OnAfterConfig()
		{
			// do nothing
		}
		#endregion
		#region -     REGISTRY FUNCTIONS -
		/// <summary>
		/// Base settings are written first, then the two device values under their own names.
		/// </summary>
		public override void SaveSettings()
		{
			base .SaveSettings();
			base .SetRegValue( "DevIndex" , DeviceIndex );
			base .SetRegValue( "DevName" , DeviceName );
		}
		/// <summary>
		/// Reads the same key names SaveSettings writes; renaming one side breaks loading of saved
		/// values.
		/// </summary>
		public override void LoadSettings()
		{
			base .LoadSettings();
			DeviceIndex = base .GetRegValueInt( "DevIndex" );
			DeviceName = base .GetRegValueString( "DevName" );
		}
		#endregion
		#region -     SERIALIZATION FUNCTIONS -
		/// <summary>
		/// Keys written here must match those read by the deserialization constructor below.
		/// </summary>
		public override void GetObjectData( System.Runtime.Serialization.SerializationInfo info , System.Runtime.Serialization.StreamingContext context )
		{
			base .GetObjectData( info , context );
			
			info .AddValue( "devIdx" , DeviceIndex );
			info .AddValue( "devName" , DeviceName );
		}
		/// <summary>
		/// Called by the formatter during deserialization; it restores base fields first, then the
		/// two device values.
		/// </summary>
		protected WebCamDevice( System.Runtime.Serialization.SerializationInfo info , System.Runtime.Serialization.StreamingContext context ) : base( info , context )
		{
			DeviceIndex = info .GetInt32( "devIdx" );
			DeviceName = info .GetString( "devName" );
		}
		#endregion
		public override object Clone()
		{
			// The cast throws InvalidCastException if base.Clone does not return a WebCamDevice;
			// both fields are then copied explicitly.
			WebCamDevice o = ( WebCamDevice ) base .Clone();
			o .DeviceIndex = DeviceIndex;
			o .DeviceName = DeviceName;

			return o;
		}
	}
	/// <summary>
	/// Property wrapper whose oValue is expected to be a WebCamDevice; every read goes through
	/// ToWebCamDevice so a wrong or null value never causes a cast failure.
	/// </summary>
	[ Serializable ]
	public class PropWebCam: CyvoLix .PropClientSettings , System .Runtime .Serialization .ISerializable , ICloneable
	{
        //  REMINDER: always convert the value to the expected type before any operation
        #region  -     CASTING FUNCTIONS -
        public static WebCamDevice ToWebCamDevice(object p)
        {
            // A null or foreign value yields a fresh default device (index -1, empty name), so
            // callers never get null; a real WebCamDevice is returned as the same reference, not a
            // copy.
            if (p == null)
                return new WebCamDevice();
            if (p is WebCamDevice)
                return (WebCamDevice)p;
            return new WebCamDevice();
        }
        #endregion

        public PropWebCam()
        {
            oValue = new WebCamDevice();
        }

		public PropWebCam( object p)
		{
            oValue = ToWebCamDevice(p);
		}

        /// <summary>
        /// Only non-null WebCamDevice values are accepted; a rejected value leaves oValue unchanged
        /// and returns false.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if (PropWebCamDesc.IsValidValue(oVal))
            {
                oValue = oVal;
                return true;
            }
            return false;
        }
		#region -      SERIALIZATION FUNCTIONS -
		public override void GetObjectData( System.Runtime.Serialization.SerializationInfo info,   System.Runtime.Serialization.StreamingContext context )
		{
			base .GetObjectData( info , context );

			// serialize the current value
            WebCamDevice tmpOValue = ToWebCamDevice (oValue);
            // Because the value is normalised first, a non-device oValue is written as a default
            // device, and the constructor below can always read a WebCamDevice from "c".
            info.AddValue("c", tmpOValue, typeof(WebCamDevice));
		}
		
		protected PropWebCam( System.Runtime.Serialization.SerializationInfo info,  System.Runtime.Serialization.StreamingContext context ) : base( info , context )
		{
			// deserialize the current value
            oValue = info.GetValue("c", typeof(WebCamDevice));
		}
		#endregion

		#region -      INTERFACE IMPLEMENTATION -
		/// <summary>
		/// Declared with new, so it hides rather than overrides the base Clone: a call through a
		/// base-typed reference does not reach this method.
		/// </summary>
		public new object Clone()	// ICloneable
		{	
			return Clone2();
		}
		#endregion
		#region -     OVERLOADED FUNCTIONS -
		public override string ToString()
		{
            // A null or non-device value prints as the default device's empty name.
            WebCamDevice tmpOValue = ToWebCamDevice(oValue);
            return tmpOValue.ToString();
        }
		public override string ToDispString()
		{
            return ToString();
		}
		#endregion
	}	
	/// <summary>
	/// Editor descriptor for PropWebCam values: in-place editing is off and changes go through
	/// showSelectionDialog.
	/// </summary>
	[ Serializable ]
	public class PropWebCamDesc: CyvoLix.PropClientSettingsDesc, ICloneable, System.Runtime.Serialization.ISerializable
	{
		#region -      INIT FUNCTIONS -
		protected override void clsInit()
		{
			// Supplies the property object this descriptor works on; showSelectionDialog reads its
			// current value.
			objProperty = new PropWebCam();
		}
		#endregion
		#region -     CONSTRUCTOR , DESTRUCTOR -
		public PropWebCamDesc()
		{
		}
		public PropWebCamDesc( int idx, bool common, object sample) : base( idx , common , sample )
		{
		}
		#endregion
		#region -      INTERFACE IMPLEMENTATION -
		object ICloneable .Clone()
		{
			return Clone2();
		}
		#endregion
		#region -     VALIDATION FUNCTIONS -
		/// <summary>
		/// True only for non-null WebCamDevice instances, subclasses included.
		/// </summary>
		public static bool IsValidValue( object v)
		{
			if( v != null && v is WebCamDevice) return true;
			return false;
		}
		#endregion
		#region -     OVERLOADED FUNCTIONS -
		/// <summary>
		/// Normalises the current value, preselects its index in dlgWebCam and shows the dialog
		/// modally. On OK it writes the picked index and list text into val, returns it through
		/// retValue and yields true. On cancel retValue is untouched and the result is false.
		/// </summary>
		public override bool  showSelectionDialog( Form frmOwner , ref object retValue )
		{	
			// convert to the expected type
            WebCamDevice val = PropWebCam.ToWebCamDevice(objProperty.getCoreValue());

			// The dialog fills its list from WebCamWnd.LoadDeviceList in its constructor, so
			// LoadData can preselect straight away.
			dlgWebCam subfrm = new dlgWebCam();
			// send initial data to the editor
			subfrm .LoadData( val.DeviceIndex );

			if( CyvoLix .clsAppGlobals .ShowModule( subfrm , frmOwner ) == System.Windows .Forms .DialogResult.OK )
			{
				// get the edited data
				val.DeviceIndex = subfrm .nRet;
				val.DeviceName = subfrm .sName;

				// prepare for return
				retValue = val;
				return true;
			}

			return false;

		}	/* showSelectionDialog */

		public override bool  allowInPlaceEditing()
		{
			return false;	// do not allow
		}
		public override bool  useSelectionDialog()
		{
			return true;
		}
		#endregion

		#region -      SERIALIZATON FUNCTIONS -
		public override void GetObjectData( System.Runtime.Serialization.SerializationInfo info , System.Runtime.Serialization.StreamingContext context )
		{
			base .GetObjectData( info , context );
		}
		
		protected PropWebCamDesc( System.Runtime.Serialization.SerializationInfo info , System.Runtime.Serialization.StreamingContext context ) : base( info , context )
		{
		}
		#endregion
	}
	#endregion

	#region -   WEBCAM CONTROL -
	/// <summary>
	/// The capture child window is created on demand, and every public member checks hHwnd first,
	/// so calls made while disconnected are ignored or return false.
	/// </summary>
	public class WebCamWnd : PictureBox
	{
		#region -    CONSTS FOR CAPTURE WINDOW MESSAGES -
		// WeCam Capture Window Messages (for reference)
		private const short WM_USER							= 0x0400;
		private const short WM_CAP_START						= WM_USER;
		private const short WM_CAP_UNICODE_START				= WM_USER+100;
		private const int WM_CAP_GET_CAPSTREAMPTR				= WM_CAP_START+1;
		private const int WM_CAP_SET_CALLBACK_ERRORW			= WM_CAP_UNICODE_START+2;
		private const int WM_CAP_SET_CALLBACK_STATUSW			= WM_CAP_UNICODE_START+3;
		private const int WM_CAP_SET_CALLBACK_ERRORA			= WM_CAP_START+2;
		private const int WM_CAP_SET_CALLBACK_STATUSA			= WM_CAP_START+3;
		private const int WM_CAP_SET_CALLBACK_ERROR			= WM_CAP_START+2;
		private const int WM_CAP_SET_CALLBACK_STATUS			= WM_CAP_START+3;
		private const int WM_CAP_SET_CALLBACK_YIELD			= WM_CAP_START+4;
		private const int WM_CAP_SET_CALLBACK_FRAME			= WM_CAP_START+5;
		private const int WM_CAP_SET_CALLBACK_VIDEOSTREAM		= WM_CAP_START+6;
		private const int WM_CAP_SET_CALLBACK_WAVESTREAM		= WM_CAP_START+7;
		private const int WM_CAP_GET_USER_DATA				= WM_CAP_START+8;
		private const int WM_CAP_SET_USER_DATA				= WM_CAP_START+9;
		/// <summary>
		/// wParam of this message is the capture driver index; OpenPreviewWindow sends iDevice.
		/// </summary>
		private const int WM_CAP_DRIVER_CONNECT				= WM_CAP_START+10;
		private const int WM_CAP_DRIVER_DISCONNECT			= WM_CAP_START+11;
		private const int WM_CAP_DRIVER_GET_NAMEA				= WM_CAP_START+12;
		private const int WM_CAP_DRIVER_GET_VERSIONA			= WM_CAP_START+13;
		private const int WM_CAP_DRIVER_GET_NAMEW				= WM_CAP_UNICODE_START+12;
		private const int WM_CAP_DRIVER_GET_VERSIONW			= WM_CAP_UNICODE_START+13;
		/// <summary>
		/// The unsuffixed aliases map to the ANSI (A) messages, matching the ANSI strings
		/// SendMessage passes.
		/// </summary>
		private const int WM_CAP_DRIVER_GET_NAME				= WM_CAP_DRIVER_GET_NAMEA;
		private const int WM_CAP_DRIVER_GET_VERSION			= WM_CAP_DRIVER_GET_VERSIONA;
		private const int WM_CAP_DRIVER_GET_CAPS				= WM_CAP_START+14;
		private const int WM_CAP_FILE_SET_CAPTURE_FILEA		= WM_CAP_START+20;
		private const int WM_CAP_FILE_GET_CAPTURE_FILEA		= WM_CAP_START+21;
		private const int WM_CAP_FILE_SAVEASA					= WM_CAP_START+23;
		private const int WM_CAP_FILE_SAVEDIBA				= WM_CAP_START+25;
		private const int WM_CAP_FILE_SET_CAPTURE_FILEW		= WM_CAP_UNICODE_START+20;
		private const int WM_CAP_FILE_GET_CAPTURE_FILEW		= WM_CAP_UNICODE_START+21;
		private const int WM_CAP_FILE_SAVEASW					= WM_CAP_UNICODE_START+23;
		private const int WM_CAP_FILE_SAVEDIBW				= WM_CAP_UNICODE_START+25;
		private const int WM_CAP_FILE_SET_CAPTURE_FILE		= WM_CAP_FILE_SET_CAPTURE_FILEA;
		private const int WM_CAP_FILE_GET_CAPTURE_FILE		= WM_CAP_FILE_GET_CAPTURE_FILEA;
		private const int WM_CAP_FILE_SAVEAS					= WM_CAP_FILE_SAVEASA;
		private const int WM_CAP_FILE_SAVEDIB					= WM_CAP_FILE_SAVEDIBA;
		private const int WM_CAP_FILE_ALLOCATE				= WM_CAP_START+22;
		private const int WM_CAP_FILE_SET_INFOCHUNK			= WM_CAP_START+24;
		private const int WM_CAP_EDIT_COPY					= WM_CAP_START+30;
		private const int WM_CAP_SET_AUDIOFORMAT				= WM_CAP_START+35;
		private const int WM_CAP_GET_AUDIOFORMAT				= WM_CAP_START+36;
		private const int WM_CAP_DLG_VIDEOFORMAT				= WM_CAP_START+41;
		private const int WM_CAP_DLG_VIDEOSOURCE				= WM_CAP_START+42;
		private const int WM_CAP_DLG_VIDEODISPLAY				= WM_CAP_START+43;
		private const int WM_CAP_GET_VIDEOFORMAT				= WM_CAP_START+44;
		private const int WM_CAP_SET_VIDEOFORMAT				= WM_CAP_START+45;
		private const int WM_CAP_DLG_VIDEOCOMPRESSION			= WM_CAP_START+46;
		private const int WM_CAP_SET_PREVIEW					= WM_CAP_START+50;
		private const int WM_CAP_SET_OVERLAY					= WM_CAP_START+51;
		private const int WM_CAP_SET_PREVIEWRATE				= WM_CAP_START+52;
		private const int WM_CAP_SET_SCALE					= WM_CAP_START+53;
		private const int WM_CAP_GET_STATUS					= WM_CAP_START+54;
		private const int WM_CAP_SET_SCROLL					= WM_CAP_START+55;
		private const int WM_CAP_GRAB_FRAME					= WM_CAP_START+60;
		private const int WM_CAP_GRAB_FRAME_NOSTOP			= WM_CAP_START+61;
		private const int WM_CAP_SEQUENCE						= WM_CAP_START+62;
		private const int WM_CAP_SEQUENCE_NOFILE              = WM_CAP_START+63;
		private const int WM_CAP_SET_SEQUENCE_SETUP			= WM_CAP_START+64;
		private const int WM_CAP_GET_SEQUENCE_SETUP			= WM_CAP_START+65;
		private const int WM_CAP_SET_MCI_DEVICEA				= WM_CAP_START+66;
		private const int WM_CAP_GET_MCI_DEVICEA				= WM_CAP_START+67;
		private const int WM_CAP_SET_MCI_DEVICEW				= WM_CAP_UNICODE_START+66;
		private const int WM_CAP_GET_MCI_DEVICEW				= WM_CAP_UNICODE_START+67;
		private const int WM_CAP_SET_MCI_DEVICE				= WM_CAP_SET_MCI_DEVICEA;
		private const int WM_CAP_GET_MCI_DEVICE				= WM_CAP_GET_MCI_DEVICEA;
		private const int WM_CAP_STOP							= WM_CAP_START+68;
		private const int WM_CAP_ABORT						= WM_CAP_START+69;
		private const int WM_CAP_SINGLE_FRAME_OPEN			= WM_CAP_START+70;
		private const int WM_CAP_SINGLE_FRAME_CLOSE			= WM_CAP_START+71;
		private const int WM_CAP_SINGLE_FRAME					= WM_CAP_START+72;
		private const int WM_CAP_PAL_OPENA					= WM_CAP_START+80;
		private const int WM_CAP_PAL_SAVEA					= WM_CAP_START+81;
		private const int WM_CAP_PAL_OPENW					= WM_CAP_UNICODE_START+80;
		private const int WM_CAP_PAL_SAVEW					= WM_CAP_UNICODE_START+81;
		private const int WM_CAP_PAL_OPEN						= WM_CAP_PAL_OPENA;
		private const int WM_CAP_PAL_SAVE						= WM_CAP_PAL_SAVEA;
		private const int WM_CAP_PAL_PASTE					= WM_CAP_START+82;
		private const int WM_CAP_PAL_AUTOCREATE				= WM_CAP_START+83;
		private const int WM_CAP_PAL_MANUALCREATE				= WM_CAP_START+84;
		private const int WM_CAP_SET_CALLBACK_CAPCONTROL	    = WM_CAP_START+85;
		private const int WM_CAP_UNICODE_END					= WM_CAP_PAL_SAVEW;
		private const int WM_CAP_END							= WM_CAP_UNICODE_END;
		
		// Win32 API Constants Needed to Work
		// Used in CreateCaptureWindow method
		private const int WS_CHILD						= 0x40000000;
		private const int WS_VISIBLE						= 0x10000000;
		private const short SWP_NOMOVE					= 0x0002;
		private const short SWP_NOSIZE					= 0x0001; 
		private const short SWP_NOZORDER					= 0x0004;
		/// <summary>
		/// With SWP_NOZORDER also set, SetWindowPos ignores this insert-after value.
		/// </summary>
		private const short HWND_BOTTOM					= 1;
		#endregion
		#region -    WIN32 API DECLARATIONS -
		[DllImport("user32.dll")]
		public static extern int SendMessage(System.IntPtr	hwnd, int	wMsg,	int	wParam,    [MarshalAs(UnmanagedType.AsAny)] object	lParam);
		[DllImport("user32.dll")]
		public static extern int SetWindowPos(System.IntPtr hwnd, int	hWndInsertAfter,	int x, int y, int cx, int cy, int wFlags);
		[DllImport("user32.dll")]
		public static extern bool DestroyWindow(System.IntPtr	hwnd);
        [DllImport("avicap32.dll")]
		public static extern System.IntPtr capCreateCaptureWindowA(string lpszWindowName, int dwStyle, int x, int y, int nWidth, short nHeight, IntPtr hWndParent, int nID);
		[DllImport("avicap32.dll")]
		public static extern bool capGetDriverDescriptionA(short wDriver, StringBuilder lpszName, int cbName, StringBuilder lpszVer, int cbVer);
		/// <summary>
		/// Native helper library; every function takes the capture window handle.
		/// </summary>
		[DllImport("webcamutil.dll")]
		public static extern void fnWebCamSelectSource(IntPtr hWnd);
		[DllImport("webcamutil.dll")]
		public static extern void fnWebCamSelectFormat(IntPtr hWnd);
		[DllImport("webcamutil.dll")]
		public static extern void fnWebCamSelectDisplay(IntPtr hWnd);
		[DllImport("webcamutil.dll")]
		public static extern void fnWebCamAddTime(IntPtr hWnd, string info);
		[DllImport("webcamutil.dll")]
		public static extern void fnWebCamGetSize(IntPtr hWnd, ref uint width, ref uint height);
		[DllImport("webcamutil.dll")]
		public static extern void fnWebCamHookUIEvents(IntPtr hWnd, IntPtr hWndParent);
		
		#endregion
		#region - INTERNAL DATA -
		private int iDevice = -1;							// the chosen device
		/// <summary>
		/// Created in OpenPreviewWindow and destroyed in ClosePreviewWindow; nonzero means a driver
		/// is connected.
		/// </summary>
		private IntPtr hHwnd = IntPtr .Zero;				// the grabbing window
		/// <summary>
		/// Kept so that reopening the capture window reapplies the capture file.
		/// </summary>
		private string sVideoFile = "";						// the AVI temporary file
		private bool bScaleVideo = false;					// whether to scale video
		/// <summary>
		/// Stores the flag and, while connected, sends WM_CAP_SET_SCALE: -1 stretches frames to the
		/// window and 0 keeps native size. When scaling is turned off, the control is resized to
		/// the last measured frame size.
		/// </summary>
		public bool ScaleVideo
		{	
			get	{	return bScaleVideo;	}
			set
			{
				bScaleVideo = value;
				if( hHwnd != IntPtr.Zero )
				{
					if( bScaleVideo )
						SendMessage( hHwnd, WM_CAP_SET_SCALE, -1, 0 );	/* use picturebox width and height*/ 
					else
						SendMessage( hHwnd, WM_CAP_SET_SCALE, 0, 0 );	/* use the real size*/ 

						// use real size
						if( !bScaleVideo ) 
						{
							Width = (int)width;
							Height = (int)height;
						}
				}
			}
		}
		/// <summary>
		/// Filled by GetVideoSize in OpenPreviewWindow; they stay 0 until a window has been opened.
		/// </summary>
		protected uint width=0, height=0;										// used to retrive video size
		/// <summary>
		/// Milliseconds between preview frames; 66 gives about 1000/66 ≈ 15 frames per second.
		/// </summary>
		protected int previewRate = 66;								// grabbing preview rate
		public int PreviewRate
		{
			get	{	return previewRate;	}
			set	
			{	
				// Negative values are ignored, and the old rate stays.
				if( value >= 0 )
				{
					previewRate = value;
					if( hHwnd != IntPtr .Zero )
						SendMessage( hHwnd, WM_CAP_SET_PREVIEWRATE, previewRate, 0 );
				}
			}
		}
		/// <summary>
		/// When true, preview display is turned on each time the capture window opens.
		/// </summary>
		protected bool previewMode = true;									// set grabbing display
		public bool PreviewMode
		{
			get	{	return previewMode;	}
			set
			{
				previewMode = value;
				if( hHwnd != IntPtr .Zero )
				{
					if( previewMode )
						SendMessage( hHwnd, WM_CAP_SET_PREVIEW, 1, 0 );
					else
						SendMessage( hHwnd, WM_CAP_SET_PREVIEW, 0, 0 );
				}
			}
		}
		#endregion

		#region -    CONSTRUCTOR/DESTRUCTOR -
		public WebCamWnd()
		{
		}
		#endregion

		#region -    OVERLOADED FUNCTIONS -
		/// <summary>
		/// Keeps the capture window the same size as the control; SWP_NOMOVE keeps it at 0,0.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if( hHwnd != IntPtr .Zero )
			{
				int height=Height, width = Width;
				SetWindowPos( hHwnd , HWND_BOTTOM , 0, 0, width, height, SWP_NOMOVE|SWP_NOZORDER   );
			}
			base.OnResize (e);
		}
		#endregion

		#region -    PUBLIC ACCESS METHODS -
		/// <summary>
		/// The path is stored even when disconnected, so false here does not lose it;
		/// OpenPreviewWindow applies it later.
		/// </summary>
		public bool SetVideoFile( string sFile )
		{
			sVideoFile = sFile;
			return ( ( hHwnd != IntPtr .Zero ) && ( SendMessage( hHwnd, WM_CAP_FILE_SET_CAPTURE_FILE, 0, sFile ) != 0 ) );
		}
		/// <summary>
		/// Unlike the file path, the size is not remembered, so it must be set again after each
		/// connect.
		/// </summary>
		public bool SetVideoFileSize( uint size)
		{
			return ( ( hHwnd != IntPtr .Zero ) && ( SendMessage( hHwnd, WM_CAP_FILE_ALLOCATE, 0, size ) != 0 ) );
		}
		public void SelectVideoSource()
		{
			if( hHwnd != IntPtr.Zero ) fnWebCamSelectSource( hHwnd );
		}
		public void SelectVideoFormat()
		{
			if( hHwnd != IntPtr.Zero ) fnWebCamSelectFormat( hHwnd );
		}
		public void SelectVideoDisplay()
		{
			if( hHwnd != IntPtr.Zero ) fnWebCamSelectDisplay( hHwnd );
		}
		/// <summary>
		/// The ref arguments are left untouched when no window is open.
		/// </summary>
		public void GetVideoSize( ref uint width, ref uint height )
		{
			if( hHwnd != IntPtr .Zero )
				fnWebCamGetSize( hHwnd, ref width, ref height );
		}
		/// <summary>
		/// Passes the current local time in the "G" format, which depends on the thread culture.
		/// </summary>
		public void AddVideoTime()
		{
			if( hHwnd != IntPtr .Zero )
				fnWebCamAddTime( hHwnd , System .DateTime .Now .ToString( "G" )  );
		}

        /// <summary>
        /// On OK, assigning DeviceIndex closes and reopens the capture window, so the result tells
        /// whether the driver connected. On cancel the current device stays as it is.
        /// </summary>
        public bool SelectDevice(Form caller)
        {
            dlgWebCam dlg = new dlgWebCam();
            if (CyvoLix.clsAppGlobals.ShowModule(dlg, caller) == DialogResult.OK)
            {
                DeviceIndex = dlg .nRet;	// set the current device

                return (hHwnd != IntPtr .Zero);
            }
            return false;
        }

        public bool StartCapture()
        {
            // WM_CAP_SEQUENCE starts streaming capture into the file set by SetVideoFile; a
            // nonzero reply means success.
            return (hHwnd != IntPtr .Zero) && (SendMessage( hHwnd, WM_CAP_SEQUENCE, 0, 0 ) != 0 );
        }

        public bool StopCapture()
        {
            return (hHwnd != IntPtr .Zero) && (SendMessage( hHwnd, WM_CAP_STOP, 0, 0 ) != 0 );
        }

        public int DeviceIndex
        {
            get { return iDevice; }
            // The window is always closed first, even for the same index, so assigning the current
            // index reconnects and assigning -1 disconnects.
            set 
            {
                iDevice = value;
                ClosePreviewWindow() ;
                if (iDevice >= 0) OpenPreviewWindow() ;
            }
        }

        // opens or closes the preview window
        public bool Connected
        {
            get { return (hHwnd != IntPtr .Zero) ; }
            // Setting true opens with the current iDevice; if a window already exists, nothing
            // happens.
            set { if (value) OpenPreviewWindow(); else ClosePreviewWindow(); }
        }

        // open a preview camera stream
        protected void OpenPreviewWindow()
        {
            // A no-op while a window exists, so settings changed later must go through the
            // property setters.
            if (hHwnd == IntPtr .Zero)
            {
                // The control's size is read before anything below can resize the control.
                int height=Height, width = Width;
                // The window is created at 640x480 and resized to the control a few steps later.
                hHwnd = capCreateCaptureWindowA ( "MyVideo",
                    WS_CHILD | WS_VISIBLE,
                           0, 0, 640, 480 ,
                           this.Handle, 0 );
                // If the driver does not connect, the window is destroyed and hHwnd reset, so
                // Connected reads false.
                if( SendMessage(hHwnd, WM_CAP_DRIVER_CONNECT, iDevice, 0)!=0 )
                {	// success, do some more

                    // prepare for scaling video
                    if( bScaleVideo ) 
                        SendMessage( hHwnd, WM_CAP_SET_SCALE, -1, 0 );	/* use picturebox width and height*/ 
                    else
                        SendMessage( hHwnd, WM_CAP_SET_SCALE, 0, 0 );	/* use the real size*/ 
                    
                    // Preview defaults are applied first; the stored previewMode and previewRate
                    // overwrite them at the end.
                    SendMessage( hHwnd, WM_CAP_SET_PREVIEWRATE, 66, 0 );
                    SendMessage ( hHwnd, WM_CAP_SET_PREVIEW, -1, 0 );
                    
                    // resize according the parent
                    SetWindowPos( hHwnd , HWND_BOTTOM , 0, 0, width, height, SWP_NOMOVE|SWP_NOZORDER   );
                    
                    // preselect output file if any
                    if( sVideoFile.Length > 0 )
                        SendMessage( hHwnd, WM_CAP_FILE_SET_CAPTURE_FILE, 0, sVideoFile );
                    
                    // use the real size always
                    // widht and height will bre reelaculated after a source select .. see dlg
                    {
                        // This works only because hHwnd is already set. Without scaling, the
                        // control takes the native frame size, which raises OnResize and resizes
                        // the capture window to match.
                        GetVideoSize( ref this.width, ref this.height );
                        
                        if( ! bScaleVideo )
                        {	
                            Width = (int)this.width;
                            Height = (int)this.height;
                        }
                    }
                    
                    // hook events
                    fnWebCamHookUIEvents( hHwnd, this.Handle  );
                    
                    // The stored preference is applied last, so it wins over the earlier default.
                    if( previewMode )
                        SendMessage( hHwnd, WM_CAP_SET_PREVIEW, 1, 0 );
                    else
                        SendMessage( hHwnd, WM_CAP_SET_PREVIEW, 0, 0 );
                    
                    SendMessage( hHwnd, WM_CAP_SET_PREVIEWRATE, previewRate, 0 );
                }
                else 
                {	// error
                    // destroy the window
                    ClosePreviewWindow();
                }
            }
        }
        /// <summary>
        /// Disconnects the driver before destroying the window; resetting hHwnd makes every guard
        /// treat the control as disconnected, and a second call does nothing.
        /// </summary>
        public void ClosePreviewWindow()
        {
            if( hHwnd != IntPtr .Zero )
            {
                SendMessage(hHwnd, WM_CAP_DRIVER_DISCONNECT, iDevice, 0);
                DestroyWindow( hHwnd );
                hHwnd = IntPtr .Zero;
            }
        }

        /// <summary>
        /// Replaces the clipboard contents. If no bitmap is found there afterwards, nothing is
        /// saved or shown and no error is raised. Clipboard access needs an STA thread. Without a
        /// connection nothing is done.
        /// </summary>
        public void SaveBmp(string sFile)
        {
            if( hHwnd == IntPtr.Zero )
                return;
            // take snapshot, get it from the clipboard, save is as to a file
            // take snapshot
            SendMessage( hHwnd, WM_CAP_EDIT_COPY, 0, 0 );
            IDataObject data = Clipboard .GetDataObject();
            if( data.GetDataPresent( typeof( System .Drawing .Bitmap ) ) )
            {
                System .Drawing .Image img = ( System .Drawing .Image ) data.GetData( typeof( System .Drawing .Bitmap ) );
                // The snapshot is shown in this PictureBox as well as written to sFile as BMP.
                this .Image = img;
                img .Save( sFile , System .Drawing .Imaging .ImageFormat .Bmp );
            }
        }  

        /// <summary>
        /// Asks for driver indices 0, 1, 2… until capGetDriverDescriptionA fails, growing the array
        /// by one each time. With two drivers, the third call fails and a 2-element array is
        /// returned. No index is skipped, so array position equals driver index. The result is null
        /// when no driver answers.
        /// </summary>
        public static string[] LoadDeviceList()
        {
            System.Text.StringBuilder tmpDevName = null;
            System.Text.StringBuilder tmpDevDesc = null;

            string[] strTemp = null;

            string strDevName = (new string(' ',100));
            string strDevDesc = (new string( ' ',100 ));	
            bool resCapGetDriverDescriptionA;
            short cnt = 0;
            do
            {
                tmpDevName = new System.Text.StringBuilder(100);
                tmpDevDesc = new System.Text.StringBuilder(100);
                
                // get driver info
                resCapGetDriverDescriptionA = capGetDriverDescriptionA(
                    cnt,
                    tmpDevName ,100,
                    tmpDevDesc, 100 );
                
                // The loop ends only here; the while condition is always true once this line is
                // passed.
                if( ! resCapGetDriverDescriptionA)
                    // it fails when no more devices are available
                    break;

                strDevName =tmpDevName .ToString() ;
                strDevDesc = tmpDevDesc .ToString() ;
                
                int nsz;
                if( strTemp == null )
                {
                    nsz = 0 ;
                    strTemp =  new string[ 1 ];
                }
                else
                {
                    nsz = strTemp .Length;
                    string[] strTempTmp = new string[ nsz + 1 ];
                    for( int i=0;i<nsz;i++)
                        strTempTmp[i] = strTemp[ i ];

                    strTemp = strTempTmp;
                }
                
                // The name is trimmed, then a space and the second buffer's text (the lpszVer
                // parameter) are appended.
                strTemp[nsz] = strDevName.Trim() + " " + strDevDesc;
                cnt ++;
            }while( resCapGetDriverDescriptionA );
            return strTemp;
        }
        #endregion
    }

	#endregion

}
