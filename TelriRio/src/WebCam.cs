/*
 * Wraps the camera window inherited from WebCamWnd as a scriptable performer. Static tables of
 * property, event and method names are built once and turned into localizable UI text, while each
 * instance keeps its own property descriptors and event objects. The designer and runtime read
 * values through the indexer, which first refreshes several descriptors from the live control.
 * They write through setProperty, which updates a descriptor and then calls OnPropertyChange to
 * push the value onto the control. Actions arrive in DO, which dispatches on the method index to
 * move, resize, print, assign events or drive the camera, and serialization saves and loads
 * through clsPerformerSerializer before OnDeserialize replays the stored properties.
 */
using System;
using System.Drawing;
using CyvoLix;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace TelriRio
{
	/// <summary>
	/// Epic Performer: WebCam.
	/// </summary>
	[Serializable()]
	public class WebCam: WebCamWnd, IPerformer, Iepid, IProperties, ISerializable, CyvoLix.IUIResource, IControlAttributes
	{
		/// <summary>
		/// This constant is the serialization version.
		/// </summary>
		private const short VERSION = 1;

		/// <summary>
		/// UI Messages - Method indices;
		/// </summary>
		private const int IDM_Move = 0;
		private const int IDM_Size = 1;
		private const int IDM_Image = 2;
		private const int IDM_SetProp = 3;
		private const int IDM_Print = 4;	
		private const int IDM_AssignActs = 5;
		private const int IDM_CaptureBMP = 6;
		private const int IDM_StartAVI = 7;
		private const int IDM_StopAVI = 8;
		private const int IDM_SelectDC = 9;
		private const int IDM_AVISource = 10;
		private const int IDM_AVIFormat = 11;
		private const int IDM_Connect = 12;
		private const int IDM_Disconnect = 13;
		private const int IDM_BringUp = 14;
		/// <summary>
		/// Must stay one past the highest IDM_ index: it sizes objMethods, bounds getMethod and
		/// sets how many method texts InitUIRes registers, so a new method needs its constant, its
		/// objMethods entry and a larger count together.
		/// </summary>
		private const int MethodCount = 15;

		/// <summary>
		/// UI Messages - property indices;
		/// </summary>
		private const short ID_Name = 0;
		private const short ID_Left = 1;
		private const short ID_Top = 2;
		private const short ID_Width = 3;
		private const short ID_Height = 4;
		private const short ID_Visible = 5;
		private const short ID_Enabled = 6;
		private const short ID_Cursor = 7;
		private const short ID_BKcolor = 8;
		private const short ID_Forecolor = 9;
		private const short ID_Border = 10;
		private const short ID_SizeMode = 11;
		private const short ID_Image = 12;
		private const short ID_BKImage = 13;
		private const short ID_Menu = 14;
		private const short ID_ImageFile = 15;
		private const short ID_VideoFile = 16;
		private const short ID_Connect = 17;
		private const short ID_Device = 18;
		private const short ID_Scale = 19;
		private const short ID_PreviewRate = 20;
		private const short ID_PreviewMode = 21;
		private const short ID_VideoWidth = 22;
		private const short ID_VideoHeight = 23;
		private const short ID_ZOrder = 24;
		/// <summary>
		/// Sizes the name, description and descriptor arrays and drives the OnDeserialize loop and
		/// InitUIRes; each ID_ constant above is used directly as an array slot, so the values must
		/// stay contiguous from 0.
		/// </summary>
		private const short PropertyCount = 25;

		/// <summary>
		/// Passed to every clsUIMessages table built in InitUIRes.
		/// </summary>
		private const ushort CatID = 56; 

		/// <summary>
		/// Used as the default type text and as a table argument when InitUIRes runs in the static
		/// constructor; the StaticTypeName setter can change it later, after those tables already
		/// exist.
		/// </summary>
		private static string TYPENAME = "WebCam";
		private static string sDesc = "WebCam performer";
		private static Image DefImg = null;

		/// <summary>
		/// Sizes both the static name arrays and each instance's EPevents array; event IDs 0 to 4
		/// map one to one onto these slots through EventIDtoIndex.
		/// </summary>
		private static short eventCount = 5;
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];

		/// <summary>
		/// Shared by all instances: getMethod stamps the requesting instance as owner of the entry
		/// and of its parameter types each time it hands one out.
		/// </summary>
		private static clsMethod[] objMethods = new clsMethod[MethodCount];

		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];

		//************************************
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;
		//************************************

		private int nParentID = 0;
		private Image instImg = null;

		private int nID = 0;
		/// <summary>
		/// Slot i holds the event object for event ID i; initEvents fills it with the five handler
		/// objects below, and SetEventObject may replace a slot.
		/// </summary>
		private IEvent[] EPevents = new IEvent[eventCount];

		/// <summary>
		/// Each event object is constructed with the same number as its slot in EPevents and its
		/// event ID.
		/// </summary>
		private clsEPMouseEvent eMouseDown = new clsEPMouseEvent(0);
		private clsEPMouseEvent eMouseMove = new clsEPMouseEvent(1);
		private clsEPMouseEvent eMouseUp = new clsEPMouseEvent(2);
		private clsEPKeyEvent eKeyDown = new clsEPKeyEvent(3);
		private clsEPKeyEvent eKeyUp = new clsEPKeyEvent(4);

		private IEPUIDesigner grpOwner = null;
		/// <summary>
		/// Set only in design mode, by OnPropertyChange or the Changed setter.
		/// </summary>
		private bool bDirty = false;
		/// <summary>
		/// False until setDefault or OnDeserialize finishes; while false, a ZOrder change updates
		/// this control's own value but does not ask the form to reorder its controls.
		/// </summary>
		private bool bLoaded = false;

		/// <summary>
		/// The performer's own runtime/edit-time properties.  
		/// </summary>
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

		int zorder = 0;

		/// <summary>
		/// The order matters: InitUIRes copies the names in PROPNames, EventNames and objMethods as
		/// default texts, so both init methods must run before it. The default icon comes from the
		/// dlgWebCam resources under the key picWebCam.Image.
		/// </summary>
		static WebCam()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgWebCam));
			DefImg = (System.Drawing.Image)(resources.GetObject("picWebCam.Image"));
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		/// <summary>
		/// Init has to run before any property access, because the indexer and OnPropertyChange
		/// index into propDescs, which holds only nulls until initPropertyTypes fills it.
		/// </summary>
		public WebCam()
		{
			Init();
		}

		/// <summary>
		/// Initialization.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}

		/// <summary>
		/// Builds the shared method table. The last constructor argument matches the number of
		/// parameters each method then describes, and each parameter gets a name, a text and a
		/// typed descriptor whose value is its default. EventNames and EventDescs are filled in
		/// event-ID order, which InitUIRes relies on.
		/// </summary>
		private static void initMethodEventNames()
		{

			EventNames[0] = "MouseDown";
			EventDescs[0] = "Mouse key pressed";
			EventNames[1] = "MouseMove";
			EventDescs[1] = "Mouse moving";
			EventNames[2] = "MouseUp";
			EventDescs[2] = "Mouse key released";

			EventNames[3] = "KeyDown";
			EventDescs[3] = "Key pressed";
			EventNames[4] = "KeyUp";
			EventDescs[4] = "Key released";

			//----------------------------------------------
			objMethods[IDM_Move] = new clsMethod("Move",
				"Move it to a new position.", 
				IDM_Move, 1);
			objMethods[IDM_Move].setParamDesc(0, "Point", "The new location.");
			objMethods[IDM_Move].setParameterType(0, new clsPropPointDesc(0, false, new Point(0,0)));
			//****************************
			objMethods[IDM_Size] = new clsMethod("Size",
				"Change size.", 
				IDM_Size, 1);
			objMethods[IDM_Size].setParamDesc(0, "Size", "The new size.");
			objMethods[IDM_Size].setParameterType(0, new clsPropSizeDesc(0, false, new Size(100, 100)));
			//*****************************
			objMethods[IDM_Image] = new clsMethod("ShowImage",
				"Display image when this performer is not connected to a camera.", 
				IDM_Image, 1);
			objMethods[IDM_Image].setParamDesc(0, "Image", 
				"The image file.");
			objMethods[IDM_Image].setParameterType(0, new clsPropFileDesc(0, false, ""));
			//*****************************
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property",
				"Change the property of this object",
				IDM_SetProp, 2);
			// Parameter 0 picks one of this performer's own properties; parameter 1 is a plain
			// descriptor whose value DO reads with the chosen property's AdditionalID as key.
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc actionProp = new clsPropPerformerPropDesc();
			actionProp.bRestrictToOwner = true;
			actionProp.nAttributes = 2;
			actionProp.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, actionProp);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());


			// The five parameters are read back by position in DO: scale mode, X and Y scale
			// factors (default 1), job name and whether to use the default printer.
			objMethods[IDM_Print] = new clsMethod("Print",
				"Print the picture.", IDM_Print, 5);
			objMethods[IDM_Print].setParamDesc(0, "ScaleMode", 
				"Specify the scaling of the printing.");
			objMethods[IDM_Print].setParameterType(0, new clsPropPrintOptionDesc(0, false, enumPrintOption.Scale));
			objMethods[IDM_Print].setParamDesc(1, "XScale", 
				"If the ScaleMode is Scale, specify the width scaling of the printing.");
			objMethods[IDM_Print].setParameterType(1, new clsPropertyDesc(1, false, (double)1));
			objMethods[IDM_Print].setParamDesc(2, "YScale", 
				"If the ScaleMode is Scale, specify the height scaling of the printing."
				);
			objMethods[IDM_Print].setParameterType(2, new clsPropertyDesc(2, false, (double)1));
			objMethods[IDM_Print].setParamDesc(3, "JobName", 
				"Print job name. It will appear on the print job list");
			objMethods[IDM_Print].setParameterType(3, new clsPropertyDesc(3, false, 
				"PrintWindow"));
			objMethods[IDM_Print].setParamDesc(4, "DefaultPrinter", 
				"True: printing using default printer; False: let user select printer.");
			objMethods[IDM_Print].setParameterType(4, new clsPropBoolDesc(4, false, true));

			//****************************
			objMethods[IDM_AssignActs] = new clsMethod("AssignActions",
				"Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The event parameter defaults to event ID 0 of a placeholder owner whose control and
			// page IDs are 0, and it is marked not writable.
			clsEventID eid = new clsEventID();
			clsPerformer owner = new clsPerformer();
			owner.ControlID = 0; owner.PageID = 0;
			eid.EventID = 0; eid.EventOwner = owner;
			clsPropEventDesc ed = new clsPropEventDesc(0, false, eid);
			ed.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, ed);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, 
				new clsPropActionsDesc(1, false, null));

			//****************************
			objMethods[IDM_CaptureBMP] = new clsMethod("CaptureImage",
				"Capture camera image and save it to a bitmap file. The ImageFile property determines the file name to be used.", 
				IDM_CaptureBMP, 0);

			// The remaining methods take no parameters and DO forwards each to an inherited camera
			// routine. CaptureImage reads ImageFile when it runs, while the video file is handed
			// to the camera window whenever VideoFile changes.
			objMethods[IDM_StartAVI] = new clsMethod("StartCaptureVideo",
				"Start capturing video to an AVI file. The VideoFile property determines the file name to be used.",
				IDM_StartAVI, 0);
			objMethods[IDM_StopAVI] = new clsMethod("StopCaptureVideo",
				"Stop video-capturing. The captured video is saved in a file indicated by VideoFile property.",
				IDM_StopAVI, 0);
			objMethods[IDM_SelectDC] = new clsMethod("SelectVideoDevice",
				"Select video capturing device.", IDM_SelectDC, 0);
			objMethods[IDM_AVISource] = new clsMethod("VideoSource",
				"Adjust video source properties.", IDM_AVISource, 0);
			objMethods[IDM_AVIFormat] = new clsMethod("VideoFormat",
				"Adjust video format.", IDM_AVIFormat, 0);
			objMethods[IDM_Connect] = new clsMethod("Connect",
				"Connect to a selected video capture device.", IDM_Connect, 0);
			objMethods[IDM_Disconnect] = new clsMethod("Disconnect",
				"Disconnect to selected video capture device.", IDM_Disconnect, 0);
			objMethods[IDM_BringUp] = new clsMethod("BringToFront",
				"Bring this control to the front of all other controls.", IDM_BringUp, 0);

		}


		/// <summary>
		/// Maps event IDs 0 to 4 onto the same slot numbers and returns -1 for anything else, which
		/// callers treat as not found; a new event needs a case here as well as a slot in EPevents.
		/// </summary>
		public static int EventIDtoIndex(int ID) 
		{
			switch(ID)
			{
				case 0: return 0;
				case 1: return 1;
				case 2: return 2;
				case 3: return 3;
				case 4: return 4;
			}
			return -1;
		}
		/// <summary>
		/// Fills EPevents and subscribes each object's handler to the matching control event, so
		/// mouse and key input on the camera window reaches the performer's event objects. It runs
		/// once per instance through Init.
		/// </summary>
		private void initEvents() 
		{
			EPevents[0] = eMouseDown;
			EPevents[1] = eMouseMove;
			EPevents[2] = eMouseUp;
			EPevents[3] = eKeyDown;
			EPevents[4] = eKeyUp;

			MouseDown += new MouseEventHandler(eMouseDown.epMouseHandler);
			MouseMove += new MouseEventHandler(eMouseMove.epMouseHandler);
			MouseUp += new MouseEventHandler(eMouseUp.epMouseHandler);
			KeyDown += new KeyEventHandler(eKeyDown.epKeyHandler);
			KeyUp += new KeyEventHandler(eKeyUp.epKeyHandler);
		}


		/// <summary>
		/// Iepid Interface: assign an event object
		/// </summary>
		public void SetEventObject(int index, IEvent ev) 
		{
			// There is no bounds check, so an index outside 0 to 4 throws
			// IndexOutOfRangeException. The replacement is what getEventByIndex and getEventByID
			// return, while the control's mouse and key events stay subscribed to the handlers
			// wired in initEvents.
			EPevents[index] = ev;
		}


		//*********************************************************
		//*    IPerformer Interface
		//*********************************************************
		/// <summary>	
		/// Serialize performer: version number
		/// </summary>
		public short Version { get { return VERSION; } }

		/// <summary>	
		/// Parent's ID
		/// </summary>
		public int ParentID { get { return nParentID; } 
								set { nParentID = value; } 
		}

		/// <summary>
		/// Re-applies the Image and BackgroundImage properties by replaying OnPropertyChange for
		/// them, which reloads both pictures from their stored file values.
		/// </summary>
		public void OnLanguageChange()
		{
			bool b = false;
			((IProperties)this).OnPropertyChange(ID_Image, null, ref b);
			((IProperties)this).OnPropertyChange(ID_BKImage, null, ref b);
		}

		/// <summary>
		/// Set the initial/default values
		/// </summary>
		public void setDefault() 
		{
			// Copies the current instance name into the Name descriptor and marks the instance
			// loaded, so ZOrder changes made after this point reorder the form's controls.
			string s = ((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(s);
			bLoaded = true;
		}


		/// <summary>
		/// Serialization callback.  
		/// </summary>
		public void OnDeserialize()
		{
			try 
			{
				bool bReload = false;
				// The loop starts at 1 so Name (index 0) is not reapplied. It skips Connect: the
				// CameraDevice after it connects. Each call has its own catch, so one failing
				// property does not stop the rest.
				for(int i=1; i<PropertyCount ; i++) {
					if (i == ID_Connect) continue;
					((IProperties)this).OnPropertyChange(i, null, ref bReload);
				}

				// Set only after the loop, so the ZOrder replay inside it updates the stored value
				// without asking the form to reorder; a failure before this line leaves bLoaded
				// false.
				bLoaded = true;
			}
			catch{}
		}

		/// <summary>
		///  Put a run-time data
		/// </summary>
		public void setRunData(string dataName, object data)
		{
		}
		/// <summary>
		///  Get a run-time data
		/// </summary>
		public object getRunData(string dataName)
		{
			// No run-time data is kept, so this returns null for every name, and setRunData
			// ignores what it is given.
			return null;
		}
		/// <summary>
		///  Mode has changed.  RunMode = True -> run mode; RunMode = False -> design mode.
		/// </summary>
		public void OnModeChange(bool bRun)
		{
		}
		/// <summary>
		///  The program is closing..  
		/// </summary>
		public void OnClosing()
		{
			// Closes the camera preview window on shutdown; DO's Disconnect action calls the same
			// method.
			ClosePreviewWindow();
		}
		/// <summary>
		///  Rebind any data variables.  This is called when loading from a file.  
		/// </summary>
		public void OnRebindData()
		{
		}
		/// <summary>
		/// The form designer holding this control asks for a reference to itself.
		/// </summary>
		public IEPUIDesigner GroupOwner 
		{
			get { return grpOwner; }
			set 
			{
				grpOwner = value;
			}
		}
		/// <summary>
		/// Method's Interface: method(action) count
		/// </summary>
		public int getMethodCount() { return MethodCount; }
		/// <summary>
		/// Method's Interface: method(action) information
		/// </summary>
		public clsMethod getMethod(int index)
		{
			// Because objMethods is shared, the entry is re-stamped on every call. Its owner and
			// each parameter type's owner are set to this instance, and its name and description
			// are refreshed from the localized method tables. The returned object is the same one
			// another instance's call will re-stamp, and an out-of-range index gives null.
			if (index >= 0 && index < MethodCount) 
			{
				objMethods[index].owner = this;
				for(int i=0; i<objMethods[index].ParamCount; i++) {
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index];
			}
			return null;
		}

		/// <summary>
		/// Method's Interface: Set method action parameters.
		/// </summary>
		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			// Only the ShowImage action gets its own editor, a file picker titled with the
			// instance name. If the user confirms, the chosen file becomes parameter 0 and OK is
			// returned; a cancelled picker or any other method returns Retry.
			System.Windows.Forms.OpenFileDialog dlg;

			switch(objAct.nMethodID)
			{
				case IDM_Image:
					dlg = new OpenFileDialog();
					dlg.Filter = "Images" + "|" + "*.bmp;*.gif;*.jpg";
					dlg.Title = ((Iepid)this).InstanceName;
					if (clsAppGlobals.ShowModule(dlg, null) == DialogResult.OK)
					{
						objAct.methodParams[0].setProperty(dlg.FileName);
						return DialogResult.OK;
					}
					break;
			}
			return DialogResult.Retry;
		}

		/// <summary>
		/// Method's Interface: Call this function when the action(or method) parameter
		///						has a path name and a file in that path has been renamed.
		/// </summary>
		public void OnSetMethodParameter(clsMethod Method)
		{
		}



		/// <summary>
		/// Perform the assigned action
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			// The outer catch reports any exception through clsAppGlobals.NotifyException. The
			// Move, Size and image-load steps have their own catches that end the case silently,
			// so a bad parameter there is not reported.
			try 
			{
				string sImageFile;

				switch(objAction.nMethodID)
				{
					case IDM_Move:
						try 
						{
							// getCoreValue must yield a boxed Point; any other type fails the cast
							// and the move is skipped.
							Point pt = (Point)objAction.methodParams[0].getCoreValue();
							Location = pt;
							Refresh();
						}
						catch{ break;}
						break;
					case IDM_Size:
						try 
						{
							Size sz = (Size) objAction.methodParams[0].getCoreValue();
							Size = sz;
						}
						catch{ break;}
						break;

					case IDM_Image:
						// A null or empty file name clears the picture. A name is resolved through
						// clsPropFile.GetFilePath before loading, and a load failure leaves the
						// current picture in place.
						sImageFile = objAction.methodParams[0].getCoreValue() as string;
						if (sImageFile != null) 
						{
							if (sImageFile.Length > 0)
							{
								try
								{
									Image = Image.FromFile(clsPropFile.GetFilePath(sImageFile));
								}
								catch{break;}
							}
							else
							{
								Image = null;
							}
						}
						else
						{
							Image = null;
						}

						break;

					case IDM_SetProp:
					{
						// Both checks must pass: parameter 0 has to be a clsPropPerformerProp
						// holding a clsPerformerProp. The value is then read from parameter 1
						// keyed by AdditionalID and routed through setProperty, so both the
						// descriptor and the control are updated.
						clsPropPerformerProp pvp = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp pr = objAction.methodParams[0].getValue() as clsPerformerProp;
						if  (pr != null && pvp != null) 
						{
							((IProperties)this).setProperty(pr.PropertyID, pr.AdditionalID,
								objAction.methodParams[1].getCoreValue(pr.AdditionalID));
						}
						break;
					}
					case IDM_Print:
					{
						ushort flag = 2;
						// The option and scale factors come from parameters 0 to 2 and are
						// converted with the clsProperty helpers; the window is printed through
						// its handle.
						ushort option = (ushort)clsPropPrintOption.ToPrintOption(objAction.methodParams[0].getCoreValue());
						double sx = clsProperty.ToDouble(objAction.methodParams[1].getCoreValue());
						double sy = clsProperty.ToDouble(objAction.methodParams[2].getCoreValue());
						string sJobName = clsProperty.ToString(objAction.methodParams[3].getCoreValue().ToString());
						bool bDefaultPrinter = clsProperty.ToBool(objAction.methodParams[4].getCoreValue());
						// Any nonzero result is thrown and then reported by the outer catch.
						ushort result = dibapi.DLLPrintWindow(Handle,flag, option, sx, sy,sJobName,bDefaultPrinter);
						if (result != 0)
						{
							throw new Exception("printing returned "+result);
						}

						break;
					}
					case IDM_AssignActs:
					{
						// Nothing happens unless the event parameter, the actions parameter, the
						// event lookup and the global OnLoadEventHandler are all present. The
						// handler is given the negated bIsTask flag and the action ID, and the
						// task it returns is attached to the event's base event.
						clsEventID evid = objAction.methodParams[0].getCoreValue() as clsEventID;

						if (evid != null) 
						{
							clsPerformerActions pv = objAction.methodParams[1].getCoreValue() 
								as clsPerformerActions;
							if (pv != null) 
							{
								IEvent ev = ((IPerformer)this).getEventByID(evid.EventID);
								if(ev != null)
								{
									if (clsAppGlobals.OnLoadEventHandler != null)
									{
										clsTask tsk = clsAppGlobals.OnLoadEventHandler(!pv.bIsTask, pv.ActionID);
										ev.getBaseEvent().setTask(tsk);
									}
								}
							}
						}
						break;
					}

					case IDM_CaptureBMP:
						// The file name is read from the ImageFile descriptor at call time and
						// resolved through GetFilePath before SaveBmp is called; with no change it
						// is the default set in initPropertyTypes.
						sImageFile = clsProperty.ToString(propDescs[ID_ImageFile].objProperty.getCoreValue());
						sImageFile = clsPropFile.GetFilePath(sImageFile);
						SaveBmp(sImageFile);
						break;
					case IDM_StartAVI:
						StartCapture();
						break;
					case IDM_StopAVI:
						StopCapture();
						break;
					case IDM_SelectDC:
					{
						// The containing form found by FindForm is passed to the device selection
						// routine; FindForm gives null when the control is not on a form.
						Form parentForm = FindForm();
						SelectDevice(parentForm);
						break;
					}
					case IDM_AVISource:
						SelectVideoSource();
						break;
					case IDM_AVIFormat:
						SelectVideoFormat();
						break;
					// Connect and Disconnect map to opening and closing the preview window.
					case IDM_Connect:
						OpenPreviewWindow();
						break;
					case IDM_Disconnect:
						ClosePreviewWindow();
						break;

					case IDM_BringUp:
						BringToFront();
						break;
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}


		/// <summary>
		/// Event Interface: event count
		/// </summary>
		public int getEventCount() { return eventCount; }

		public IEvent getEventByIndex(int Index)
		{
			// Indexes EPevents directly, so index and event ID coincide here; out-of-range indices
			// give null.
			if (Index >= 0 && Index < EPevents.Length)
				return EPevents[Index];
			return null;
		}
		/// <summary>
		/// Event Interface: get an event by ID
		/// </summary>
		public IEvent getEventByID(int eventID)
		{
			// Converts the ID through EventIDtoIndex, whose -1 for unknown IDs fails the bounds
			// check and yields null.
			int i = EventIDtoIndex(eventID);
			if (i >= 0 && i < EPevents.Length)
				return EPevents[i];
			return null;
		}

		/// <summary>
		/// Event Interface: event name
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			// Names and descriptions come from the localized tables. EventNames and EventDescs
			// only supply the defaults and bound the index, and unknown IDs give an empty string.
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
			return "";
		}
		/// <summary>
		/// Event Interface: event description
		/// </summary>
		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
			return "";
		}
		/// <summary>
		/// IepUI Interface: static UI display name.
		/// </summary>
		public string StaticTypeName 
		{ 
			// The getter returns localized entry 0 of the type table; the setter only assigns
			// TYPENAME and does not touch the table the getter reads.
			get { return clsAppGlobals.objUIText.GetText(objUIType, 0); }  
			set {TYPENAME = value;} 
		}

		/// <summary>
		/// IepUI Interface: static UI display name.
		/// </summary>
		public string StaticCategory { get { return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 2/*Performer*/); } }

		/// <summary>
		/// IepUI Interface: parent Category name for tooltip display.
		/// </summary>
		public string StaticParentCategory { get { return ""; } }

		/// <summary>
		/// IepUI Interface: static UI description.
		/// </summary>
		public string StaticDescription {		
			// Entry 1 of the type table holds the description; as with StaticTypeName, the setter
			// writes only the static field.
			get { return clsAppGlobals.objUIText.GetText(objUIType, 1); } 
			set { sDesc = value; }}

		/// <summary>
		/// IepUI Interface: static UI 16x16 image.
		/// </summary>
		public Image ImageIcon {		
			get 
			{ 
				// An image set on this instance takes precedence over the shared default loaded in
				// the static constructor.
				if (instImg != null) return instImg;
				return DefImg;
			} 
			set { instImg = value; }}

		/// <summary>
		/// IepUI Interface: per instance UI display name.
		/// </summary>
		public string InstanceName {		get 
											{ 
												// Reads the Name descriptor, mapping a null value to
												// an empty string; setting it also marks the
												// performer changed, which only takes effect in
												// design mode.
												object o = propDescs[ID_Name].objProperty.getCoreValue();
												if (o == null) return "";
												return o.ToString();
											} 
								set {
										propDescs[ID_Name].objProperty.setProperty(value);
										((IProperties)this).Changed = true;
									}
		}

		/// <summary>
		/// IepUI Interface: unique performer id.
		/// </summary>
		public int ID { get { return nID; } set { nID = value; } }

		/// <summary>
		/// It initializes the property name table.  
		/// </summary>
		private static void initPropertyNames()
		{
			// Fills the default English names and descriptions by ID_ slot. The assignments are
			// not in index order, but every slot from 0 to PropertyCount - 1 must be set because
			// InitUIRes copies each one.
			PROPNames[ID_Name] = "Name"; 
			PROPDescs[ID_Name] = "WebCam name";
			PROPNames[ID_Cursor] = "Cursor"; 
			PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the object";
			PROPNames[ID_Left ] = "Left"; 
			PROPDescs[ID_Left ] = "Left side position";
			PROPNames[ID_Top ] = "Top";
			PROPDescs[ID_Top ] = "Top side position";
			PROPNames[ID_Width] = "Width"; 
			PROPDescs[ID_Width] = "Width";
			PROPNames[ID_Height] = "Height"; 
			PROPDescs[ID_Height] = "Height";
			PROPNames[ID_BKcolor ] = "BackColor";
			PROPDescs[ID_BKcolor ] = "Background color";
			PROPNames[ID_Forecolor] = "ForeColor";
			PROPDescs[ID_Forecolor] = "Fore color";

			PROPNames[ID_Border] = "BorderStyle";
			PROPDescs[ID_Border] = "Border style";
			PROPNames[ID_SizeMode] = "SizeMode";
			PROPDescs[ID_SizeMode] = "Determines image placement and sizing.";
			PROPNames[ID_Image] = "Image";
			PROPDescs[ID_Image] = "Image to be displayed when it is not connected to a camera.";
			PROPNames[ID_BKImage] = "BackgroundImage";
			PROPDescs[ID_BKImage] = "Background image";
			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";

			PROPNames[ID_Menu] = "Menu";
			PROPDescs[ID_Menu] = "The context menu associated with it.";

			PROPNames[ID_ImageFile] = "ImageFile";
			PROPDescs[ID_ImageFile] = "The file name and path for saving captured image.";

			PROPNames[ID_VideoFile] = "VideoFile";
			PROPDescs[ID_VideoFile] = "The file name and path for saving captured video.";
			PROPNames[ID_Connect] = "Connect";
			PROPDescs[ID_Connect] = "Gets/sets a value indicating this performer is connected to a camera or not.";
			PROPNames[ID_Device] = "CameraDevice";
			PROPDescs[ID_Device] = "This property indicates the camera to be used.";
			PROPNames[ID_Scale] = "Scale";
			PROPDescs[ID_Scale] = "If this property is True, the camera video is stretched to the size of this performer; if this property is False, the video size is not changed.";
			PROPNames[ID_PreviewRate] = "PreviewRate";
			PROPDescs[ID_PreviewRate] = "Rate, in milliseconds, at which new frames are captured and displayed. The preview mode uses substantial CPU resources. Applications can disable preview or lower the preview rate when another application has the focus.";
			PROPNames[ID_PreviewMode] = "PreviewMode";
			PROPDescs[ID_PreviewMode] = "Indicates the preview mode is enabled or not. The preview mode uses substantial CPU resources. Applications can disable preview or lower the preview rate when another application has the focus. ";


			PROPNames[ID_VideoWidth] = "VideoWidth";
			PROPDescs[ID_VideoWidth] = "This is the original video width.";
			PROPNames[ID_VideoHeight] = "VideoHeight";
			PROPDescs[ID_VideoHeight] = "This is the original video height.";

			PROPNames[ID_ZOrder] = "Z-Order";
			PROPDescs[ID_ZOrder] = "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";
		}

		/// <summary>
		/// It initializes the property descriptor.  
		/// </summary>
		private void initPropertyTypes()
		{
			// Creates this instance's descriptors with their default values. The descriptor type
			// decides how the value is edited and converted, and each descriptor carries its own
			// ID_ index so it matches its slot. The Name descriptor is read-only at run time.
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;

			propDescs[ID_Cursor] = new clsPropCursorDesc(ID_Cursor, true, new EPCursor());

			propDescs[ID_Left ] = new clsPropertyDesc(ID_Left, true, 0);
			propDescs[ID_Top ] = new clsPropertyDesc(ID_Top, true, 0);
			propDescs[ID_Width] = new clsPropertyDesc(ID_Width, true, 100);
			propDescs[ID_Height] = new clsPropertyDesc(ID_Height, true, 100);
			propDescs[ID_BKcolor] = new clsEPcolorDesc(ID_BKcolor, true, Color.White); 
			propDescs[ID_Forecolor] = new clsEPcolorDesc(ID_Forecolor, true, 0); 
			propDescs[ID_Border] = new clsPropBorderStyleDesc(ID_Border, false, BorderStyle.Fixed3D);
			propDescs[ID_SizeMode] = new clsPropSizeModeDesc(ID_SizeMode, false, 0); 
			propDescs[ID_Image] = new clsPropFileDesc(ID_Image, false, "");
			((clsPropFileDesc)propDescs[ID_Image]).sTitle = "Select image";
			((clsPropFileDesc)propDescs[ID_Image]).sFilter = "All" + "|" + "*.bmp;*.jpg;*.gif" + "|" +
				"Bitmap" + "|" + "*.bmp" + "|" +
				"Jpeg" + "|" + "*.jpg"     + "|" +
				"Gif" + "|" + "*.gif";
			propDescs[ID_BKImage] = new clsPropFileDesc(ID_BKImage, false, "");
			((clsPropFileDesc)propDescs[ID_BKImage]).sTitle = "Select background image";
			((clsPropFileDesc)propDescs[ID_BKImage]).sFilter = "All" + "|" + "*.bmp;*.jpg;*.gif" + "|" +
				"Bitmap" + "|" + "*.bmp" + "|" +
				"Jpeg" + "|" + "*.jpg"     + "|" +
				"Gif" + "|" + "*.gif";
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, true, true);
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, true, true);
			propDescs[ID_Menu] = new clsPropMenuPerformerDesc(ID_Menu, false, null); 

			//---------------------------------------------------
			propDescs[ID_ImageFile] = new clsPropFileDesc(ID_ImageFile, false, "c:\\webCam1.bmp");
			((clsPropFileDesc)propDescs[ID_ImageFile]).sTitle = "Select image file";
			((clsPropFileDesc)propDescs[ID_ImageFile]).sFilter = "Bitmap" + "|" + "*.bmp;";
			propDescs[ID_VideoFile] = new clsPropFileDesc(ID_VideoFile, false, "c:\\webcamCap.avi");
			((clsPropFileDesc)propDescs[ID_VideoFile]).sTitle = "Select video file";
			((clsPropFileDesc)propDescs[ID_VideoFile]).sFilter = "Video" + "|" + "*.avi;";
			// Connect defaults to false, so a new performer starts without a camera link.
			propDescs[ID_Connect] = new clsPropBoolDesc(ID_Connect, false, false);
			propDescs[ID_Device] = new PropWebCamDesc(ID_Device, false, null);
			propDescs[ID_Scale]   = new clsPropBoolDesc(ID_Scale, false, false);
			// PreviewRate defaults to 66, in the milliseconds its description names; PreviewMode
			// defaults to true but is only applied to the camera in run mode.
			propDescs[ID_PreviewRate] = new clsPropertyDesc(ID_PreviewRate, false, 66);
			propDescs[ID_PreviewMode] = new clsPropBoolDesc(ID_PreviewMode, false, true);
			// VideoWidth and VideoHeight are read-only in both modes. The indexer overwrites them
			// from the inherited width and height values on every read, so their 100 defaults only
			// show until then.
			propDescs[ID_VideoWidth] = new clsPropertyDesc(ID_VideoWidth, true, 100);
			propDescs[ID_VideoWidth].bReadOnly = true;
			propDescs[ID_VideoWidth].bRuntimeReadOnly = true;
			propDescs[ID_VideoHeight] = new clsPropertyDesc(ID_VideoHeight, true, 100);
			propDescs[ID_VideoHeight].bReadOnly = true;
			propDescs[ID_VideoHeight].bRuntimeReadOnly = true;
			propDescs[ID_ZOrder] = new clsPropertyDesc(ID_ZOrder, false,0);

			clsProperty.AssignOwner(this);
		}

		/// <summary>
		/// IepUI Interface: Property count
		/// </summary>
		public int Count { get { return PropertyCount; } }

		/// <summary>
		/// IepUI Interface: Display name for property at index.
		/// </summary>
		public string GetPropertyName(int index)
		{
			if (index >= 0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}

		/// <summary>
		/// IepUI Interface: Description for property at index.
		/// </summary>
		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}

		/// <summary>
		/// IepUI Interface: accesser for property at index. (get only; no set)
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc p = null;
				// Before returning a descriptor, several cases copy the live control value into
				// it, so a caller sees the current position, size, colours, border, connection
				// state and video size rather than the last value set. For example, after a Move
				// action to (40, 20), reading ID_Left stores 40 in the descriptor and returns it.
				switch(index)
				{
					case ID_Name:	p = propDescs[ID_Name];
						break;
					case ID_Left:	propDescs[ID_Left].objProperty.setProperty(Location.X);
						p = propDescs[ID_Left];
						break;
					case ID_Top:	propDescs[ID_Top].objProperty.setProperty(Location.Y);
						p = propDescs[ID_Top];
						break;
					case ID_Width:	propDescs[ID_Width].objProperty.setProperty(Size.Width);
						p = propDescs[ID_Width];
						break;
					case ID_Height:  propDescs[ID_Height].objProperty.setProperty(Size.Height);
						p = propDescs[ID_Height];
						break;
					case ID_BKcolor:  propDescs[ID_BKcolor].objProperty.setProperty(BackColor);
						p = propDescs[ID_BKcolor];
						break;
					case ID_Forecolor:  propDescs[ID_Forecolor].objProperty.setProperty( ForeColor);
						p = propDescs[ID_Forecolor];
						break;
					case ID_Border:  propDescs[ID_Border].objProperty.setProperty(BorderStyle);
						p = propDescs[ID_Border];
						break;
					case ID_SizeMode:
						p = propDescs[ID_SizeMode];
						break;
					case ID_Visible:	
						// In run mode the descriptor follows the control's current Visible state.
						// In design mode the control is forced visible and the descriptor keeps
						// the stored value, which OnPropertyChange applies only at run time.
						if (clsAppGlobals.RunMode) {
							propDescs[ID_Visible].objProperty.setProperty(Visible);
						}
						else {
							Visible = true;
						}
						p = propDescs[ID_Visible];
						break;
					case ID_Enabled:	
						if (clsAppGlobals.RunMode) {
							propDescs[ID_Enabled].objProperty.setProperty(Enabled);
						}
						else {
							Enabled = true;
						}
						p = propDescs[ID_Enabled];
						break;
					case ID_Connect:
						p = propDescs[index];
						p.objProperty.setProperty(Connected);
						break;
					case ID_PreviewRate:
						p = propDescs[index];
						// Preview rate and mode are read back from the inherited fields only in
						// run mode. In design mode the stored settings are returned untouched,
						// matching OnPropertyChange, which forces preview off while designing.
						if (clsAppGlobals.RunMode) 
						{
							p.objProperty.setProperty(previewRate);
						}
						break;
					case ID_PreviewMode:
						p = propDescs[index];
						if (clsAppGlobals.RunMode) 
						{
							p.objProperty.setProperty(previewMode);
						}
						break;
					case ID_VideoWidth:
						p = propDescs[index];
						p.objProperty.setProperty(width);
						break;
					case ID_VideoHeight:
						p = propDescs[index];
						p.objProperty.setProperty(height);
						break;
					// Any other valid index returns its descriptor unchanged; an out-of-range
					// index returns null.
					default:	if (index >= 0 && index < propDescs.Length)
									p = propDescs[index];
						break;
				}
				return p;
			}
		}

		/// <summary>
		/// IepUI Interface: Gets the property object (clsPropertyDesc) at index.
		/// </summary>
		public clsPropertyDesc GetDescObject(int index)
		{
			if (propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}

		/// <summary>
		/// IepUI Interface: Updates the internal variable at index, based on the
		///         property object descriptor at that index.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			// Pushes the descriptor's current value onto the control, and rawData is not read
			// here. Every case works from the value already stored in the descriptor. Any
			// exception from a conversion or setter is swallowed, leaving the control as it was
			// for that property.
			if (index >= 0 && index < PropertyCount)
			{
				try
				{
					object oValue = propDescs[index].objProperty.getCoreValue();

					switch(index)
					{
						case ID_Cursor:
							// The cursor is only applied in run mode and when a value is stored.
							if (oValue != null && clsAppGlobals.RunMode) 
							{
								Cursor = clsPropCursor.ToEPCursor(oValue).cur;
							}
							break;
						case ID_Name:	
							break;
						case ID_Left:	
							if (oValue != null) Left = clsProperty.ToInt(oValue);
							break;
						case ID_Top:	
							if (oValue != null) Top  = clsProperty.ToInt(oValue);
							break;
						case ID_Width:	
							if (oValue != null) {
								int n = clsProperty.ToInt(oValue);
								// Zero or negative sizes are ignored, so a stored width of 0
								// leaves the current width in place.
								if (n > 0)
									Width    = n;
							}
							break;
						case ID_Height:
							if (oValue != null) {
								int n = clsProperty.ToInt(oValue);
								if (n > 0)
									Height   = n;
							}
							break;
						case ID_BKcolor:  
							if (oValue != null) BackColor	= clsProperty.ToColor(oValue);
							break;
						case ID_Forecolor:  
							if (oValue != null) ForeColor	= clsProperty.ToColor(oValue);
							break;
						case ID_Border:  
							if (oValue != null) BorderStyle   = clsPropBorderStyle.ToBorderStyle(oValue);
							break;
						case ID_SizeMode: 
							if (oValue != null) 
							{
								enumPicSizeMode md;
								md = clsPropSizeMode.ToExtPictureBoxSizeMode(oValue);
								// Extended size modes fall back to PictureBoxSizeMode.Normal and
								// the others are converted directly; the control is repainted
								// either way.
								if (clsPropSizeMode.IsExtendedMode(md))
								{
									SizeMode = PictureBoxSizeMode.Normal;
								}
								else
								{
									SizeMode = clsPropSizeMode.ToPictureBoxSizeMode(md); 
								}
								Invalidate();
							}
							break;
						case ID_Image:  
							string s;
							if (oValue != null)  
								s = oValue.ToString();
							else
								s = "";

							if (s.Length == 0) 
							{
								Image = null;
							}
							else 
							{
								// A non-empty value is resolved through GetFilePath before
								// loading; a file that fails to load leaves the previous image
								// showing with no message.
								s = clsPropFile.GetFilePath(s);
								try {
									Image = Image.FromFile(s);
								} catch {
								}
							}
							break;
						case ID_BKImage: 
							if (oValue != null) 
							{
								s = oValue.ToString();

								if (s.Length == 0) 
								{
									BackgroundImage = null;
								}
								else try
									 {
										 // The background image is loaded from the stored string
										 // as it is. A load failure is shown in a message box only
										 // in design mode and is otherwise ignored.
										 BackgroundImage = Image.FromFile(s);
									 }
									 catch (Exception ex)
									 {
										 if (clsAppGlobals.RunMode == false) 
											 MessageBox.Show(null, ex.Message, "Invalid image file", MessageBoxButtons.OK);
									 }
							}
							break;

						case ID_Visible:
							// Visible and Enabled only reach the control in run mode; together
							// with the indexer this keeps the performer visible and enabled while
							// designing.
							if (clsAppGlobals.RunMode && oValue != null) Visible = clsProperty.ToBool(oValue);
							break;
						case ID_Enabled:
							if (clsAppGlobals.RunMode && oValue != null) Enabled = clsProperty.ToBool(oValue);
							break;
						case ID_Menu:
						{
							IMenu mu = null;
							// The menu property holds a performer. Only one that implements IMenu
							// produces a context menu, and any other value, including none,
							// removes the current menu.
							clsPropPerformer pp = propDescs[ID_Menu].objProperty as clsPropPerformer;
							if (pp != null) mu = pp.Performer as IMenu;
							if (mu != null)
							{
								this.ContextMenu = (ContextMenu)mu.CreateMenus(MenuType.ContextMenu);
							}
							else 
							{
								ContextMenu = null;
							}
							Refresh();
							break;
						}
						case ID_VideoFile:
							// capture avi file
							if (oValue != null) 
							{
								// The path is resolved and handed to the camera window whenever
								// the property changes; a null value leaves the previous file in
								// place.
								s = oValue.ToString();
								s = clsPropFile.GetFilePath(s);
								SetVideoFile(s);
							}
							break;
						case ID_Connect:
						{
							// Setting Connected opens or closes the camera link.
							Connected = clsProperty.ToBool(oValue);
							break;
						}
						case ID_Device:
						{
							// Only the device index is taken from the descriptor value; in design
							// mode preview is also switched off after a device change.
							WebCamDevice Dev = PropWebCam.ToWebCamDevice(oValue);
							DeviceIndex = Dev.DeviceIndex;
							if (clsAppGlobals.RunMode == false)
								this.PreviewMode = false;
							break;
						}
						case ID_Scale:
							ScaleVideo = clsProperty.ToBool(oValue);
							break;
						case ID_PreviewRate:
							PreviewRate = clsProperty.ToInt(oValue);
							break;
						case ID_PreviewMode:
							if (clsAppGlobals.RunMode) 
							{
								PreviewMode = clsProperty.ToBool(oValue);
							}
							else 
							{
								this.PreviewMode = false;
							}
							break;
						case ID_ZOrder:
							// The new z-order is stored first. Once the performer is loaded and
							// sits on a live EPForm, the form is asked to reorder its controls.
							// This is skipped during deserialization because bLoaded is still
							// false.
							this.ZOrder = clsProperty.ToInt( propDescs[ID_ZOrder].objProperty.getCoreValue());
							if (bLoaded) {
								EPForm ef = this.FindForm() as EPForm;
								if (ef!= null && ef.IsDisposed == false) {
									ef.SetZOrders();
								}
							}
							break;
					}
					// Any change that completes without an exception while designing marks the
					// performer dirty; run-time changes never do.
					if (clsAppGlobals.RunMode == false)
						bDirty = true;
				} 
				catch{}
			}
		}


		/// <summary>
		/// IepUI Interface: Notification when parameters have changed.
		/// </summary>
		public bool Changed
		{
			get{return bDirty;}
			// Writes are ignored in run mode, so Changed cannot be set or cleared while running.
			set{if (clsAppGlobals.RunMode == false) bDirty = value;}
		}

		/// <summary>
		/// IepUI Interface: Changes the property at index with the value of key.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{                
			// Multi-valued properties store oValue under key, and single-valued ones ignore the
			// key. OnPropertyChange runs only if the descriptor reports success, so a rejected
			// value never reaches the control.
			if (index >= 0 && index < propDescs.Length) 
			{
				bool b;
				if (propDescs[index].objProperty.IsMultipleValued()) 
				{
					b = propDescs[index].objProperty.setProperty(key, oValue);
				}
				else 
				{
					b = propDescs[index].objProperty.setProperty(oValue);
				}
				if (b)
				{
					bool bReload = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref bReload);
				}
			}
		}

		/// <summary>
		/// IepUI Interface: returns an object (based on the key) for the property at the specified index.
		/// </summary>
		public object getProperty(int index, object key)
		{                
			// Reads through the indexer rather than propDescs, so live values such as position and
			// size are refreshed first; an out-of-range index gives null.
			clsPropertyDesc p = ((IProperties)this)[index];
			if (p != null)
			{
				if (p.objProperty.IsMultipleValued()) 
				{
					return p.objProperty.getCoreValue(key);
				}
				else 
				{
					return p.objProperty.getCoreValue();
				}
			}
			return null;
		}


		/// <summary>
		/// Get object data for serialization
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// All saved state goes through clsPerformerSerializer; the matching constructor below
			// loads with the same helper.
			clsPerformerSerializer si = new clsPerformerSerializer(this);
			si.Save(info, context);
		}


		protected WebCam(SerializationInfo info, StreamingContext context)
		{
			// Init must run before Load so the descriptors and event objects exist to receive the
			// stored values.
			Init();
			clsPerformerSerializer si = new clsPerformerSerializer(this);
			si.Load(info, context);
		}

		/// <summary>
		/// Initialize static UI resources
		/// </summary>
		private static void InitUIRes()
		{
			// Builds the seven localizable text tables, each sized by its count and seeded with
			// the English defaults from the static arrays; GetUITexts hands them out in the same
			// order. Running it before the name arrays are filled would seed null defaults.
			objUIType = new clsUIMessages((ushort)2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			ushort i;
			for(i=0; i<PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for(i=0; i<eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}
			objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for(i=0; i<MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}
		/// <summary>
		/// Get UI Text objects 
		/// </summary>
		public IUIText[] GetUITexts()
		{
			// Returns a new array on each call, but the tables inside are the shared static
			// instances.
			IUIText[] obj = new IUIText[7];
			obj[0] = objUIType;
			obj[1] = objUIProperty;
			obj[2] = objUIPropertyDesc;
			obj[3] = objUIEvent;
			obj[4] = objUIEventDesc;
			obj[5] = objUIMethod;
			obj[6] = objUIMethodDesc;
			return obj;
		}

		/// <summary>
		/// Holds only the number; reordering on the form happens in OnPropertyChange, which reads
		/// the value from the descriptor and assigns it here.
		/// </summary>
		public int ZOrder 
		{ 
			get {return zorder;} 
			set {zorder = value;} 
		} 

		public string DistributionFiles() 
		{
			// Returns the single file name reported for distribution with this performer.
			return "webcamutil.dll";
		}
	}

}
