/*
 * Wraps the system on-screen keyboard as a performer object that gives the host application five
 * properties, two events (Show, Hide) and six methods, and carries them out on a frmOSK window
 * that takes the keyboard's own window as a child. The static constructor fills the shared English
 * name tables first and then builds the localized message groups from them, so those steps must
 * stay in that order. Each instance builds its property descriptors and event objects in Init,
 * which both the public and the serialization constructors call. DO dispatches actions by method
 * ID. loadOSK creates the host form on demand and reparents the keyboard window into it, and
 * property writes flow through setProperty into OnPropertyChange, which pushes the stored values
 * onto the live form.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;              // for StringBuilder type referenced in functions for Winapi's
using System.IO;
using System.Resources ;
using System.Windows.Forms;
using System.Runtime.Serialization;
using CyvoLix;

namespace EPOSK
{
	/// <summary>
	/// Callback shape for EnumWindows: returning true keeps the enumeration going.
	/// </summary>
	public delegate bool WndCallBack(IntPtr hwnd, int lParam);

	/// <summary>
	/// Summary description for OnScreenKeys.
	/// </summary>
	[Serializable]
	public class OnScreenKeys : IPerformer, Iepid, IProperties, IForAppOnly, IUIResource, ISerializable
	{
		#region API definition
		public const int SW_SHOW = 5;			// show a normal window
		public const int SWP_NOZORDER = 0x0004; 
		public const int SWP_NOACTIVATE = 0x0010;	
		public const int SWP_NOSIZE = 0x01; 
		public const int SWP_NOMOVE = 0x0002; 
		public const int SWP_SHOWWINDOW = 0x0040; 
		public const int HWND_TOP = 0; 
		public const int HWND_BOTTOM = 1; 
		public const int SWP_ASYNCWINDOWPOS = 0x4000;		
		public const int SWP_HIDEWINDOW = 0x0080; 
		public const int SWP_NOSENDCHANGING = 0x0400; 
		public const int SWP_NOREDRAW = 0x0008; 
		public const int SWP_NOOWNERZORDER  = 0x0200; 
		public const int SWP_NOCOPYBITS                   = 0x0100; 
		public const int SWP_DEFERERASE                   = 0x2000; 
		public const int SEE_MASK_CONNECTNETDRV = 128;
		public const int SEE_MASK_NOCLOSEPROCESS = 64;


		/// <summary>
		/// Matches the Win32 RECT layout; right and bottom are edges, so a width is right - left.
		/// </summary>
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		public struct SHELLEXECUTEINFO 
		{
			public int cbSize;
			public int fMask;
			public int hwnd;
			[MarshalAs(UnmanagedType.LPWStr)]public string lpVerb;
			[MarshalAs(UnmanagedType.LPWStr)]public string lpFile;
			[MarshalAs(UnmanagedType.LPWStr)]public string lpParameters;
			[MarshalAs(UnmanagedType.LPWStr)]public string lpDirectory;
			public int nShow;
			public int hInstApp;
			public int lpIDList;
			public string lpClass;
			public int hkeyClass;
			public int dwHotKey;
			public int hIcon;
			public int hProcess;
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern uint GetWindowModuleFileName(IntPtr hWnd, System.Text.StringBuilder lpszFileName, uint cchFileNameMax);
		[DllImport("user32.Dll", EntryPoint="EnumWindows")]public static extern int EnumWindows(WndCallBack x,int y);
		[DllImport("Kernel32.Dll", EntryPoint="GetSystemDirectory")]public static extern uint  GetSystemDirectory(StringBuilder lpBuffer, uint uSize);
		[DllImport("shell32.Dll", EntryPoint="ShellExecute")]public static extern int ShellExecute(IntPtr hwnd,string lpOperation,string lpFile,string lpParameters,string lpDirectory,int nShowCmd);
		[DllImport("User32.Dll", EntryPoint="SetParent")]public static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
		[DllImport("User32.Dll", EntryPoint="GetWindowRect")]public static extern bool GetWindowRect(IntPtr hWnd,ref RECT lpRect);		
		[DllImport("User32.Dll", EntryPoint="SetWindowPos")]public static extern int SetWindowPos(IntPtr hwnd,IntPtr hWndInsertAfter,int x,int y,int cx,int cy,int wFlags);
		[DllImport("shell32.Dll", EntryPoint="ShellExecuteEx")]public static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);
		/// <summary>
		/// The four ref values go both ways: loadOSK seeds them with 0, 0, 600, 300 and afterwards
		/// reads them as the rectangle that sizes the host form.
		/// </summary>
		[DllImport("OSKUtil.dll", EntryPoint="fnOpenOSK")]public static extern IntPtr fnOpenOSK(string oskFile, string cap, ref int left, ref int top, ref int right, ref int bottom);
		/// <summary>
		/// Used below Windows XP; it returns only a handle, so loadOSK measures the window with
		/// GetWindowRect instead.
		/// </summary>
		[DllImport("OSK2k.dll", EntryPoint="fnOpenOSK2k")]public static extern IntPtr fnOpenOSK2k(string oskFile, string cap);
		#endregion

		private const short VERSION = 1;
		private const int MethodCount = 6;
		private const ushort CatID = 41;
		/// <summary>
		/// These static tables are filled once by the static constructor and shared by every
		/// instance; the text getters read the localized clsUIMessages groups, not these raw
		/// strings.
		/// </summary>
		private static string TYPENAME;
		private static string sDesc;
		private static Image DefImg;
		private static short eventCount;
		private static string[] EventNames;
		private static string[] EventDescs;
		private static clsMethod[] objMethods;
		private static string[] PROPNames;
		private static string[] PROPDescs;
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;

		/// <summary>
		/// Host form for the keyboard; null when not loaded, and loadOSK also treats a disposed
		/// form as not loaded.
		/// </summary>
		private frmOSK osk=null;
		/// <summary>
		/// Handle of the reparented keyboard window, passed to the form so its Paint handler can
		/// invalidate it.
		/// </summary>
		private IntPtr hWndOSK=IntPtr.Zero;
		private string sOSKFile="";

		private int nParentID=0;
		private Image instImg=null;
		private int nID=0;
		/// <summary>
		/// The static constructor has already set eventCount to 2 before any instance field
		/// initializer runs; slot 0 holds Show and slot 1 holds Hide.
		/// </summary>
		private IEvent[] EPevents= new IEvent[eventCount];
		private clsEPEvent eShow = new clsEPEvent(IDE_OnShow);
		private clsEPEvent eHide = new clsEPEvent(IDE_OnHide);
		
		/// <summary>
		/// Set only in design mode (RunMode false) and read through Changed.
		/// </summary>
		private bool bDirty = false;
		
		// runtime info 
		public const int IDE_OnShow = 102;
		/// <summary>
		/// IDs must stay consecutive from IDE_OnShow, because EventIDtoIndex maps an ID to its slot
		/// by subtracting IDE_OnShow.
		/// </summary>
		public const int IDE_OnHide = 103;

		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];		
			
		/// <summary>
		/// Method IDs also index objMethods and the localized method text, so they must run from 0
		/// to MethodCount-1 without gaps.
		/// </summary>
		private const int IDM_SetProp = 0;
		private const int IDM_Show = 1;
		private const int IDM_Hide = 2;
		private const int IDM_Load = 3;
		private const int IDM_Unload = 4;
		private const int IDM_AssignActs=5;
		
		/// <summary>
		/// Calls the name-table fillers before InitUIRes, which copies PROPNames, the event names
		/// and each objMethods entry into the message groups as defaults; in the reverse order
		/// objMethods[i] would still be null. It also loads the default icon from frmOSK's
		/// resources.
		/// </summary>
		static OnScreenKeys()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmOSK));
			DefImg = (Image)(resources.GetObject("picOSK.Image"));
			TYPENAME = "On-Screen Keyboard";
			sDesc = "Shows the on-screen keyboard on top of the application's pages.";
			eventCount = 2;
			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			objMethods = new clsMethod[MethodCount];
			PROPNames = new string[PropertyCount];
			PROPDescs = new string[PropertyCount];
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		public OnScreenKeys()
		{
			Init();
		}

		/// <summary>
		/// Shared by both constructors; descriptors and events must exist before the serializer
		/// loads values into them.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}
		private static void initMethodEventNames()
		{
			EventNames[0] = "Show";
			EventDescs[0] = "Occurs when the on-screen keyboard shows up.";		
			EventNames[1] = "Hide";
			EventDescs[1] = "Occurs when the on-screen keyboard hides.";		

			// Set property takes a property of this same performer (owner only, no in-place edit)
			// and a value of any type.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property","Change the property of this object",IDM_SetProp,2);		
			objMethods[IDM_SetProp].setParamDesc(0,"Property","The property to change");
			clsPropPerformerPropDesc pd = new clsPropPerformerPropDesc();
			pd.bRestrictToOwner = true;
			pd.nAttributes = (int)EnumPropertyAttributes.restrictToOwner;
			pd.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0,pd);

			objMethods[IDM_SetProp].setParamDesc(1,"Value","The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1,new clsPropertyDesc());

			objMethods[IDM_Show] = new clsMethod("Show", "Display the on-screen keyboard.", IDM_Show, 0);		
			objMethods[IDM_Hide] = new clsMethod("Hide", "Hide the on-screen keyboard.", IDM_Hide, 0);
			objMethods[IDM_Load] = new clsMethod("Load", "Load the on-screen keyboard into memory but not showing it.", IDM_Load, 0);		
			objMethods[IDM_Unload] = new clsMethod("Unload", "Unload the on-screen keyboard from the memory.", IDM_Unload, 0);		

			// AssignActions takes an event picker whose initial choice is this performer's Show
			// event (control and page 0, not writable) and an action list.
			objMethods[IDM_AssignActs] = new clsMethod("AssignActions","Assign actions to an event.",IDM_AssignActs,2);		
			objMethods[IDM_AssignActs].setParamDesc(0,"Event","The event to assign the actions to.");		
			clsEventID eid = new clsEventID();
			clsPerformer p=new clsPerformer();			// this Performer
			p.ControlID = 0; 
			p.PageID = 0;
			eid.EventID = IDE_OnShow;
			eid.EventOwner = p;
			clsPropEventDesc d = new clsPropEventDesc(0,false,eid);	
			d.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0,d);
			objMethods[IDM_AssignActs].setParamDesc(1,"Actions","The action(s) to be assigned to the event.");		

			objMethods[IDM_AssignActs].setParameterType(1,new clsPropActionsDesc(1,false,null)); 
		}

		/// <summary>
		/// Example: 102 gives 0, 103 gives 1, and 101 or 104 gives -1.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{	
			int nIndex = ID - IDE_OnShow;
			if (nIndex>=0 && nIndex<eventCount)
				return nIndex;
			else
				return -1;
		}
		public void SetEventObject(int index ,IEvent ev)
		{
			this.EPevents[index] = ev;
		}
		/// <summary>
		/// Puts the fixed event objects into their slots and sets this object as owner on those
		/// that implement IEvent2.
		/// </summary>
		private void initEvents()
		{
			EPevents[0] = eShow;
			EPevents[1] = eHide;
			foreach(IEvent e in EPevents)
			{
				IEvent2 e2 = e as IEvent2;
				if(e2!=null)
				{
					e2.Owner = this;
				}
			}
		}

		public IEvent getEventByIndex(int Index)
		{
			if (Index >= 0 && Index < EPevents.Length)
				return EPevents[Index];
			else
				return null;
		}
		/// <summary>
		/// Overwrites the shared method object's name and description with the current localized
		/// text on each call, then returns it; out of range gives null.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if (index >= 0 && index < objMethods.Length)
			{
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)index));
				return objMethods[index];
			}
			else
				return null;
		}
		/// <summary>
		/// Closes the keyboard on every mode switch, whatever bRun is.
		/// </summary>
		public void OnModeChange(bool bRun)
		{
			this.OnClosing();
		}

		#region IPerformer Members

		public void setRunData(string dataName, object data)
		{
		}

		public int ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID = value;
			}
		}

		#endregion

		#region ISerializable Members
		/// <summary>
		/// Replays the stored values onto the form after loading. The loop starts at 1, so Name is
		/// skipped, and it passes null raw data because OnPropertyChange reads the stored value
		/// itself.
		/// </summary>
		public void OnDeserialize()
		{
			bool b=false;
			for(int i=1; i< propDescs.Length; i++)
			{
				OnPropertyChange(i,null, ref b);
			}
		}
		#endregion

		#region IPerformer Members


		public IEPUIDesigner GroupOwner
		{
			get
			{
				return null;
			}
			set
			{
				
			}
		}

		public string getEventNameByID(int eventID)
		{
			int nIndex = OnScreenKeys.EventIDtoIndex(eventID);
			if (nIndex >= 0 && nIndex < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent,(ushort)nIndex);
			else
				return null;
		}

		/// <summary>
		/// Closes the form if it is still alive and drops the reference either way, so a later Show
		/// or Load builds a fresh one.
		/// </summary>
		public void OnClosing()
		{
			if(osk!=null)
			{
				if(!osk.IsDisposed)
					osk.Close();
				osk = null;
			}
		}

		public void OnLanguageChange()
		{
		}

		public string getEventDescByID(int eventID)
		{
			int nIndex = OnScreenKeys.EventIDtoIndex(eventID);
			if (nIndex >= 0 && nIndex < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc,(ushort)nIndex);
			else
				return null;
		}

		public void OnSetMethodParameter(clsMethod Method)
		{
		}

		public object getRunData(string dataName)
		{
			return null;
		}

		/// <summary>
		/// Writes the current name back through its descriptor; InstanceName returns "" when no
		/// value is stored.
		/// </summary>
		public void setDefault()
		{
			string sName = InstanceName;
			this.propDescs[ID_Name].objProperty.setProperty(sName);
			
			
		}

		/// <summary>
		/// Returns Retry for every method.
		/// </summary>
		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}

		public void OnRebindData()
		{
		}

		public short Version
		{
			get
			{
				return VERSION;
			}
		}

		public int getEventCount()
		{
			return eventCount;
		}

		public IEvent getEventByID(int eventID)
		{
			int nIndex = OnScreenKeys.EventIDtoIndex(eventID);
			if (nIndex >= 0 && nIndex < EPevents.Length)
				return EPevents[nIndex];
			else
				return null;
		}

		public int getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		/// Builds the host form on demand: a disposed form is discarded first, and nothing happens
		/// while a live one exists.
		/// </summary>
		private void loadOSK()
		{
			if(osk!=null)
			{
				if(osk.IsDisposed)
				{
					hWndOSK=IntPtr.Zero;
					osk = null;
				}
			}
			if(osk==null)
			{
				// The path is built from the system directory, with a separator added if missing.
				// If osk.exe is absent, no form is created and osk stays null, so Show and Load do
				// nothing.
				RECT r=new RECT();
				System.Text.StringBuilder lpBuffer=new System.Text.StringBuilder(600);
				GetSystemDirectory(lpBuffer,600);
				sOSKFile = lpBuffer.ToString();
				if(sOSKFile[sOSKFile.Length-1]!='\\')
					sOSKFile+="\\";
				sOSKFile+="osk.exe";
				if(File.Exists(sOSKFile))
				{
					// Seed rectangle for fnOpenOSK, which writes back the rectangle that sizes the
					// host form.
					int LL=0;int TT=0;int RR=600;int BB=300;
					// The form is shown before the native call so that its Handle exists to serve
					// as the parent.
					osk = new frmOSK();
					osk.TopMost = true;
					osk.Show();
					sOSKFile=sOSKFile.ToLower();
					// Pre-XP systems use fnOpenOSK2k and later ones use fnOpenOSK. A zero handle
					// skips the reparenting and leaves the empty form shown.
					bool l = NativeWIN32.LowerThanWinXP();
					if(l)
					{
						hWndOSK = fnOpenOSK2k(sOSKFile,this.StaticDescription);
					}
					else
					{
						hWndOSK = fnOpenOSK(sOSKFile,this.StaticDescription, ref LL, ref TT, ref RR, ref BB);
					}
					if(hWndOSK!=IntPtr.Zero)
					{
						// These flags keep the child's size and z-order and avoid activation and
						// redraw, so the call only shifts the keyboard inside the host.
						int flags = SWP_NOSIZE | SWP_NOZORDER | SWP_NOREDRAW | SWP_NOACTIVATE | SWP_NOCOPYBITS | SWP_NOOWNERZORDER | SWP_NOSENDCHANGING | SWP_DEFERERASE | SWP_ASYNCWINDOWPOS;
						if(l)
						{
							// Pre-XP example: with the keyboard at (100,200)-(700,450), the child
							// moves to (-3,-40) inside the host, and the host goes to (100,240)
							// with size 595x240.
							GetWindowRect(hWndOSK,ref r);
							SetParent(hWndOSK, osk.Handle);				
							SetWindowPos(hWndOSK, IntPtr.Zero, -3, -40, 0, 0, flags);
							osk.Location = new Point(r.left, r.top+40);
							osk.Size = new Size(r.right-r.left-5, r.bottom-r.top-10);
						}
						else
						{
							// XP and later: the rectangle comes from fnOpenOSK. If the seed values
							// come back unchanged, the host lands at (0,50) with size 595x280.
							r.left = LL;
							r.top = TT;
							r.right = RR;
							r.bottom = BB;
							SetParent(hWndOSK, osk.Handle);				
							SetWindowPos(hWndOSK, IntPtr.Zero, -3, -50, 0, 0, flags);
							osk.Location = new Point(r.left, r.top+50);
							osk.Size = new Size(r.right-r.left-5, r.bottom-r.top-20);
						}

						// Left and Top default to -1, so the computed spot is kept unless both are
						// non-negative and the form still fits on the primary screen. For example,
						// on a 1024x768 screen with a 595x280 form, Left must be below 429 and Top
						// below 488.
						int nLeft = clsProperty.ToInt(this.propDescs[ID_Left].objProperty.getCoreValue());
						int nTop = clsProperty.ToInt(this.propDescs[ID_Top].objProperty.getCoreValue());
						if(nLeft>=0 && nTop>=0)
						{
							if(nLeft<Screen.PrimaryScreen.Bounds.Width - osk.Width)
							{
								if(nTop<Screen.PrimaryScreen.Bounds.Height - osk.Height)
								{
									osk.Location=new Point(nLeft,nTop);
								}
							}
						}
						osk.hWndOSK=hWndOSK;
						osk.TopMost = true;
						osk.Refresh();
					}
				}
			}
		}
		private void resetOSK(object sender, EventArgs e)
		{
			osk = null;
		}

		/// <summary>
		/// Runs the action whose nMethodID matches one of the IDM_ constants; an unknown ID does
		/// nothing.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			switch (objAction.nMethodID)
			{
				case IDM_SetProp:
					// Parameter 0 must be both a clsPropPerformerProp and hold a clsPerformerProp
					// naming the property ID and key. The value is read from parameter 1 under
					// that key and goes through setProperty, so the form updates too.
					clsPropPerformerProp psp = objAction.methodParams[0] as clsPropPerformerProp;
					clsPerformerProp pp = objAction.methodParams[0].getValue() as clsPerformerProp;
					if(pp!=null && psp!=null)
					{
						((IProperties)this).setProperty(pp.PropertyID,pp.AdditionalID,objAction.methodParams[1].getCoreValue(pp.AdditionalID));
					}
					break;
				case IDM_Show:
					// Show loads on demand, and the event fires only if a form exists, so no Show
					// event fires when osk.exe is missing.
					this.loadOSK();
					if(osk!=null)
					{
						osk.Show();
						osk.TopMost = true;
						eShow.epHandler(this, new EventArgs());
					}
					break;
				case IDM_Hide:
					if(osk!=null)
					{
						// Hiding keeps the form alive, so the next Show reuses it without
						// reloading.
						osk.Hide();
						eHide.epHandler(this, new EventArgs());
					}
					break;
				case IDM_Load:
					this.loadOSK();
					break;
				case IDM_Unload:
					// Same teardown as OnClosing.
					if(osk!=null)
					{
						if(!osk.IsDisposed)
							osk.Close();
						osk = null;
					}
					break;
				case IDM_AssignActs:
					// Binds a task to one of this object's events. The task comes from the
					// application's global loader, called with the negated bIsTask flag and the
					// action ID; nothing happens if any lookup gives null or no loader is set.
					clsEventID eid = objAction.methodParams[0].getCoreValue() as clsEventID;
					if(eid!=null)
					{
						clsPerformerActions pa = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
						if(pa!=null)
						{
							IEvent ie = ((IPerformer)this).getEventByID(eid.EventID);
							if(ie!=null)
							{
								if(clsAppGlobals.OnLoadEventHandler!=null)
								{
									clsTask tsk = clsAppGlobals.OnLoadEventHandler(!pa.bIsTask, pa.ActionID);
									ie.getBaseEvent().setTask(tsk);
								}
							}
						}
					}
					break;
			}
		}

		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}

		#endregion

		#region Iepid Members
		public int ID
		{
			get { return nID; }
			set { nID = value; }
		}

		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,(ushort)CtrlTypeID.ExtendedControl);
				
			}
		}

		public string StaticTypeName
		{
			get { return clsAppGlobals.objUIText.GetText(objUIType,0); }
			set { TYPENAME = value;}
		}

		public Image ImageIcon
		{
			// Falls back to the shared default image loaded by the static constructor.
			get { if (instImg == null) 
					  return DefImg; 
				  else 
					  return instImg; }
			set { instImg = value; }
		}

		public string StaticDescription
		{
			get { return clsAppGlobals.objUIText.GetText(objUIType,1); }
			set { sDesc = value; }
		}

		public string InstanceName
		{
			get
			{
				object v = this.propDescs[ID_Name].objProperty.getCoreValue();
				if(v == null)
					return "";
				else
					return v.ToString();
			}
			set
			{
				// Goes through Changed, which marks the object dirty only in design mode.
				this.propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}

		}

		#endregion

		#region IProperties Members
		/// <summary>
		/// Property IDs index propDescs and the localized property text, so they must run from 0 to
		/// PropertyCount-1.
		/// </summary>
		public const short ID_Name = 0;
		public const short ID_Left = 1;
		public const short ID_Top = 2;
		public const short ID_Visible = 3;
		public const short ID_Enabled = 4;

		private const short PropertyCount = 5;
		private static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "On-Screen Keyboard Name";
			PROPNames[ID_Left] = "Left";		
			PROPDescs[ID_Left] = "Left side position";
			PROPNames[ID_Top] = "Top";	
			PROPDescs[ID_Top] = "Top side position";
			PROPNames[ID_Visible] = "Visible";		
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";
			PROPNames[ID_Enabled] = "Enabled";	
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
		}
		private void initPropertyTypes()
		{
			// Left and Top start at -1, meaning no fixed position (see loadOSK); Visible and
			// Enabled start true, and Name is read-only at run time.
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "OSK");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = (int)EnumPropertyAttributes.notForProgramming;
			propDescs[ID_Left] = new clsPropertyDesc(ID_Left, true, -1);
			propDescs[ID_Top] = new clsPropertyDesc(ID_Top, true, -1);
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, true, true);
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, true, true);
			clsProperty.AssignOwner(this);
		}
		/// <summary>
		/// Visible is not tracked: each read overwrites the stored value with the live form's
		/// visibility, or with false when no form exists. Other indexes are returned as stored, and
		/// an out-of-range index gives null.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc objPropertyDesc = null;
				if (index >= 0 && index < propDescs.Length)
				{
					objPropertyDesc = propDescs[index];
					switch(index)
					{
						case ID_Visible:
							if(this.osk!=null)
							{
								objPropertyDesc.objProperty.setProperty(osk.Visible);
							}
							else
								objPropertyDesc.objProperty.setProperty(false);
							break;
					}
				}
				return objPropertyDesc;
				
			}
		}
		
		#region GetDescObject
		public clsPropertyDesc GetDescObject(int index)
		{
			if (propDescs != null && index >= 0 && index < propDescs.Length )
			{
		        	return propDescs[index];
        		}
	        	return null ;
		}
		#endregion
		
	        #region setProperty
		/// <summary>
		/// A multi-valued property is set under key, while others ignore the key; OnPropertyChange
		/// runs only if the descriptor accepted the value.
		/// </summary>
		public void setProperty(int index,object key, object oValue)
		{
			if (index >= 0 && index < propDescs.Length)		        
			{
	        		bool ret; 
	                        if (propDescs[index].objProperty.IsMultipleValued())
					ret = propDescs[index].objProperty.setProperty(key,oValue);
				else
					ret = propDescs[index].objProperty.setProperty(oValue);

        			if (ret) 	
        			{
				        bool b = false;		
					((IProperties)this).OnPropertyChange(index,oValue, ref b);
				}
			}
		}
		#endregion

        #region Count
		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}
		#endregion

		#region getProperty
		public object getProperty(int index, object key)
		{
			// Reads through the indexer, so a Visible read reflects the live form.
			clsPropertyDesc prop = ((IProperties)this)[index];
			if (prop != null)
			{
				if (prop.objProperty.IsMultipleValued())
					return prop.objProperty.getCoreValue(key);
				else
					return prop.objProperty.getCoreValue();
			}
			return null;
		}
		#endregion
		
		#region OnPropertyChange
		/// <summary>
		/// Reads the value already stored in the descriptor and pushes it to the form if one
		/// exists. Any exception is swallowed, and in design mode the object is marked dirty
		/// whenever the stored value is non-null, even with no form.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if (index >= 0 && index < PropertyCount)
			{
				try
				{
					object v = propDescs[index].objProperty.getCoreValue();	
					if(v!=null)
					{
					
						switch (index)
						{
							case ID_Left:
								if(v!=null)
								{
									if(osk!=null)
									{
										int nLeft = clsProperty.ToInt(v);
										if(nLeft>=0)
										{
											// Example: on a screen 1280 wide with a form 595 wide,
											// the limit is 685, so Left 684 is applied and 700 is
											// ignored.
											if(nLeft<Screen.PrimaryScreen.Bounds.Width - osk.Width)
											{
												osk.Left=nLeft;
											}
										}
									}
								}
								break;
							case ID_Top:
								if(v!=null)
								{
									if(osk!=null)
									{
										int nTop = clsProperty.ToInt(v);
										if(nTop>=0)
										{
											// The vertical limit is the screen height minus the
											// form height, matching the Left check.
											if(nTop<Screen.PrimaryScreen.Bounds.Height - osk.Height)
											{
												osk.Top=nTop;
											}
										}
									}
								}
								break;
							case ID_Visible:
								if(osk!=null)
								{
									osk.Visible = clsProperty.ToBool(v);
								}
								break;
							case ID_Enabled:
								if(v!=null)
								{
									if(osk!=null)
									{
										osk.Enabled = clsProperty.ToBool(v);
									}
								}
								break;
						}
						if (!clsAppGlobals.RunMode)		
							bDirty = true;
						
					}
					
				}
				catch
				{
				}
			}
		}
		#endregion

		#region get_PropertyName
		public string GetPropertyName(int index)
		{
			if (index >= 0 && index < PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index);
			}
			return "";
		}
		#endregion

		#region get_PropertyDesc
		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,(ushort)index);
			}
			return "";
		}
		#endregion

		#region Changed
		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				// Writes take effect only in design mode; run-time changes do not mark the
				// object dirty.
				if (!clsAppGlobals.RunMode)	
					bDirty = value;
			}
		}
		#endregion

		#region SingleInstance
		public bool SingleInstance
		{
			get
			{
				return true;
			}
		}
		#endregion
		#endregion
		#region IUIResource Members

		private static void InitUIRes()
		{
			// Each group gets a count, the category ID, the type name, its own base number and a
			// title, and is seeded with the English defaults from the static tables.
			objUIType = new clsUIMessages((ushort)2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);

			objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for (ushort i = 0; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			
			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for (ushort i = 0; i < eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}
			
			objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for (ushort i = 0; i < MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}
		public IUIText[] GetUITexts()
		{
			// Returns the seven groups in a fixed order: type, properties, property descriptions,
			// events, event descriptions, methods, method descriptions.
			IUIText[] s = new IUIText[7];
			s[0] = objUIType;
			s[1] = objUIProperty;
			s[2] = objUIPropertyDesc;
			s[3] = objUIEvent;
			s[4] = objUIEventDesc;
			s[5] = objUIMethod;
			s[6] = objUIMethodDesc;
			return s;
		}
		#endregion
	
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Saving is handed to clsPerformerSerializer, and the protected constructor below uses
			// it to load.
			clsPerformerSerializer ps = new clsPerformerSerializer(this);
			ps.Save(info,context);
		}
		// This constructor is needed for serialization.
		protected OnScreenKeys(SerializationInfo info, StreamingContext context)
		{
			// Init must run before Load so the values land in descriptors and events that already
			// exist.
			Init();
			clsPerformerSerializer ps = new clsPerformerSerializer(this);
			ps.Load(info,context);
		}
		/// <summary>
		/// Lists the two native libraries used by the fnOpenOSK imports above, as a comma-separated
		/// string.
		/// </summary>
		public string DistributionFiles()
		{
			return "OSK2k.dll,OSKUtil.dll";
		}
	}
}
