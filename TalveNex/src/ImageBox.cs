/*
 * Wraps an ActiveX image-edit control in a WinForms user control and exposes it to the host as a
 * performer with 57 numbered properties, 37 methods and 14 events. The static constructor builds
 * tables shared by all instances: property, event and method names and descriptions, the method
 * definitions, and the localized text tables seeded from them. Each instance then builds its own
 * property descriptors and event objects and subscribes to the editor's events. The host reads
 * properties through the indexer, which refreshes live values from the editor, and writes them
 * with setProperty, which calls OnPropertyChange to push changes to the editor; it runs methods
 * through DO by method ID. Selections come either from the editor's own rectangle (Simple mode) or
 * from a floating selector window (Frame mode) and feed Copy, Cut and Crop, while OnDeserialize
 * replays stored properties after loading and OnClosing stops further actions.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using CyvoLix;

namespace TalveNex
{
	/// <summary>
	/// Summary description for ImageBox.
	/// </summary>
	[Serializable]
	public class ImageBox : System.Windows.Forms.UserControl, IPerformer, Iepid, IProperties, ISerializable, IUIResource, IDeserialize2, IControlAttributes
	{
		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer container is disposed only when disposing is true, but base.Dispose
			// runs in both cases and also tears down the child editor. Any exception from either
			// step is swallowed, so disposal never throws out of this method.
			try
			{
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			catch
			{
			}
		}

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The ActiveX image editor that does the display, editing, printing and saving; every
		/// property, method and event of this control is routed to or from it.
		/// </summary>
		private AxImgeditLibCtl.AxImgEdit axImgEdit1;

		/// <summary>
		/// Restores the editor's saved ActiveX state from the resource "axImgEdit1.OcxState"
		/// between BeginInit and EndInit, so the state is applied as one batch. The 154 by 149 size
		/// is replaced by the control's own size as soon as OnResize runs.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImageBox));
			this.axImgEdit1 = new AxImgeditLibCtl.AxImgEdit();
			((System.ComponentModel.ISupportInitialize)(this.axImgEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// axImgEdit1
			// 
			this.axImgEdit1.Location = new System.Drawing.Point(0, 0);
			this.axImgEdit1.Name = "axImgEdit1";
			this.axImgEdit1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axImgEdit1.OcxState")));
			this.axImgEdit1.Size = new System.Drawing.Size(154, 149);
			this.axImgEdit1.TabIndex = 0;
			// 
			// ImageBox
			// 
			this.Controls.Add(this.axImgEdit1);
			this.Name = "ImageBox";
			((System.ComponentModel.ISupportInitialize)(this.axImgEdit1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#region Data members
		/// <summary>
		/// Set by OnClosing. Once true, DO ignores every action and the property indexer stops
		/// reading live values from the editor.
		/// </summary>
		bool bClosed = false;
		/// <summary>
		/// True only after SelectionRectDrawn reports a rectangle with positive width and height.
		/// It is cleared by Clear, by the editor's Close event and by empty rectangles. While it is
		/// false, Simple-mode Copy, Crop and Cut do nothing, and so do Delete and ZoomToSelection.
		/// </summary>
		bool bHasSelection = false;
		/// <summary>
		/// Floating frame-selection window, created only in Frame selection mode at run time.
		/// createSelector opens it and closeSelector releases it; each use first checks IsDisposed
		/// because the window can be closed on its own.
		/// </summary>
		frmImgselector imgSelector = null;
		/// <summary>
		/// Last rectangle reported by SelectionRectDrawn, in the editor's coordinates.
		/// adjustSelection may shrink nSelW or nSelH to keep the fixed ratio, and a Simple-mode
		/// Crop uses nSelW and nSelH as the size of the new blank image.
		/// </summary>
		int nSelX = 0;
		int nSelY = 0;
		int nSelW = 0;
		int nSelH = 0;

		int nParentID = 0;
		/// <summary>
		/// Per-instance icon; ImageIcon falls back to the shared DefImg while this is null.
		/// </summary>
		Image instImg = null;
		/// <summary>
		/// Numeric identity of this instance. OnDeserialize and GetLinkName turn it into the
		/// editor's ImageControl name, so 7 becomes "ID7".
		/// </summary>
		int nID = 0;
		/// <summary>
		/// Event slots 0 to 13, in the same order as EventNames. initEvents fills them and
		/// getEventByIndex reads them.
		/// </summary>
		IEvent[] EPevents = new IEvent[eventCount];

		/// <summary>
		/// Each event object carries the event ID that EventIDtoIndex maps back to a slot:
		/// IDE_Click (100) lands in slot 5 and IDE_KeyPress (108) in slot 13.
		/// </summary>
		clsEPEvent eClick = new clsEPEvent(IDE_Click);
		clsEPEvent eDblClick = new clsEPEvent(IDE_DblClick);
		clsEPEvent eChkPrint = new clsEPEvent(IDE_CheckPrint);
		clsEPEvent eClose = new clsEPEvent(IDE_Close);
		clsEPEvent eError = new clsEPEvent(IDE_Error);
		clsEPEvent eState = new clsEPEvent(IDE_ReadyChange);
		clsEPEvent eScroll = new clsEPEvent(IDE_Scroll);
		clsEPEvent eSelRect = new clsEPEvent(IDE_SelectRect);
		/// <summary>
		/// Holds the per-key events. initEvents sets its BaseEventID to 1000, so an event ID of
		/// 1000 plus a key code selects that key's event.
		/// </summary>
		KeyEvents emKeyPress = new KeyEvents(IDE_KeyPress);
		/// <summary>
		/// The mouse and key events use IDs 0 to 4, the same values that getEventByID and
		/// EventIDtoIndex map straight to slots 0 to 4.
		/// </summary>
		clsEPMouseEvent eMouseDown = new clsEPMouseEvent(0);
		clsEPMouseEvent eMouseMove = new clsEPMouseEvent(1);
		clsEPMouseEvent eMouseUp = new clsEPMouseEvent(2);
		clsEPKeyEvent eKeyDown = new clsEPKeyEvent(3);
		clsEPKeyEvent eKeyUp = new clsEPKeyEvent(4);

		IEPUIDesigner grpOwner = null;
		/// <summary>
		/// Becomes true after setDefault or after OnDeserialize completes. Until then a Z-Order
		/// change only stores the value and does not ask the form to reorder its controls.
		/// </summary>
		bool bLoaded = false;
		/// <summary>
		/// Dirty flag behind Changed; it is written only in design mode.
		/// </summary>
		bool bDirty = false;
		/// <summary>
		/// One descriptor per property, indexed by the ID_ constants 0 to 56, each holding the
		/// stored value in objProperty. initPropertyTypes fills the array, and deserialization may
		/// replace entries.
		/// </summary>
		clsPropertyDesc[] propDescs=new clsPropertyDesc[PropertyCount];
		int zorder = 0;
		#endregion

		/// <summary>
		/// Runs once for all instances. The name tables and objMethods must be filled before
		/// InitUIRes copies them into the localized message tables; otherwise those defaults would
		/// be null. Static field initializers run before this body, so the arrays already exist
		/// with their sizes.
		/// </summary>
		static ImageBox()
		{
			// The default icon comes from the resources of FRMRES, not of ImageBox, under the key
			// "picImg.Image".
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (System.Drawing.Image)(resources.GetObject("picImg.Image"));
			TYPENAME = "ImageBox";
			sDesc = "Displays, edits, prints and saves image files.";
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		/// <summary>
		/// Instance set-up lives in Init so the deserialization constructor can share it.
		/// </summary>
		public ImageBox()
		{
			// This call is required by the Windows.Forms Designer.
			Init();
		}
		/// <summary>
		/// InitializeComponent must run first because it creates axImgEdit1, whose events
		/// initEvents subscribes to. initPropertyTypes must run before any property access, because
		/// propDescs starts as an array of nulls.
		/// </summary>
		void Init()
		{
			InitializeComponent();
	
			initPropertyTypes();
			initEvents();
		}
		// Initialization of method and event names for debug purposes.
		static void initMethodEventNames()
		{
			// These slots must stay aligned with EPevents in initEvents and with EventIDtoIndex:
			// slots 0 to 4 are the mouse and key events, and slots 5 to 13 correspond to IDE_Click
			// through IDE_KeyPress. The strings are only the defaults for objUIEvent and
			// objUIEventDesc; callers read the localized text.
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
			EventNames[5] = "Click";
			EventDescs[5] = "The user clicks on the image.";
			EventNames[6] = "DoubleClick";
			EventDescs[6] = "The user double-clicks on the image.";
			EventNames[7] = "CheckPrint";
			EventDescs[7] = "This event occurs when a print operation requests whether it should cancel or continue printing.  The value of the CancelPrinting property provides the event with the desired response. The CheckPrinting event fires at the beginning of a print operation and after each page is printed.  The default is to continue printing. Before you can use the CancelPrinting property and the CheckPrinting event, the AllowCancelPrinting property must be set to True.";
			
			EventNames[8] = "Close";
			EventDescs[8] = "This event occurs when one of the following methods is invoked: Clear, ShowBlank.";
			EventNames[9] = "Error";
			EventDescs[9] = "This event occurs when a non-expected error is encountered (such as an error condition that occurs during painting, after a mouse click, etc.).";
			EventNames[10] = "StateChange";
			EventDescs[10] = "This event occurs when the state of the control has changed.  When it fires, check the ReadyState property to ascertain the readiness state of the control. This event is useful when the Filename property is set to a URL pathname. The control can perform methods only when its ReadyState property is Ready.";
			EventNames[11] = "Scroll";
			EventDescs[11] = "This event occurs immediately after the end user or program scrolls an image in the control.";
			EventNames[12] = "Selection";
			EventDescs[12] = "This event occurs immediately after a selection box is drawn.";
			EventNames[13] = "KeyPress";
			EventDescs[13] = "Occurs when a keyboard key is pressed. Each key is one event. You may assign actions to each key.";

			// Each objMethods index equals its IDM_ constant. DO switches on that constant, and
			// getMethod uses the same index to fetch the localized name and description. The last
			// constructor argument is the parameter count, and each parameter then gets a
			// description and a descriptor that sets its type and default value.
			objMethods[0] = new clsMethodSetProp("Set property",
				"Change the property of this object", IDM_SetProp, 2);
			objMethods[0].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc tmpPerformerProp = new clsPropPerformerPropDesc();
			tmpPerformerProp.bRestrictToOwner = true;
			tmpPerformerProp.nAttributes = 2;
			tmpPerformerProp.bAllowInPlaceEdit = false;
			objMethods[0].setParameterType(0, tmpPerformerProp);
			objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[0].setParameterType(1, new clsPropertyDesc());

			// The event parameter defaults to the IDE_Click event on a performer with control and
			// page IDs 0. DO looks up the event that was chosen with getEventByID.
			objMethods[1] = new clsMethod("AssignActions",
				"Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[1].setParamDesc(0, "Event", "The event to assign the actions to.");
			clsEventID tmpEvID = new clsEventID();
			clsPerformer tmpPerformer = new clsPerformer();
			tmpPerformer.ControlID = 0;
			tmpPerformer.PageID = 0;
			tmpEvID.EventID = IDE_Click;
			tmpEvID.EventOwner = tmpPerformer;
			clsPropEventDesc tmpPropDesc = new clsPropEventDesc(0, false, tmpEvID);
			tmpPropDesc.bWritableEvent = false;
			objMethods[1].setParameterType(0, tmpPropDesc);
			objMethods[1].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[1].setParameterType(1, new clsPropActionsDesc(1, false, null));

			objMethods[2] = new clsMethod("Clear", "Clears a displayed image in the control. ", IDM_Clear, 0);
			objMethods[3] = new clsMethod("Copy", "Copies the selected portion of an image to the Clipboard.", IDM_Copy, 0);
			objMethods[4] = new clsMethod("Crop", "Crops the displayed image to the selected area.", IDM_Crop, 0);
			objMethods[5] = new clsMethod("Cut", "Copies the selected portion of an image to the Clipboard and then clears (cuts) the portion from the image.", IDM_Cut, 0);
			objMethods[6] = new clsMethod("Paste", "Pastes image or annotation data from the Clipboard.", IDM_Paste, 0);
			objMethods[7] = new clsMethod("CompletePaste", "Completes a Clipboard paste operation, making the pasted image or annotation data part of the original image. The Paste method pastes image or annotation data from the Clipboard into the control.  After the image or annotation data appears in the control, it can be moved at will and is therefore not part of the original image.  To make the pasted image or annotation data part of the original image, the Clipboard paste operation must be completed.  When invoked, the CompletePaste method completes a Clipboard paste operation. A Clipboard paste operation can also be completed by an end user clicking on the form, outside of the pasted data.", IDM_PasteDone, 0);
			objMethods[8] = new clsMethod("Convert", "Converts a displayed image to the page type specified by the ConvertToType property and repaints the image.", IDM_Convert, 1);
			objMethods[8].setParamDesc(0, "PageType", "The desired page type.");
			objMethods[8].setParameterType(0, new PropPageTypeDesc(0, false, 0));

			objMethods[9] = new clsMethod("Delete", "Deletes a selected portion of an image.", IDM_Delete, 0);
			objMethods[10] = new clsMethod("Restore", "Reloads the image from the file and thus removes all changes not saved.", IDM_Restore, 0);
			// Defaults are 100 by 100 pixels at 200 by 200 dpi with page type 0. DO reads the five
			// values in this order.
			objMethods[11] = new clsMethod("CreateBlankImage", "Displays a blank image according to the dimensions specified by ImageWidth and ImageHeight parameters, and use resolutions by ResolutionX and ResolutionY, and use image type specifies by PageType parameter. If currently an image is displayed, it will close the current image first.", IDM_ShowBlank, 5);
			objMethods[11].setParamDesc(0, "ImageWidth", "The width of the new image.");
			objMethods[11].setParameterType(0, new clsPropertyDesc(0, false, 100));
			objMethods[11].setParamDesc(1, "ImageHeight", "The height of the new image.");
			objMethods[11].setParameterType(1, new clsPropertyDesc(1, false, 100));
			objMethods[11].setParamDesc(2, "ResolutionX", "The horizontal resolution of the image in dots per inch.");
			objMethods[11].setParameterType(2, new clsPropertyDesc(2, false, 200));
			objMethods[11].setParamDesc(3, "ResolutionY", "The vertical resolution of the image in dots per inch.");
			objMethods[11].setParameterType(3, new clsPropertyDesc(3, false, 200));
			objMethods[11].setParamDesc(4, "PageType", "The desired PageType setting.");
			objMethods[11].setParameterType(4, new PropPageTypeDesc(4, false, 0));
			
			objMethods[12] = new clsMethod("BestFit", "Fits the image to the size of the window.", IDM_BestFit, 0);
			objMethods[13] = new clsMethod("FitWidth", "Fits the image to the width of the window.", IDM_FitWidth, 0);
			objMethods[14] = new clsMethod("FitHeight", "Fits the image to the height of the window.", IDM_FitHeight, 0);
			objMethods[15] = new clsMethod("Inch2Inch", "Maintains the relative size of the original image regardless of the resolution of the image.", IDM_Inch2Inch, 0);
			objMethods[16] = new clsMethod("Flip", "Rotates a displayed image by 180 degrees.", IDM_Flip, 0);
			objMethods[17] = new clsMethod("Print", "Prints the image. If an image is displayed when the Print method is invoked, the image is printed as it appears, including any changes made. If an image is not being displayed, the Print method prints the image specified in the Filename property.", IDM_Print, 1);
			objMethods[17].setParamDesc(0, "OutputFormat", "The format of print output");
			objMethods[17].setParameterType(0, new PropPrintFitDesc(0, false, 0));

			objMethods[18] = new clsMethod("Redo", "This feature has not been implemented yet. Redoes the last imaging operation that was undone by the Undo method.", IDM_Redo, 0);
			objMethods[19] = new clsMethod("Refresh", "Repaints the contents.", IDM_Refresh, 0);
			objMethods[20] = new clsMethod("Rotate", "Rotates all pages within the displayed image document to the degree and in the direction specified by RotateAngle property.  Then saves the image document.", IDM_RotateAll, 0);
			objMethods[21] = new clsMethod("RotateLeft", "Rotates the displayed image to the left, to the degree specified by RotateAngle property.", IDM_RotateLeft, 0);
			objMethods[22] = new clsMethod("RotateRight", "Rotates the displayed image to the right, to the degree specified by RotateAngle property.", IDM_RotateRight, 0);
			objMethods[23] = new clsMethod("Save", "Saves the displayed image (page) to the original path and file. If SaveAtZoom property is True, the image is saved using the current scale percentage value, as specified in the Zoom property. If SaveAtZoom property is False, the image is saved using the original scale percentage value (Zoom value of 100 percent)", IDM_Save, 0);
			objMethods[24] = new clsMethod("SaveAs", "Saves the displayed image document file or managed image document using the fully-qualified filename specified by the SaveAs property. The following properties are used in this method: SaveAsFileType - The FileType the image is being saved as. SaveAsPageType - The PageType the image is being saved as. SaveAsCompressionType - The CompressionType at which the image is being saved. SaveAsCompressionInfo - The CompressionInfo setting of the image being saved. SaveAtZoom - See description for Save method.", IDM_SaveAs, 0);
			objMethods[25] = new clsMethod("SavePage", "Saves the displayed image page or the entire image document using the fully-qualified name specified. It uses all the properties used by SaveAs method. It also uses SavePageNumber property in the following way. SavePageNumber=1 or greater : Saves the displayed image page to the name and PageNumber specified. SavePageNumber=-1: Saves all pages in the displayed image document to the name specified. ", IDM_SavePage, 0);
			// Scroll amounts default to 10, stored as a long; DO converts them with
			// clsProperty.ToInt before calling ScrollImage.
			objMethods[26] = new clsMethod("ScrollImageUp", "Scrolls a displayed image up.", IDM_ScrollUp, 1);
			objMethods[26].setParamDesc(0, "ScrollAmount", "The number of pixels to scroll the image");
			objMethods[26].setParameterType(0, new clsPropertyDesc(0, false, 10L));

			objMethods[27] = new clsMethod("ScrollImageDown", "Scrolls a displayed image down.", IDM_ScrollDown, 1);
			objMethods[27].setParamDesc(0, "ScrollAmount", "The number of pixels to scroll the image");
			objMethods[27].setParameterType(0, new clsPropertyDesc(0, false, 10L));
			objMethods[28] = new clsMethod("ScrollImageLeft", "Scrolls a displayed image to the left.", IDM_ScrollLeft, 1);
			objMethods[28].setParamDesc(0, "ScrollAmount", "The number of pixels to scroll the image");
			objMethods[28].setParameterType(0, new clsPropertyDesc(0, false, 10L));

			objMethods[29] = new clsMethod("ScrollImageRight", "Scrolls a displayed image right.", IDM_ScrollRight, 1);
			objMethods[29].setParamDesc(0, "ScrollAmount", "The number of pixels to scroll the image");
			objMethods[29].setParameterType(0, new clsPropertyDesc(0, false, 10L));
			objMethods[30] = new clsMethod("ShowPageProperties", "Shows the Page Properties dialog box, which enables end users to view or modify the properties of the displayed image page. The Page properties are: Color, Compression, Resolution, and Size.", IDM_ShowPageAtt, 1);
			objMethods[30].setParamDesc(0, "ReadOnly", "Determines read/write privileges.");
			objMethods[30].setParameterType(0, new clsPropBoolDesc(0, false, true));

			objMethods[31] = new clsMethod("Undo", "This feature has not been implemented yet. Undoes the last imaging operation.", IDM_Undo, 0);
			objMethods[32] = new clsMethod("ZoomToSelection", "Scales a selected portion of a displayed image so that it fits into the size of the control.", IDM_ZoomToSel, 0);

			// Move and resize amounts default to 0. DO forwards them only while a live selector
			// exists, so in Simple or None mode these methods do nothing.
			objMethods[33] = new clsMethod("MoveSelectBoxHorizontal", "When SelectionMode property is Frame, use this method to move the selection frame horizontally.", IDM_MoveSelH, 1);
			objMethods[33].setParamDesc(0, "Pixels", "Number of pixels to move. Use positive number to move right; use negative number to move left.");
			objMethods[33].setParameterType(0, new clsPropertyDesc(0, false, 0));
			objMethods[34] = new clsMethod("MoveSelectBoxVertical", "When SelectionMode property is Frame, use this method to move the selection frame vertically.", IDM_MoveSelV, 1);
			objMethods[34].setParamDesc(0, "Pixels", "Number of pixels to move. Use positive number to move down; use negative number to move up.");
			objMethods[34].setParameterType(0, new clsPropertyDesc(0, false, 0));
			
			objMethods[35] = new clsMethod("ResizeSelectBox", "When SelectionMode property is Frame, use this method to resize the selection frame.", IDM_SizeSelBox, 1);
			objMethods[35].setParamDesc(0, "Pixels", "Number of pixels to resize the frame. use positive number to enlarge the frame; use negative number to reduce the size of the frame. The width/height ratio will be kept when doing resizing.");
			objMethods[35].setParameterType(0, new clsPropertyDesc(0, false, 0));

			objMethods[36] = new clsMethod("BringToFront", "Bring this control to the front of all other controls.", IDM_BringUp, 0);
		}

		/// <summary>
		/// Maps an event ID to its slot in EPevents and EventNames. IDs 0 to 4 map to themselves,
		/// and any other ID is offset from IDE_Click: 100 gives 5 and 108 gives 13. Results outside
		/// 0 to 13 become -1: 109 would give 14 and 50 would give -45, and both return -1.
		/// Key-event IDs of 1000 and above also end up as -1.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int nIndex = -1;
			switch(ID)
			{
				case 0:
					nIndex = 0;
					break;
				case 1:
					nIndex = 1;
					break;
				case 2:
					nIndex = 2;
					break;
				case 3:
					nIndex = 3;
					break;
				case 4:
					nIndex = 4;
					break;
				default:
					nIndex = ID - IDE_Click + 5;
					if(nIndex < 0 || nIndex >= eventCount)
						nIndex = -1;
					break;
			}
			return nIndex;
		}

		#region CYVOLIX INTERFACE IMPLEMENTATION
		/// <summary>
		/// Fills EPevents in the order the names were registered and hooks the editor's events to
		/// the handlers at the end of the class. Init calls it once per instance; a second call
		/// would subscribe each handler twice.
		/// </summary>
		void initEvents()
		{
			EPevents[0] = eMouseDown;
			EPevents[1] = eMouseMove;
			EPevents[2] = eMouseUp;
			EPevents[3] = eKeyDown;
			EPevents[4] = eKeyUp;
			EPevents[5] = eClick;
			EPevents[6] = eDblClick;
			EPevents[7] = eChkPrint;
			EPevents[8] = eClose;
			EPevents[9] = eError;
			EPevents[10] = eState;
			EPevents[11] = eScroll;
			EPevents[12] = eSelRect;
			EPevents[13] = emKeyPress;
			// 1000 is the base for per-key event IDs. getEventByID treats 1000 to 1199 as key
			// events, and the name and description lookups treat any ID from this base upward as a
			// key code.
			emKeyPress.BaseEventID = 1000;

			axImgEdit1.ClickEvent += new System.EventHandler(this.axImgEdit1_ClickEvent);
			axImgEdit1.DblClick += new System.EventHandler(this.axImgEdit1_DblClick);
			axImgEdit1.MouseDownEvent += new AxImgeditLibCtl._DImgEditEvents_MouseDownEventHandler(this.axImgEdit1_MouseDownEvent);
			axImgEdit1.MouseMoveEvent += new AxImgeditLibCtl._DImgEditEvents_MouseMoveEventHandler(this.axImgEdit1_MouseMoveEvent);
			axImgEdit1.MouseUpEvent += new AxImgeditLibCtl._DImgEditEvents_MouseUpEventHandler(this.axImgEdit1_MouseUpEvent);
			axImgEdit1.KeyDownEvent += new AxImgeditLibCtl._DImgEditEvents_KeyDownEventHandler(this.axImgEdit1_KeyDownEvent);
			axImgEdit1.KeyUpEvent += new AxImgeditLibCtl._DImgEditEvents_KeyUpEventHandler(this.axImgEdit1_KeyUpEvent);
			axImgEdit1.CheckContinuePrinting += new AxImgeditLibCtl._DImgEditEvents_CheckContinuePrintingEventHandler(this.axImgEdit1_CheckContinuePrinting);
			axImgEdit1.Close += new System.EventHandler(this.axImgEdit1_Close);
			axImgEdit1.Error += new AxImgeditLibCtl._DImgEditEvents_ErrorEventHandler(this.axImgEdit1_Error);
			axImgEdit1.ReadyStateChange += new AxImgeditLibCtl._DImgEditEvents_ReadyStateChangeEventHandler(this.axImgEdit1_ReadyStateChange);
			axImgEdit1.Scroll += new System.EventHandler(this.axImgEdit1_Scroll);
			axImgEdit1.SelectionRectDrawn += new AxImgeditLibCtl._DImgEditEvents_SelectionRectDrawnEventHandler(this.axImgEdit1_SelectionRectDrawn);
		}
		/// <summary>
		/// Replaces the event object in a slot; index must be 0 to 13 or the array throws.
		/// getEventByIndex reads the replaced slot, while getEventByID returns the mouse and key
		/// fields directly for IDs 0 to 4.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}

		public short Version
		{
			get
			{
				return VERSION;
			}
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
		public void OnLanguageChange()
		{
		}
		/// <summary>
		/// Reads the instance name through Iepid (null becomes "") and writes it back into the Name
		/// property, so the property holds a string. It then marks the control loaded, so later
		/// Z-Order changes reorder the form.
		/// </summary>
		public void setDefault()
		{
			string strName = ((Iepid)this).InstanceName;
			propDescs[0].objProperty.setProperty(strName);
			bLoaded = true;
		}
		/// <summary>
		/// Replays OnPropertyChange for every property except Name (slot 0), in index order, so
		/// stored values reach the control and the editor. Because of that order, FileName (13)
		/// loads the image before SelectionMode (33), SizeMode (51) and Z-Order (56) are applied.
		/// OnPropertyChange catches its own errors, so one bad property does not stop the loop.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bReload = false;
				for(int i=1;i<PropertyCount; i++)
				{
					((IProperties)this).OnPropertyChange(i, null, ref bReload);
				}

				// Gives the editor the same "ID" plus nID name that GetLinkName produces; nID 3
				// gives "ID3".
				axImgEdit1.ImageControl = "ID"+nID.ToString();

				bLoaded = true;
			}
			catch
			{
			}
		}
		public void setRunData(string dataName, object data)
		{
		}
		public object getRunData(string dataName)
		{
			return null;
		}

		public void OnModeChange( bool bRun )
		{
		}

		/// <summary>
		/// Closes the selector and clears the display, ignoring errors from the clear. bClosed is
		/// set last, and from then on DO and the indexer stop touching the editor.
		/// </summary>
		public void OnClosing()
		{
			closeSelector();
			try
			{
				axImgEdit1.ClearDisplay();
			}
			catch
			{
			}
			bClosed = true;
		}

		public void OnRebindData()
		{
		}

		public IEPUIDesigner GroupOwner
		{
			get
			{
				return grpOwner;
			}
			set
			{
				grpOwner = value;
			}
		}

		/// <summary>
		/// Returns 37, the length of the shared objMethods table.
		/// </summary>
		public int getMethodCount()
		{
			return objMethods.Length;
		}

		/// <summary>
		/// Returns the shared static clsMethod itself, not a copy. Each call points owner and every
		/// parameter descriptor's owner at this instance and refreshes the localized name and
		/// description. With several ImageBox instances, the object therefore belongs to whichever
		/// instance called last. An out-of-range index returns null.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if(index >=0 && index < objMethods.Length)
			{
				objMethods[index].owner = this;
				for(int i=0; i<objMethods[index].ParamCount; i++)
				{
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc, index));
				return objMethods[index];
			}
			return null;
		}

		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}

		public void OnSetMethodParameter(clsMethod Method)
		{
		}

		/// <summary>
		/// Runs one action selected by its method ID and does nothing after OnClosing. Many image
		/// operations first check ImageDisplayed and quietly skip when no image is shown; Print,
		/// SaveAs and SavePage also accept a file that exists on disk. Method IDs without a case do
		/// nothing.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			if(bClosed)
				return;

			try
			{
				string Filename;
				bool bAct;
				// Missing.Value fills the optional COM arguments of the editor calls, leaving
				// those settings to the editor.
				object missing = System.Reflection.Missing.Value;
				enumImgSelType mode;
				switch(objAction.nMethodID)
				{
					case IDM_SetProp:
						// Parameter 0 holds the chosen property, and its value gives PropertyID
						// and AdditionalID. Parameter 1's value is read using AdditionalID as the
						// key. Routing the write through setProperty means OnPropertyChange runs
						// only if the stored value actually changes.
						clsPropPerformerProp tmpProp = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp tmpispProp = objAction.methodParams[0].getValue() as clsPerformerProp;
						if(tmpispProp !=null && tmpProp != null)
						{
							((IProperties)this).setProperty(tmpispProp.PropertyID, tmpispProp.AdditionalID, objAction.methodParams[1].getCoreValue(tmpispProp.AdditionalID));
						}
						break;
					case IDM_AssignActs:
						// Looks the event up by ID and asks the global loader for a task, passing
						// the inverse of bIsTask and the ActionID; the result is attached to that
						// event's base event. Nothing happens if either parameter has the wrong
						// type, the event ID is unknown or no loader is set.
						clsEventID tmpEvID = objAction.methodParams[0].getCoreValue() as clsEventID;
						if(tmpEvID != null)
						{
							clsPerformerActions tmpPAc = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if(tmpPAc != null)
							{
								IEvent tmpEvent = ((IPerformer)this).getEventByID(tmpEvID.EventID);
								if(tmpEvent != null && clsAppGlobals.OnLoadEventHandler!=null)
								{
									clsTask tmptask = clsAppGlobals.OnLoadEventHandler(!tmpPAc.bIsTask, tmpPAc.ActionID);
									tmpEvent.getBaseEvent().setTask(tmptask);
								}
							}
						}
						break;
					case IDM_Clear:
						// The remembered selection is dropped first, so a later Copy, Crop or Cut
						// cannot use a rectangle from the cleared image.
						bHasSelection = false;
						axImgEdit1.ClearDisplay();
						break;
					case IDM_Copy:
						if(axImgEdit1.ImageDisplayed)
						{
							// ID_CanSelect is 33, the slot that
							// holds the SelectionMode property. Only Simple and Frame modes copy
							// anything; NoSelect does nothing.
							mode = PropImgSelType.ToImgSelType(propDescs[ID_CanSelect].objProperty.getCoreValue());
							// In Simple mode, the editor's rectangle is reshaped to the fixed
							// ratio by adjustSelection and then copied. In Frame mode, a rectangle
							// is drawn from the selector's inner or outer bounds, depending on
							// CropInsizeFrame, and copied. The editor's rectangle mode is then
							// switched off again.
							if(mode == enumImgSelType.Simple)
							{
								if(bHasSelection)
								{
									adjustSelection();
									axImgEdit1.ClipboardCopy(missing, missing, missing, missing);
								}
							}
							else if(mode == enumImgSelType.Frame 
								&& imgSelector != null && !imgSelector.IsDisposed
								)
							{
								// Rectangles are switched on only around the draw and copy,
								// because in Frame mode OnPropertyChange keeps them off and the
								// user drags the selector window instead.
								axImgEdit1.SelectionRectangle = true;
								if(clsProperty.ToBool(propDescs[ID_CropInFrame].objProperty.getCoreValue()))
								{
									axImgEdit1.DrawSelectionRect(imgSelector.SelectLeft, imgSelector.SelectTop, imgSelector.SelectWidth, imgSelector.SelectHeight);
								}
								else
								{
									axImgEdit1.DrawSelectionRect(imgSelector.SelectLeftOut, imgSelector.SelectTopOut, imgSelector.SelectWidthOut, imgSelector.SelectHeightOut);
								}
								axImgEdit1.ClipboardCopy(missing, missing, missing, missing);
								axImgEdit1.SelectionRectangle = false;
							}
						}
						break;
					case IDM_Crop:
						if(axImgEdit1.ImageDisplayed)
						{
							mode = PropImgSelType.ToImgSelType(propDescs[ID_CanSelect].objProperty.getCoreValue());
							if(mode == enumImgSelType.Simple)
							{
								if(bHasSelection)
								{
									// Resolution and page type are read before ClearDisplay so the
									// blank image that replaces the original matches them. The
									// crop goes through the clipboard: copy the selection, clear,
									// create a blank image the size of the selection, then paste
									// it at 0,0.
									int nX = axImgEdit1.ImageResolutionX;
									int nY = axImgEdit1.ImageResolutionY;
									short nPT = axImgEdit1.PageType;
									adjustSelection();
									axImgEdit1.ClipboardCopy(missing, missing, missing, missing);
									axImgEdit1.ClearDisplay();
									axImgEdit1.DisplayBlankImage(nSelW, nSelH, nX, nY, nPT); 
									axImgEdit1.ClipboardPaste(0, 0);
								}
							}
							else if(mode == enumImgSelType.Frame 
								&& imgSelector != null && !imgSelector.IsDisposed
								)
							{
								int nX = axImgEdit1.ImageResolutionX;
								int nY = axImgEdit1.ImageResolutionY;
								short nPT = axImgEdit1.PageType;
								axImgEdit1.SelectionRectangle = true;
								if(clsProperty.ToBool(propDescs[ID_CropInFrame].objProperty.getCoreValue()))
								{
									axImgEdit1.DrawSelectionRect(imgSelector.SelectLeft, imgSelector.SelectTop, imgSelector.SelectWidth, imgSelector.SelectHeight);
								}
								else
								{
									axImgEdit1.DrawSelectionRect(imgSelector.SelectLeftOut, imgSelector.SelectTopOut, imgSelector.SelectWidthOut, imgSelector.SelectHeightOut);
								}
								axImgEdit1.ClipboardCopy(missing, missing, missing, missing);

								// The selector's size is in displayed pixels, so dividing by the
								// zoom factor gives image pixels. At Zoom 200, a 300 by 120 frame
								// becomes a 150 by 60 blank image. The casts truncate: at Zoom 75,
								// a width of 100 gives 133.33, which becomes 133.
								float fZoomFactor = axImgEdit1.Zoom/100f;
								float fWidth = imgSelector.SelectWidth / fZoomFactor;
								float fHeight = imgSelector.SelectHeight / fZoomFactor;
								axImgEdit1.ClearDisplay();
								axImgEdit1.DisplayBlankImage((int)fWidth, (int)fHeight, nX, nY, nPT);
								axImgEdit1.ClipboardPaste(0, 0);
								axImgEdit1.SelectionRectangle = false;
							}
						}
						break;
					case IDM_Cut:
						if(axImgEdit1.ImageDisplayed)
						{
							// Cut follows the same two paths as Copy, except that ClipboardCut
							// also removes the selected part from the image.
							mode = PropImgSelType.ToImgSelType(propDescs[ID_CanSelect].objProperty.getCoreValue());
							if(mode == enumImgSelType.Simple)
							{
								if(bHasSelection)
								{
									adjustSelection();
									axImgEdit1.ClipboardCut(missing, missing, missing, missing);
								}
							}
							else if(mode == enumImgSelType.Frame 
								&& imgSelector != null && !imgSelector.IsDisposed
								)
							{
								axImgEdit1.SelectionRectangle = true;
								if(clsProperty.ToBool(propDescs[ID_CropInFrame].objProperty.getCoreValue()))
								{
									axImgEdit1.DrawSelectionRect(imgSelector.SelectLeft, imgSelector.SelectTop, imgSelector.SelectWidth, imgSelector.SelectHeight);
								}
								else
								{
									axImgEdit1.DrawSelectionRect(imgSelector.SelectLeftOut, imgSelector.SelectTopOut, imgSelector.SelectWidthOut, imgSelector.SelectHeightOut);
								}
								axImgEdit1.ClipboardCut(missing, missing, missing, missing);
								axImgEdit1.SelectionRectangle = false;
							}
						}
						break;
					case IDM_Paste:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.ClipboardPaste(0, 0);
						}
						break;
					case IDM_PasteDone:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.CompletePaste();
						}
						break;
					case IDM_Convert:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.ConvertPageType((short)PropPageType.ToPageType(objAction.methodParams[0].getCoreValue()), true);
						}
						break;
					case IDM_Delete:
						// Delete depends only on a remembered Simple-mode selection; the rectangle
						// is not passed through adjustSelection first.
						if(bHasSelection)
						{
							axImgEdit1.DeleteImageData(missing, missing, missing, missing);
						}
						break;
					case IDM_Restore:
						// Reloads the file named by the editor's Image at 100 percent zoom,
						// discarding unsaved edits. With no such file on disk it does nothing.
						if(File.Exists(axImgEdit1.Image))
						{
							axImgEdit1.Zoom = 100;
							axImgEdit1.Display();
						}
						break;
					case IDM_ShowBlank:
					{
						// Unlike most image methods, this one runs whether or not an image is
						// currently shown. Each value is converted from the action's parameters.
						int nW = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
						int nH = clsProperty.ToInt(objAction.methodParams[1].getCoreValue());
						int nX = clsProperty.ToInt(objAction.methodParams[2].getCoreValue());
						int nY = clsProperty.ToInt(objAction.methodParams[3].getCoreValue());
						ImgeditLibCtl.PageTypeConstants nT = PropPageType.ToPageType(objAction.methodParams[4].getCoreValue());
						// The blank image takes width, height, resolution and page type from the
						// parameters.
						axImgEdit1.DisplayBlankImage(nW, nH, nX, nY, nT); 
						break;
					}
					case IDM_BestFit:
						if(axImgEdit1.ImageDisplayed)
						{
							// FitTo codes 0 to 3 here match BestFit, FitToWidth, FitToHeight and
							// InchToInch. SizeMode is written straight into its descriptor, not
							// through setProperty, so OnPropertyChange does not run and the fit is
							// not applied a second time. setRatio then passes the image's new
							// width/height ratio to a live selector.
							axImgEdit1.FitTo(0, true);
							propDescs[ID_SizeMode].objProperty.setProperty(enumSizeMode.BestFit);
							setRatio();
						}
						break;
					case IDM_FitWidth:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.FitTo(1, true);
							propDescs[ID_SizeMode].objProperty.setProperty(enumSizeMode.FitToWidth);
							setRatio();
						}
						break;
					case IDM_FitHeight:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.FitTo(2, true);
							propDescs[ID_SizeMode].objProperty.setProperty(enumSizeMode.FitToHeight);
							setRatio();
						}
						break;
					case IDM_Inch2Inch:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.FitTo(3, true);
							propDescs[ID_SizeMode].objProperty.setProperty(enumSizeMode.InchToInch);
							setRatio();
						}
						break;
					case IDM_Flip:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.Flip();
						}
						break;
					case IDM_Print:
						bAct = axImgEdit1.ImageDisplayed;
						if(!bAct)
						{
							bAct = File.Exists(axImgEdit1.Image);
						}
						if(bAct)
						{
							// Printing goes ahead when an image is shown or when the Image path
							// names an existing file. The fit option comes from parameter 0, and
							// the other optional arguments are left to the editor.
							axImgEdit1.PrintImage(missing, missing, PropPrintFit.ToPrintFit(objAction.methodParams[0].getCoreValue()), missing, missing, missing, missing);
						}
						break;
					case IDM_Refresh:
						axImgEdit1.Refresh();
						break;
					case IDM_RotateAll:
						if(axImgEdit1.ImageDisplayed)
						{
							// All three rotations take their angle from the RotateAngle property
							// (slot 46), not from an action parameter.
							axImgEdit1.RotateAll(propDescs[ID_RotateAngle].objProperty.getCoreValue());
						}
						break;
					case IDM_RotateLeft:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.RotateLeft(propDescs[ID_RotateAngle].objProperty.getCoreValue());
						}
						break;
					case IDM_RotateRight:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.RotateRight(propDescs[ID_RotateAngle].objProperty.getCoreValue());
						}
						break;
					case IDM_Save:
						if(axImgEdit1.ImageDisplayed)
						{
							// Writes back to the current file, at the current zoom when SaveAtZoom
							// is true.
							axImgEdit1.Save(clsProperty.ToBool(propDescs[ID_SaveAtZoom].objProperty.getCoreValue()));
						}
						break;
					case IDM_SaveAs:
						bAct = axImgEdit1.ImageDisplayed;
						if(!bAct)
						{
							bAct = File.Exists(axImgEdit1.Image);
						}
						if(bAct)
						{
							// Every save setting comes from properties, not parameters. An empty
							// SaveAs property makes this a no-op; otherwise the name is resolved
							// through clsPropFile.GetFilePath, and the image is saved with the
							// chosen file type, page type, compression type, compression info and
							// zoom flag.
							Filename = clsProperty.ToString(propDescs[ID_SaveAs].objProperty.getCoreValue());
							if(Filename.Length > 0)
							{
								Filename = clsPropFile.GetFilePath(Filename);
								ImgeditLibCtl.FileTypeConstants nFT = PropFileType.ToFileType(propDescs[ID_SaveFileType].objProperty.getCoreValue());
								ImgeditLibCtl.PageTypeConstants nPT = PropPageType.ToPageType(propDescs[ID_SavePageType].objProperty.getCoreValue());
								int nCT = (int)PropCompType.ToCompType(propDescs[ID_SaveCompType].objProperty.getCoreValue());
								bool zoom = clsProperty.ToBool(propDescs[ID_SaveAtZoom].objProperty.getCoreValue());
								CompInfo tmpCompInfo = PropCompInfo.ToCompInfo(propDescs[ID_CompInfo].objProperty.getCoreValue());
								axImgEdit1.SaveAs(Filename, nFT, nPT, nCT, tmpCompInfo.CompressionInfo, zoom);
							}
						}
						break;
					case IDM_SavePage:
						bAct = axImgEdit1.ImageDisplayed;
						if(!bAct)
						{
							bAct = File.Exists(axImgEdit1.Image);
						}
						if(bAct)
						{
							// Takes the same inputs as SaveAs plus the SavePageNumber property,
							// which is passed unchanged to the editor.
							Filename = clsProperty.ToString(propDescs[ID_SaveAs].objProperty.getCoreValue());
							if(Filename.Length > 0)
							{
								Filename = clsPropFile.GetFilePath(Filename);
								ImgeditLibCtl.FileTypeConstants nFT = PropFileType.ToFileType(propDescs[ID_SaveFileType].objProperty.getCoreValue());
								ImgeditLibCtl.PageTypeConstants nPT = PropPageType.ToPageType(propDescs[ID_SavePageType].objProperty.getCoreValue());
								int nCT = (int)PropCompType.ToCompType(propDescs[ID_SaveCompType].objProperty.getCoreValue());
								bool zoom = clsProperty.ToBool(propDescs[ID_SaveAtZoom].objProperty.getCoreValue());
								int nPageNum = clsProperty.ToInt(propDescs[ID_SavePageNumber].objProperty.getCoreValue());
								CompInfo tmpCompInfo = PropCompInfo.ToCompInfo(propDescs[ID_CompInfo].objProperty.getCoreValue());
								axImgEdit1.SavePage(Filename, nFT, nPT, nCT, tmpCompInfo.CompressionInfo, zoom, nPageNum);
							}
						}
						break;
					case IDM_ScrollUp:
						if(axImgEdit1.ImageDisplayed)
						{
							// The scroll amount comes from parameter 0 in pixels; the direction
							// constant is cast to short for the ActiveX call.
							axImgEdit1.ScrollImage((short)ImgeditLibCtl.ScrollConstants.wiScrollUp, clsProperty.ToInt(objAction.methodParams[0].getCoreValue()));
						}
						break;
					case IDM_ScrollDown:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.ScrollImage((short)ImgeditLibCtl.ScrollConstants.wiScrollDown, clsProperty.ToInt(objAction.methodParams[0].getCoreValue()));
						}
						break;
					case IDM_ScrollLeft:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.ScrollImage((short)ImgeditLibCtl.ScrollConstants.wiScrollLeft, clsProperty.ToInt(objAction.methodParams[0].getCoreValue()));
						}
						break;
					case IDM_ScrollRight:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.ScrollImage((short)ImgeditLibCtl.ScrollConstants.wiScrollRight, clsProperty.ToInt(objAction.methodParams[0].getCoreValue()));
						}
						break;
					case IDM_ShowPageAtt:
						if(axImgEdit1.ImageDisplayed)
						{
							axImgEdit1.ShowPageProperties(clsProperty.ToBool(objAction.methodParams[0].getCoreValue()));
						}
						break;
					case IDM_ZoomToSel:
						// Relies on the editor's own current rectangle; only the remembered flag
						// is checked here.
						if(bHasSelection)
						{
							axImgEdit1.ZoomToSelection();
						}
						break;
					case IDM_MoveSelH:
						// These selector methods need a live frame selector, which exists only in
						// Frame mode at run time; otherwise they do nothing.
						if(imgSelector != null && !imgSelector.IsDisposed)
						{
							int nP = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
							imgSelector.MoveHoriz(nP);
						}
						break;
					case IDM_MoveSelV:
						if(imgSelector != null && !imgSelector.IsDisposed)
						{
							int nP = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
							imgSelector.MoveVertical(nP);
						}
						break;
					case IDM_SizeSelBox:
						if(imgSelector != null && !imgSelector.IsDisposed)
						{
							int nP = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
							imgSelector.ReSizeSelectionPixel(nP);
						}
						break;
					case IDM_BringUp:
						// Changes the WinForms stacking order directly and does not update the
						// Z-Order property.
						this.BringToFront();
						break;
				}
			}
			catch(Exception ex)
			{
				// An exception from any action is reported with this control as the source and
				// does not reach the caller.
				clsAppGlobals.NotifyException(this, ex);
			}
		}
		#region REUSABLE CODE

		public int getEventCount()
		{
			return eventCount;
		}
		/// <summary>
		/// Valid indexes are 0 to 13; anything else returns null.
		/// </summary>
		public IEvent getEventByIndex(int Index)
		{
			if(Index >= 0 && Index < EPevents.Length)
			{
				return EPevents[Index];
			}
			return null;
		}
		/// <summary>
		/// IDs 1000 to 1199 select per-key events, with the key code being the ID minus 1000, so
		/// 1065 gives the event for Keys.A (65). IDs 0 to 4 return the mouse and key fields. Other
		/// IDs go through EventIDtoIndex, so 100 to 108 yield slots 5 to 13 and everything else
		/// returns null.
		/// </summary>
		public IEvent getEventByID(int eventID)
		{
			if(eventID >= 1000 && eventID < 1200)
			{
				return emKeyPress.GetKeyEvent((System.Windows.Forms.Keys)(eventID - 1000));
			}
			switch(eventID)
			{
				case 0:
					return eMouseDown;
				case 1:
					return eMouseMove;
				case 2:
					return eMouseUp;
				case 3:
					return eKeyDown;
				case 4:
					return eKeyUp;
			}
			int nIndex = EventIDtoIndex(eventID);
			if(nIndex >= 0 && nIndex < eventCount)
				return ((IPerformer)this).getEventByIndex(nIndex);
			return null;
		}
		/// <summary>
		/// Any ID at or above BaseEventID (1000) is treated as a key code, so 1013 gives the name
		/// of key code 13. Other IDs use the localized event table, and unknown IDs return "".
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			if(eventID >= emKeyPress.BaseEventID)
				return KeyEvents.GetKeyNameByKeyCode(eventID - emKeyPress.BaseEventID);
			int nIndex = EventIDtoIndex(eventID);
			if(nIndex >= 0 && nIndex < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent,nIndex);
			return "";
		}
		public string getEventDescByID(int eventID)
		{
			if(eventID >= emKeyPress.BaseEventID)
				return KeyEvents.GetKeyDescriptionByKeyCode(eventID - emKeyPress.BaseEventID);
			int nIndex = EventIDtoIndex(eventID);
			if(nIndex >= 0 && nIndex < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, nIndex);
			return "";
		}
		/// <summary>
		/// The getter returns the localized type name from objUIType. The setter changes the static
		/// TYPENAME shared by all instances, which the static constructor had already used to build
		/// the localized tables.
		/// </summary>
		public string StaticTypeName
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType,0);
			}
			set
			{
				TYPENAME = value;
			}
		}
		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 2);
			}
		}

		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}

		public string StaticDescription
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType,1);
			}
			set
			{
				sDesc = value;
			}
		}
		/// <summary>
		/// Returns the instance icon if one was set, otherwise the shared default loaded in the
		/// static constructor.
		/// </summary>
		public Image ImageIcon
		{
			get
			{
				if(instImg != null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}
		/// <summary>
		/// The name is stored in propDescs slot 0, and a null value reads as "". Setting it marks
		/// the control changed, which only takes effect in design mode.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object oVal = propDescs[ID_Name].objProperty.getCoreValue();
				if(oVal == null) 
					return "";
				return oVal.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}

		public int ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID = value;
			}
		}
		#endregion
		
		// Initialization of property names and descriptions for debug purposes.
		static void initPropertyNames()
		{
			// Fills PROPNames and PROPDescs at their ID_ slots, and each of the 57 slots is
			// assigned here. InitUIRes copies them as defaults into objUIProperty and
			// objUIPropertyDesc, so a new ID_ constant needs a line here as well. GetPropertyName
			// and GetPropertyDesc return the localized text, not these strings.
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";
			PROPNames[ID_Left] = "Left";
			PROPDescs[ID_Left] = "Left side position";
			PROPNames[ID_Top] = "Top";
			PROPDescs[ID_Top] = "Top side position";
			PROPNames[ID_Width] = "Width";
			PROPDescs[ID_Width] = "Width";
			PROPNames[ID_Height] = "Height";
			PROPDescs[ID_Height] = "Height";
			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden. This property is not used by the Scanner performer. At design time, it is always visible. At runtime, it is always invisible.";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			PROPNames[ID_AutoRefresh] = "AutoRefresh";
			PROPDescs[ID_AutoRefresh] = "Returns or sets whether a displayed image is refreshed immediately after changes are made to properties that can affect its visual appearance.";
			PROPNames[ID_CanCancelPrint] = "AlloCancelPrint";
			PROPDescs[ID_CanCancelPrint] = "Returns or sets how the control handles a print cancellation/continuation request. Setting this property to True enables you to use the CancelPrinting property and the CheckPrinting event to handle a print cancellation/continuation request.";
			PROPNames[ID_CancelPrint] = "CancelPrint";
			PROPDescs[ID_CancelPrint] = "Sets whether to cancel or continue printing. When you use the CancelPrinting property, you must set it within the CheckPrinting event. This action is required because the CancelPrinting property is initialized to False upon entry into the event.";
			PROPNames[ID_ICMEnabled] = "ICMEnabled";
			PROPDescs[ID_ICMEnabled] = "Sets whether Image Color Matching (ICM) support is enabled.  When enabled, Imaging uses color management profiles when displaying or printing an image so the output devices display the colors of the original image as accurately as possible.";
			PROPNames[ID_ScaleAlgori] = "ScaleAlgorithm";
			PROPDescs[ID_ScaleAlgori] = "Returns or sets the scaling algorithm used when displaying images.  It is particularly useful for implementing scale-to-gray functionality.";
			PROPNames[ID_FileType] = "FileType";
			PROPDescs[ID_FileType] = "Returns the file type of the image file specified in the Filename property, and the page specified in the PageNumber property.";
			PROPNames[ID_FileName] = "FileName";
			PROPDescs[ID_FileName] = "Returns the fully-qualified name of an image document file or managed image document being displayed.";
			PROPNames[ID_HasImage] = "HasImage";
			PROPDescs[ID_HasImage] = "Indicates whether an image is currently being displayed.";
			PROPNames[ID_ImageHeight] = "ImageHeight";
			PROPDescs[ID_ImageHeight] = "Returns the height in full-size coordinates of the image being displayed.";
			PROPNames[ID_ImageWidth] = "ImageWidth";
			PROPDescs[ID_ImageWidth] = "Returns the width in full-size coordinates of the image being displayed.";
			PROPNames[ID_Modified] = "Modified";
			PROPDescs[ID_Modified] = "Indicates whether an image has been modified.";
			PROPNames[ID_Palette] = "Palette";
			PROPDescs[ID_Palette] = "Returns or sets the palette to use when displaying an image. The ImagePalette value can be specified before or after an image is displayed.  If the value is specified after an image is displayed, the displayed image may change visually. When the PageType of the image being displayed in the Image Edit control is RGB, the ImagePalette property must be set to the RGB24 palette. When the Image Edit and Image Thumbnail controls are used together, the ImagePalette property must be set to the Common palette (wiPaletteCommon) when the PageType of the image being displayed in the Image Edit control is not RGB.";
			PROPNames[ID_ResolutionX] = "ResolutionX";
			PROPDescs[ID_ResolutionX] = "Returns or sets the horizontal resolution of the image being displayed.";
			PROPNames[ID_ResolutionY] = "ResolutionY";
			PROPDescs[ID_ResolutionY] = "Returns or sets the vertical resolution of the image being displayed.";
			PROPNames[ID_ScaleHeight] = "ScaleHeight";
			PROPDescs[ID_ScaleHeight] = "Returns the height in pixels of the image as it is displayed.";
			PROPNames[ID_ScaleWidth] = "ScaleWidth";
			PROPDescs[ID_ScaleWidth] = "Returns the width in pixels of the image as it is displayed.";
			PROPNames[ID_MouseIcon] = "MouseIcon";
			PROPDescs[ID_MouseIcon] = "Returns or sets the mouse icon to be displayed when the mouse pointer is moved over an Image Edit control. The pathname is a string expression specifying the path and file name of the file containing the custom icon (.CUR or .ICO files). The MouseIcon property provides a custom icon that is used when the MousePointer property is set to 99.";
			PROPNames[ID_MousePointer] = "MousePointer";
			PROPDescs[ID_MousePointer] = "Returns or sets the type of mouse pointer to be displayed when the pointer is moved over an Image Edit control at run-time. The MouseIcon property must be set prior to setting the MousePointer property to 99.";
			PROPNames[ID_PageCount] = "PageCount";
			PROPDescs[ID_PageCount] = "Returns the total number of pages in the image file that is currently being displayed.";
			PROPNames[ID_PageNumber] = "PageNumber";
			PROPDescs[ID_PageNumber] = "Returns the page number of an image file where an action was performed, or sets the page number of an image file where an action is to be performed.";
			PROPNames[ID_PageType] = "PageType";
			PROPDescs[ID_PageType] = "Returns the page type of the image specified in the Image property and the page specified in the Page property.";
			PROPNames[ID_ReadyState] = "ReadyState";
			PROPDescs[ID_ReadyState] = "Returns a value that indicates the readiness of the control to respond to methods.  The ReadyState event fires when the readiness state of the control changes. This property is useful when the Filename property is set to a URL pathname. The control performs methods only when its ReadyState property is Ready.";
			PROPNames[ID_ScrollBars] = "ScrollBars";
			PROPDescs[ID_ScrollBars] = "Returns or sets whether a displayed image contains horizontal and/or vertical scroll bars.";
			PROPNames[ID_ScrollX] = "ScrollPositionX";
			PROPDescs[ID_ScrollX] = "Returns or sets the horizontal scroll position in pixels. Setting the ScrollPositionX property causes the displayed image to scroll horizontally to the pixel position specified.";
			PROPNames[ID_ScrollY] = "ScrollPositionY";
			PROPDescs[ID_ScrollY] = "Returns or sets the vertical scroll position in pixels. Setting the ScrollPositionY property causes the displayed image to scroll vertically to the pixel position specified.";
			PROPNames[ID_ScrollShortcut] = "ScrollShortcutsEnabled";
			PROPDescs[ID_ScrollShortcut] = "Returns or sets whether the object recognizes a set of accelerator keys for scrolling a displayed image provided horizontal and/or vertical scroll bars are present. Page Down: Scrolls the image downward by one full screen\r\nPage Up: Scrolls the image upward by one full screen.\r\nCtrl + Page Down: Scrolls the image to the right by one full screen.\r\nCtrl + Page Up: Scrolls the image to the left by one full screen.\r\nRight Arrow: Scrolls the image to the right by 4 pixels.\r\nLeft Arrow: Scrolls the image to the left by 4 pixels.\r\nUp Arrow: Scrolls the image upward by 4 pixels.\r\nDown Arrow: Scrolls the image downward by 4 pixels.";
			PROPNames[ID_CanSelect] = "SelectionMode";
			PROPDescs[ID_CanSelect] = "Selection mode determines the way to select a portion of image. Selected portion can be copied or cut to clipboard.";
			PROPNames[ID_SelRatioX] = "FixRatioX";
			PROPDescs[ID_SelRatioX] = "When you select an image area to do copy, cut, and crop, you may want the selected area to have a fixed width and height ratio. Properties FixRatioX and FixRatioY defines the fixed ratio if their values are larger than 0. For example, FixRatioX=1 and FixRatioY=1 defines a ratio for a square. ";
			PROPNames[ID_SelRatioY] = "FixRatioY";
			PROPDescs[ID_SelRatioY] = "When you select an image area to do copy, cut, and crop, you may want the selected area to have a fixed width and height ratio. Properties FixRatioX and FixRatioY defines the fixed ratio if their values are larger than 0. For example, FixRatioX=1 and FixRatioY=1 defines a ratio for a square. ";
			PROPNames[ID_Status] = "StatusCode";
			PROPDescs[ID_Status] = "Returns a status code, which identifies the error that occurred when the last property was set or read, or the last method was invoked.  A status code of 0 indicates that no error has occurred.";
			PROPNames[ID_UndoLevel] = "UndoLevel";
			PROPDescs[ID_UndoLevel] = "Returns or sets the number of permissible undo levels. The Undo method is limited to the number of undo levels specified in this property.";
			PROPNames[ID_Zoom] = "Zoom";
			PROPDescs[ID_Zoom] = "Returns or sets the zoom factor for an image.";
			PROPNames[ID_SaveAtZoom] = "SaveAtZoom";
			PROPDescs[ID_SaveAtZoom] = "This property is used by Save, SaveAs, SavePage methods. True: The image is saved using the current scale percentage value, as specified in the Zoom property. False: The image is saved using the original scale percentage value (Zoom value of 100 percent)";
			PROPNames[ID_SaveAs] = "SaveAs";
			PROPDescs[ID_SaveAs] = "This property is the file path and name for SaveAs and SavePage methods.";
			PROPNames[ID_SaveFileType] = "SaveFileType";
			PROPDescs[ID_SaveFileType] = "This property is the file type for SaveAs and SavePage methods.";
			PROPNames[ID_SavePageType] = "SavePageType";
			PROPDescs[ID_SavePageType] = "This property is the page type for SaveAs and SavePage methods.";
			PROPNames[ID_SaveCompType] = "SaveCompressionType";
			PROPDescs[ID_SaveCompType] = "This property is the compression type for SaveAs and SavePage methods.";
			PROPNames[ID_SavePageNumber] = "SavePageNumber";
			PROPDescs[ID_SavePageNumber] = "This property is the page number for the SavePage method.";
			PROPNames[ID_ConvertToType] = "ConvertToPageType";
			PROPDescs[ID_ConvertToType] = "This property is the page type for Convert method.";
			PROPNames[ID_RotateAngle] = "RotateAngle";
			PROPDescs[ID_RotateAngle] = "This property is the rotation angle for rotation methods.";
			PROPNames[ID_Error] = "Error";
			PROPDescs[ID_Error] = "This property indicates an error happened.";
			PROPNames[ID_ErrorMessage] = "ErrorMessage";
			PROPDescs[ID_ErrorMessage] = "This property is the error message for last error happened.";
			PROPNames[ID_PagesPrinted] = "PagesPrinted";
			PROPDescs[ID_PagesPrinted] = "This property indicates how many pages have been printed when CheckPrinting event fires.";
			PROPNames[ID_PrintPageNum] = "PrintPageNumber";
			PROPDescs[ID_PrintPageNum] = "This property is the page number for the page to be printed when CheckPrinting event fires.";
			PROPNames[ID_SizeMode] = "SizeMode";
			PROPDescs[ID_SizeMode] = "This property indicates the way to scale the image relative to the image window. The default is Normal. If you set it to a type other than Normal, you cannot set it back to Normal.";
			PROPNames[ID_FrameWidth] = "FrameWidth";
			PROPDescs[ID_FrameWidth] = "This property is the width of the selection frame when SelectionMode is Frame.";
			PROPNames[ID_CropInFrame] = "CropInsizeFrame";
			PROPDescs[ID_CropInFrame] = "If this property is True, Crop and Copy methods will only include the area inside the selection frame. If this property is False, Crop and Copy will include the area covered by the selection frame.";
			PROPNames[ID_CompInfo] = "CompressionInfo";
			PROPDescs[ID_CompInfo] = "Compression information settings for saving the image.";
			PROPNames[ID_DataBind] = "DataBind";
			PROPDescs[ID_DataBind] = "Link the property FileName to a database field.";
			PROPNames[ID_ZOrder] = "Z-Order";
			PROPDescs[ID_ZOrder] = "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";
		}
		/// <summary>
		/// Creates one descriptor per property with its default value; the descriptor class sets
		/// the value type, for example clsPropBoolDesc for flags and PropImgSelTypeDesc for
		/// SelectionMode. Properties mirrored from the editor are marked both bReadOnly and
		/// bRuntimeReadOnly, and the indexer refreshes them from the editor on every read.
		/// </summary>
		void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false,"");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;

			// Position defaults to 0,0 and size to 100 by 100. The second argument is true only
			// for these six layout and visibility properties.
			propDescs[ID_Left] = new clsPropertyDesc(ID_Left, true,0);
			propDescs[ID_Top] = new clsPropertyDesc(ID_Top, true,0);
			propDescs[ID_Width] = new clsPropertyDesc(ID_Width, true,100);
			propDescs[ID_Height] = new clsPropertyDesc(ID_Height, true,100);
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, true,true);
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, true,true);

			propDescs[ID_AutoRefresh] = new clsPropBoolDesc(ID_AutoRefresh, false,false);
			propDescs[ID_CanCancelPrint] = new clsPropBoolDesc(ID_CanCancelPrint, false,true);
			propDescs[ID_CancelPrint] = new clsPropBoolDesc(ID_CancelPrint, false,false);
			propDescs[ID_ICMEnabled] = new clsPropBoolDesc(ID_ICMEnabled, false,false);
			propDescs[ID_ScaleAlgori] = new PropScaleAlgDesc(ID_ScaleAlgori, false,0);
			propDescs[ID_FileType] = new PropFileTypeDesc(ID_FileType, false,0);
			propDescs[ID_FileType].bReadOnly = true;
			propDescs[ID_FileType].bRuntimeReadOnly = true;
			propDescs[ID_FileName] = new clsPropFileDesc(ID_FileName, false,"");
			propDescs[ID_HasImage] = new clsPropBoolDesc(ID_HasImage, false,false);
			propDescs[ID_HasImage].bReadOnly = true;
			propDescs[ID_HasImage].bRuntimeReadOnly = true;
			propDescs[ID_ImageHeight] = new clsPropertyDesc(ID_ImageHeight, false,0);
			propDescs[ID_ImageHeight].bReadOnly = true;
			propDescs[ID_ImageHeight].bRuntimeReadOnly = true;
			propDescs[ID_ImageWidth] = new clsPropertyDesc(ID_ImageWidth, false,0);
			propDescs[ID_ImageWidth].bReadOnly = true;
			propDescs[ID_ImageWidth].bRuntimeReadOnly = true;
			propDescs[ID_Modified] = new clsPropBoolDesc(ID_Modified, false,false);
			propDescs[ID_Modified].bReadOnly = true;
			propDescs[ID_Modified].bRuntimeReadOnly = true;
			propDescs[ID_Palette] = new PropPaletteDesc(ID_Palette, false,0);
			// Some defaults carry explicit types: resolutions as long (200L), page count and page
			// number as short, and Zoom as the double 100.0. OnPropertyChange converts them with
			// ToInt, ToInt16 and ToFloat before handing them to the editor.
			propDescs[ID_ResolutionX] = new clsPropertyDesc(ID_ResolutionX, false,200L);
			propDescs[ID_ResolutionY] = new clsPropertyDesc(ID_ResolutionY, false,200L);
			propDescs[ID_ScaleHeight] = new clsPropertyDesc(ID_ScaleHeight, false,0);
			propDescs[ID_ScaleHeight].bReadOnly = true;
			propDescs[ID_ScaleHeight].bRuntimeReadOnly = true;
			propDescs[ID_ScaleWidth] = new clsPropertyDesc(ID_ScaleWidth, false,0);
			propDescs[ID_ScaleWidth].bReadOnly = true;
			propDescs[ID_ScaleWidth].bRuntimeReadOnly = true;
			propDescs[ID_MouseIcon] = new clsPropFileDesc(ID_MouseIcon, false,"");
			propDescs[ID_MousePointer] = new PropMousePointerDesc(ID_MousePointer, false,0);
			propDescs[ID_PageCount] = new clsPropertyDesc(ID_PageCount, false,(short)0);
			propDescs[ID_PageCount].bReadOnly = true;
			propDescs[ID_PageCount].bRuntimeReadOnly = true;
			propDescs[ID_PageNumber] = new clsPropertyDesc(ID_PageNumber, false,(short)1);
			propDescs[ID_PageType] = new PropPageTypeDesc(ID_PageType, false,0);
			propDescs[ID_PageType].bReadOnly = true;
			propDescs[ID_PageType].bRuntimeReadOnly = true;
			propDescs[ID_ReadyState] = new PropReadyStateDesc(ID_ReadyState, false,0);
			propDescs[ID_ReadyState].bReadOnly = true;
			propDescs[ID_ReadyState].bRuntimeReadOnly = true;
			propDescs[ID_ScrollBars] = new clsPropBoolDesc(ID_ScrollBars, false,true);
			propDescs[ID_ScrollX] = new clsPropertyDesc(ID_ScrollX, false,10);
			propDescs[ID_ScrollY] = new clsPropertyDesc(ID_ScrollY, false,10);
			propDescs[ID_ScrollShortcut] = new clsPropBoolDesc(ID_ScrollShortcut, false,true);
			// SelectionMode defaults to Simple; FrameWidth 3 and CropInsizeFrame true matter only
			// in Frame mode.
			propDescs[ID_CanSelect] = new PropImgSelTypeDesc(ID_CanSelect, false,enumImgSelType.Simple);
			propDescs[ID_SelRatioX] = new clsPropertyDesc(ID_SelRatioX, false,0);
			propDescs[ID_SelRatioY] = new clsPropertyDesc(ID_SelRatioY, false,0);
			propDescs[ID_Status] = new clsPropertyDesc(ID_Status, false,0);
			propDescs[ID_Status].bReadOnly = true;
			propDescs[ID_Status].bRuntimeReadOnly = true;
			propDescs[ID_UndoLevel] = new clsPropertyDesc(ID_UndoLevel, false,10);
			propDescs[ID_Zoom] = new clsPropertyDesc(ID_Zoom, false,100.0);
			propDescs[ID_SaveAtZoom] = new clsPropBoolDesc(ID_SaveAtZoom, false,true);
			propDescs[ID_SaveAs] = new clsPropMultiLangStringDesc(ID_SaveAs, false,"");
			propDescs[ID_SaveFileType] = new PropFileTypeDesc(ID_SaveFileType, false,0);
			propDescs[ID_SavePageType] = new PropPageTypeDesc(ID_SavePageType, false,0);
			propDescs[ID_SaveCompType] = new PropCompTypeDesc(ID_SaveCompType, false,0);
			propDescs[ID_SavePageNumber] = new clsPropertyDesc(ID_SavePageNumber, false,1);
			propDescs[ID_ConvertToType] = new PropPageTypeDesc(ID_ConvertToType, false,0);
			propDescs[ID_RotateAngle] = new clsPropertyDesc(ID_RotateAngle, false,0);
			propDescs[ID_Error] = new clsPropBoolDesc(ID_Error, false,false);
			propDescs[ID_Error].bReadOnly = true;
			propDescs[ID_Error].bRuntimeReadOnly = true;
			propDescs[ID_ErrorMessage] = new clsPropertyDesc(ID_ErrorMessage, false,"");
			propDescs[ID_ErrorMessage].bReadOnly = true;
			propDescs[ID_ErrorMessage].bRuntimeReadOnly = true;
			propDescs[ID_PagesPrinted] = new clsPropertyDesc(ID_PagesPrinted, false,0);
			propDescs[ID_PagesPrinted].bReadOnly = true;
			propDescs[ID_PagesPrinted].bRuntimeReadOnly = true;
			propDescs[ID_PrintPageNum] = new clsPropertyDesc(ID_PrintPageNum, false,1);
			propDescs[ID_PrintPageNum].bReadOnly = true;
			propDescs[ID_PrintPageNum].bRuntimeReadOnly = true;
			propDescs[ID_SizeMode] = new PropSizeModeDesc(ID_SizeMode, false,enumSizeMode.Normal);
			propDescs[ID_FrameWidth] = new clsPropertyDesc(ID_FrameWidth, false,3);
			propDescs[ID_CropInFrame] = new clsPropBoolDesc(ID_CropInFrame, false,true);
			propDescs[ID_CompInfo] = new PropCompInfoDesc(ID_CompInfo, false,0);
			// DataBind starts with no binding; once one is set, OnPropertyChange hooks
			// onRowIndexChange to it.
			propDescs[ID_DataBind] = new PropDataBindDesc(ID_DataBind, false,null);
			propDescs[ID_ZOrder] = new clsPropertyDesc(ID_ZOrder, false,0);

			clsProperty.AssignOwner(this);
		}

		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}
		/// <summary>
		/// The bounds check uses PROPNames, but the text comes from the localized table at the same
		/// index; an out-of-range index returns "".
		/// </summary>
		public string GetPropertyName(int index)
		{
			if(index >=0 && index < PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty,index);
			}
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if(index >=0 && index < PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,index);
			}
			return "";
		}

		/// <summary>
		/// Before returning the descriptor, refreshes its value from the live control for the
		/// properties the editor owns: position, size, display flags, file, page and scroll data,
		/// zoom and status. Image-dependent values refresh only while an image is shown, so
		/// otherwise the last stored value stays, except PageCount, which drops to 0. The refresh
		/// writes objProperty directly and does not trigger OnPropertyChange. After OnClosing no
		/// refresh happens, and an out-of-range index returns null.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc ret = null;
				if(index >= 0 && index < propDescs.Length)
				{
					ret = propDescs[index];
					if(!bClosed) switch(index)
						{
						case ID_Left:
							ret.objProperty.setProperty(Location.X);
							break;
						case ID_Top:
							ret.objProperty.setProperty(Location.Y);
							break;
						case ID_Width:
							ret.objProperty.setProperty(Size.Width);
							break;
						case ID_Height:
							ret.objProperty.setProperty(Size.Height);
							break;
						case ID_AutoRefresh:
							ret.objProperty.setProperty(axImgEdit1.AutoRefresh);
							break;
						case ID_CanCancelPrint:
							ret.objProperty.setProperty(axImgEdit1.UseCheckContinuePrinting);
							break;
						case ID_ICMEnabled:
							ret.objProperty.setProperty(axImgEdit1.DisplayICMEnabled);
							break;
						case ID_ScaleAlgori:
							ret.objProperty.setProperty(axImgEdit1.DisplayScaleAlgorithm);
							break;
						case ID_FileType:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty((ImgeditLibCtl.FileTypeConstants)axImgEdit1.FileType);
							break;
						case ID_FileName:
							ret.objProperty.setProperty(axImgEdit1.Image);
							break;
						case ID_HasImage:
							ret.objProperty.setProperty(axImgEdit1.ImageDisplayed);
							break;
						case ID_ImageHeight:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty(axImgEdit1.ImageHeight);
							break;
						case ID_ImageWidth:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty(axImgEdit1.ImageWidth);
							break;
						case ID_Modified:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty(axImgEdit1.ImageModified);
							break;
						case ID_Palette:
							ret.objProperty.setProperty(axImgEdit1.ImagePalette);
							break;
						case ID_ResolutionX:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty(axImgEdit1.ImageResolutionX);
							break;
						case ID_ResolutionY:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty(axImgEdit1.ImageResolutionY);
							break;
						case ID_ScaleHeight:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty(axImgEdit1.ImageScaleHeight);
							break;
						case ID_ScaleWidth:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty(axImgEdit1.ImageScaleWidth);
							break;
						case ID_MousePointer:
							ret.objProperty.setProperty(axImgEdit1.MousePointer);
							break;
						case ID_PageCount:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty(axImgEdit1.PageCount);
							else
								ret.objProperty.setProperty(0);
							break;
						case ID_PageNumber:
							ret.objProperty.setProperty(axImgEdit1.Page);
							break;
						case ID_PageType:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty((ImgeditLibCtl.PageTypeConstants)axImgEdit1.PageType);
							break;
						case ID_ReadyState:
							ret.objProperty.setProperty(axImgEdit1.ReadyState);
							break;
						case ID_ScrollBars:
							ret.objProperty.setProperty(axImgEdit1.ScrollBars);
							break;
						case ID_ScrollX:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty(axImgEdit1.ScrollPositionX);
							break;
						case ID_ScrollY:
							if(axImgEdit1.ImageDisplayed)
								ret.objProperty.setProperty(axImgEdit1.ScrollPositionY);
							break;
						case ID_ScrollShortcut:
							ret.objProperty.setProperty(axImgEdit1.ScrollShortcutsEnabled);
							break;
						case ID_CanSelect:
							ret.objProperty.setProperty(axImgEdit1.SelectionRectangle);
							break;
						case ID_Status:
							ret.objProperty.setProperty(axImgEdit1.StatusCode);
							break;
						case ID_UndoLevel:
							ret.objProperty.setProperty(axImgEdit1.UndoLevels);
							break;
						case ID_Zoom:
							ret.objProperty.setProperty(axImgEdit1.Zoom); 
							break;
					}
				}
				return ret;
			}
		}

		/// <summary> Return the property object with the given index. </summary>
		/// <param name="index">The index of the property object to get.</param>
		/// <returns> The property object. </returns>
		public clsPropertyDesc GetDescObject(int index)
		{
			// Unlike the indexer, returns the stored descriptor without refreshing it from the
			// editor.
			if(propDescs != null && index >=0 && index < propDescs.Length)
			{
				return propDescs[index];
			}
			return null;
		}

		/// <summary>
		/// Pushes the stored value of one property to the control or the editor. The value is
		/// always read back from propDescs rather than from rawData; setProperty and OnDeserialize
		/// call this after the descriptor already holds the new value. Properties with no case,
		/// such as the save settings, RotateAngle and CropInsizeFrame, only mark the control
		/// changed. Any exception is swallowed, and Changed is then not set.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if(index >= 0 && index < PropertyCount)
			{
				try
				{
					object val = propDescs[index].objProperty.getCoreValue();
					switch(index)
					{
						case ID_Left:
							Left = clsProperty.ToInt(val);
							break;
						case ID_Top:
							Top = clsProperty.ToInt(val);
							break;
						case ID_Width:
							Width = clsProperty.ToInt(val);
							break;
						case ID_Height:
							Height = clsProperty.ToInt(val);
							break;
						case ID_Visible:
							// Visible and Enabled are applied only at run time, so in the designer
							// a hidden or disabled control still appears and stays usable.
							if(clsAppGlobals.RunMode)
								Visible = clsProperty.ToBool(val);
							break;
						case ID_Enabled:
							if(clsAppGlobals.RunMode)
								Enabled = clsProperty.ToBool(val);
							break;
						case ID_AutoRefresh:
							axImgEdit1.AutoRefresh = clsProperty.ToBool(val);
							break;
						case ID_CanCancelPrint:
							axImgEdit1.UseCheckContinuePrinting = clsProperty.ToBool(val);
							break;
						case ID_ICMEnabled:
							axImgEdit1.DisplayICMEnabled = clsProperty.ToBool(val);
							break;
						case ID_ScaleAlgori:
							axImgEdit1.DisplayScaleAlgorithm = PropScaleAlg.ToScaleAlg(val);
							break;
						case ID_FileName:
						{
							// A non-empty name is resolved through clsPropFile.GetFilePath, the
							// old image is cleared and the new one displayed; an empty name clears
							// the display. Either way, a SizeMode other than Normal is reapplied
							// to the newly loaded image.
							string Filename = clsProperty.ToString(val);
							if(Filename.Length > 0)
							{
								Filename = clsPropFile.GetFilePath(Filename);
								axImgEdit1.ClearDisplay();
								axImgEdit1.Image = Filename;
								axImgEdit1.Display();
							}
							else
							{
								axImgEdit1.Image = Filename;
								axImgEdit1.ClearDisplay();
							}
							// The enum's numeric value is passed directly as the FitTo code, in
							// line with the codes 0 to 3 that DO uses for the fit methods.
							enumSizeMode mode = PropSizeMode.ToSizeMode(propDescs[ID_SizeMode].objProperty.getCoreValue());
							if(mode != enumSizeMode.Normal)
							{
								int i = (int)mode;
								axImgEdit1.FitTo((short)i, true);
							}
							break;
						}
						case ID_Palette:
							axImgEdit1.ImagePalette = PropPalette.ToPalette(val);
							break;
						case ID_ResolutionX:
							axImgEdit1.ImageResolutionX = clsProperty.ToInt(val);
							break;
						case ID_ResolutionY:
							axImgEdit1.ImageResolutionY = clsProperty.ToInt(val);
							break;
						case ID_MouseIcon:
						{
							// The mouse icon is loaded only if the file exists; a missing file
							// leaves the current icon in place.
							string Filename = clsProperty.ToString(val);
							if(File.Exists(Filename))
							{
								axImgEdit1.MouseIcon = Image.FromFile(Filename);
							}
							break;
						}
						case ID_MousePointer:
							axImgEdit1.MousePointer = PropMousePointer.ToMousePointer(val);
							break;
						case ID_PageNumber:
							axImgEdit1.Page = clsProperty.ToInt16(val);
							break;
						case ID_ScrollBars:
							axImgEdit1.ScrollBars = clsProperty.ToBool(val);
							break;
						case ID_ScrollX:
							axImgEdit1.ScrollPositionX = clsProperty.ToInt(val);
							break;
						case ID_ScrollY:
							axImgEdit1.ScrollPositionY = clsProperty.ToInt(val);
							break;
						case ID_ScrollShortcut:
							axImgEdit1.ScrollShortcutsEnabled = clsProperty.ToBool(val);
							break;
						case ID_CanSelect:
						{
							// None turns rectangles off and closes the selector. Simple closes the
							// selector and turns on the editor's rectangle only at run time, so
							// rectangles can be drawn only then. Frame turns the rectangle off and
							// opens the selector window, which createSelector does only at run
							// time. setRatio then hands the fixed ratio to any live selector.
							enumImgSelType mode = PropImgSelType.ToImgSelType(val);
							if(mode == enumImgSelType.None)
							{
								axImgEdit1.SelectionRectangle = false;
								closeSelector();
							}
							else if(mode == enumImgSelType.Simple)
							{
								closeSelector();
								if(clsAppGlobals.RunMode)
								{
									axImgEdit1.SelectionRectangle = true;
								}
								else
								{
									axImgEdit1.SelectionRectangle = false;
								}
							}
							else if(mode == enumImgSelType.Frame)
							{
								axImgEdit1.SelectionRectangle = false;
								createSelector();
							}
							setRatio();
							break;
						}
						case ID_SelRatioX:
							// Ratio changes reach only a live Frame selector here; Simple mode
							// reads the ratio later, in adjustSelection, at copy, cut or crop
							// time.
							setRatio();
							break;
						case ID_SelRatioY:
							setRatio();
							break;
						case ID_UndoLevel:
							axImgEdit1.UndoLevels = clsProperty.ToInt(val);
							break;
						case ID_Zoom:
							axImgEdit1.Zoom = clsProperty.ToFloat(val);
							break;
						case ID_SizeMode:
							// SizeMode is applied only while an image is shown. Switching back to
							// Normal does nothing, so the current fit stays in place; the FileName
							// case reapplies the mode after the next load.
							if(axImgEdit1.ImageDisplayed)
							{
								enumSizeMode mode = PropSizeMode.ToSizeMode(val);
								if(mode != enumSizeMode.Normal)
								{
									int i = (int)mode;
									axImgEdit1.FitTo((short)i, true);
								}
							}
							break;
						case ID_FrameWidth:
							// Frame width changes go straight to a live selector; createSelector
							// also reads this property when it opens one.
							if(imgSelector != null && !imgSelector.IsDisposed)
							{
								imgSelector.SetFrameWidth(clsProperty.ToInt(val));
							}
							break;
						case ID_DataBind:
							// Registers onRowIndexChange with the data binding, so each row change
							// loads the bound file name.
							DataBind tmpDB = propDescs[ID_DataBind].objProperty.getCoreValue()as DataBind;
							if(tmpDB != null)
							{
								tmpDB.SetOnRowChange(new fnOnRowIndexChange(onRowIndexChange));
							}
							break;

						case ID_ZOrder:
							// Only once loaded does the hosting EPForm recompute the order of all
							// its controls, so replaying properties during load does not reorder
							// the form.
							ZOrder = clsProperty.ToInt(propDescs[ID_ZOrder].objProperty.getCoreValue());
							if(bLoaded)
							{
								EPForm frm = this.FindForm() as EPForm;
								if(frm!=null && !frm.IsDisposed)
									frm.SetZOrders();
							}
							break;
					}
					// Marks the control dirty for the designer; in run mode Changed ignores the
					// write.
					Changed = true;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Dirty flag for design mode. Writes at run time are dropped, so it keeps its last
		/// design-time value.
		/// </summary>
		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				if(!clsAppGlobals.RunMode)
				{
					bDirty = value;
				}
			}
		}

		/// <summary>
		/// Writes the value into the descriptor, keyed for multi-valued properties, and calls
		/// OnPropertyChange only when the descriptor reports a change. Setting the same value twice
		/// therefore does not reload a file or reapply a fit. Out-of-range indexes are ignored.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if(index >= 0 && index < propDescs.Length)
			{
				bool bChanged;
				if(propDescs[index].objProperty.IsMultipleValued())
				{
					bChanged = propDescs[index].objProperty.setProperty(key, oValue);
				}
				else
				{
					bChanged = propDescs[index].objProperty.setProperty(oValue);
				}
				if(bChanged)
				{
					bool bReload = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref bReload);
				}
			}
		}

		/// <summary>
		/// Reads through the indexer, so values the editor owns are refreshed first. Multi-valued
		/// properties return the entry for key; the others ignore it.
		/// </summary>
		public object getProperty(int index, object key)
		{
			clsPropertyDesc desc = ((IProperties)this)[index];
			if(desc != null)
			{
				if(desc.objProperty.IsMultipleValued())
				{
					return desc.objProperty.getCoreValue(key);
				}
				return desc.objProperty.getCoreValue();
			}
			return null;
		}

		#endregion 

		#region Private utility methods
		/// <summary>
		/// Synchronizes a live selector with FixRatioX, FixRatioY and the image's shape. When both
		/// are above 0 the width/height ratio is fixed, so 4 and 3 give 1.333; a 0 or negative
		/// value in either frees it. The image ratio is updated only while the editor reports a
		/// positive size, so 800 by 600 gives 1.333, and then RefreshBox redraws. A disposed
		/// selector reference is dropped first.
		/// </summary>
		protected void setRatio()
		{
			if(imgSelector != null && imgSelector.IsDisposed)
			{
				imgSelector = null;
			}

			if(imgSelector != null)
			{
				int nF1 = clsProperty.ToInt( propDescs[ID_SelRatioX].objProperty.getCoreValue() );
				int nF2 = clsProperty.ToInt( propDescs[ID_SelRatioY ].objProperty.getCoreValue() );
				if(nF1 > 0 && nF2 > 0)
				{
					double dR = (double)nF1/ (double)nF2;
					imgSelector.FixedRatio = true;
					imgSelector.WHRatio = dR;
				}
				else
				{
					imgSelector.FixedRatio = false;
				}
				if(axImgEdit1.ImageHeight>0 && axImgEdit1.ImageWidth > 0)
					imgSelector.imgWHRatio = (double)axImgEdit1.ImageWidth / (double) axImgEdit1.ImageHeight ;
				imgSelector.RefreshBox();
			}
		}
		/// <summary>
		/// Closes the selector if it is still open and drops the reference; with no selector it
		/// does nothing.
		/// </summary>
		protected void closeSelector()
		{
			if(imgSelector != null)
			{
				if(!imgSelector.IsDisposed)
					imgSelector.Close();
				imgSelector = null;
			}
		}

		/// <summary>
		/// Opens the Frame-mode selector only at run time and only when none is alive. It makes the
		/// enclosing form the owner, links the selector to this control, then applies FrameWidth
		/// and the ratio. A disposed reference is discarded first, so a closed selector can be
		/// reopened.
		/// </summary>
		protected void createSelector()
		{
			if(imgSelector != null && imgSelector.IsDisposed)
			{
				imgSelector = null;
			}
			if(imgSelector == null && clsAppGlobals.RunMode)
			{
				imgSelector = new frmImgselector();
				imgSelector.Show();
				imgSelector.Owner = this.FindForm();
				imgSelector.EP_SetOwner(this);
				imgSelector.SetFrameWidth(clsProperty.ToInt(propDescs[ID_FrameWidth].objProperty.getCoreValue()));
				setRatio();
			}
		}
		/// <summary>
		/// Shrinks the remembered Simple-mode rectangle to the FixRatioX:FixRatioY ratio, keeping
		/// its top-left corner, and redraws it in the editor. The side that is too long is cut: at
		/// 1:1, both 200 by 100 and 100 by 300 become 100 by 100. Results truncate, so 4:3 on 100
		/// by 100 gives a height of 75. If either ratio value is 0 or less, the rectangle is left
		/// as drawn and not redrawn.
		/// </summary>
		void adjustSelection()
		{
			int nF1 = clsProperty.ToInt( propDescs[ID_SelRatioX].objProperty.getCoreValue() );
			int nF2 = clsProperty.ToInt( propDescs[ID_SelRatioY].objProperty.getCoreValue() );
			if(nF1 > 0 && nF2 > 0)
			{
				double dR = nF2;
				dR = nF1 / dR;
				if(nSelW > dR * nSelH)
				{
					nSelW = (int)(dR * nSelH);
				}
				else
				{
					nSelH = (int)(nSelW / dR);
				}
				axImgEdit1.DrawSelectionRect(nSelX, nSelY, nSelW, nSelH);
			}
		}
		/// <summary>
		/// Keeps the editor filling the whole control after every resize; errors from the ActiveX
		/// control are ignored.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			try
			{
				axImgEdit1.Width = this.Width;
				axImgEdit1.Height = this.Height;
			}
			catch
			{
			}
		}
		/// <summary>
		/// Builds "ID" plus the numeric ID, for example "ID12", sets it as the editor's
		/// ImageControl and returns it, matching what OnDeserialize assigns.
		/// </summary>
		public string GetLinkName()
		{
			string sLink = "ID" + nID.ToString();
			axImgEdit1.ImageControl = sLink;
			return sLink;
		}
		/// <summary>
		/// Sets the editor's zoom directly, bypassing the Zoom descriptor and OnPropertyChange; the
		/// indexer picks up the new value on its next read.
		/// </summary>
		public void SetZoom(float z)
		{
			axImgEdit1.Zoom = z;
		}
		/// <summary>
		/// Only sets the editor's Image name. Unlike the FileName property, this neither resolves
		/// the path nor displays the image.
		/// </summary>
		public void SetFilename(string f)
		{
			axImgEdit1.Image = f;
		}
		/// <summary> Bind the filename property to database field. </summary>
		/// <param name="sender"> 
		/// </param>
		/// <param name="row"> data row received </param>
		/// <param name="blobRow"> blob field currently read, null if current field is non-blob type</param>
		void onRowIndexChange(object sender, DataRow row, BLOBRow blobRow)
		{
			// Bind here, update property using row data
			DataBind tmpDB = PropDataBind.ToDataBind(propDescs[ID_DataBind].objProperty.getCoreValue());
			// The bound column's value is read as a string, resolved as a file path and then
			// passed to setProperty, so the image reloads only when the file name differs. A
			// missing binding or row, or an empty BoundField, does nothing.
			if(tmpDB!=null && row !=null && row.ItemArray != null)
			{
				string sbf = tmpDB.BoundField;
				if(sbf.Length>0)
				{
					string sTemp = clsProperty.ToString(row[sbf]);
					sTemp = clsPropFile.GetFilePath(sTemp);
					((IProperties)this).setProperty(ID_FileName, null, sTemp);
				}
			}
		}
		/// <summary>
		/// Height left for the image. In any size mode other than Normal and FitToHeight, with an
		/// image shown that is wider than the editor, 16 is subtracted for a horizontal scroll bar.
		/// For example, height 300 in BestFit with an image 2000 wide in a 500-wide editor gives
		/// 284.
		/// </summary>
		public int Height0
		{
			get
			{
				enumSizeMode ds = PropSizeMode.ToSizeMode(propDescs[ID_SizeMode].objProperty.getCoreValue());
				if(ds == enumSizeMode.Normal || ds == enumSizeMode.FitToHeight )
				{
					return this.Height;
				}
				else
				{
					if(axImgEdit1.ImageDisplayed)
					{
						if(axImgEdit1.ImageWidth > axImgEdit1.Width)
						{
							// ScrollBoxSize is 16. When the image is wider than the control
							// in a fitting mode, a horizontal scroll bar takes that height.
							// Controls 16 pixels or smaller are returned unchanged.
							if(this.Height > ScrollBoxSize)
								return this.Height - ScrollBoxSize;
							else
								return this.Height;
						}
						else 
							return this.Height;
					}
					else 
						return this.Height;
				}
			}
		}
		/// <summary>
		/// Mirror of Height0: 16 is subtracted for a vertical scroll bar when the mode is neither
		/// Normal nor FitToWidth and the image is taller than the editor. Widths of 16 or less come
		/// back unchanged.
		/// </summary>
		public int Width0
		{
			get
			{
				enumSizeMode ds = PropSizeMode.ToSizeMode(propDescs[ID_SizeMode].objProperty.getCoreValue());
				if(ds == enumSizeMode.Normal || ds == enumSizeMode.FitToWidth )
				{
					return this.Width;
				}
				else
				{
					if(axImgEdit1.ImageDisplayed)
					{
						if(axImgEdit1.ImageHeight > axImgEdit1.Height)
						{
							if(this.Width > ScrollBoxSize)
								return this.Width - ScrollBoxSize;
							else
								return this.Width;
						}
						else 
							return this.Width;
					}
					else 
						return this.Width;
				}
			}
		}
		
		#endregion

		#region Serialization
		/// <summary> Serialize this instance into the provided SerializationInfo. </summary>
		/// <param name = "info"> 
		/// The SerializationInfo with which to serialize the instance. 
		/// </param>
		/// <param name = "context"> 
		/// The StreamingContext containing the serialization context.
		/// </param>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// All stored state is written by clsPerformerSerializer; this class adds no fields of
			// its own.
			clsPerformerSerializer p = new clsPerformerSerializer(this);
			p.Save(info, context);
		}

		/// <summary> Deserialize the instance from the provided SerializationInfo. </summary>
		/// <param name = "info"> 
		/// The SerializationInfo with which to deserialize the instance. 
		/// </param>
		/// <param name = "context"> 
		/// The StreamingContext containing the deserialization context.
		/// </param>
		protected ImageBox( SerializationInfo info, StreamingContext context )
		{
			// Init must run before Load so that the editor, descriptors and events exist for the
			// serializer to fill. OnDeserialize later pushes the loaded values to the editor.
			Init();
			clsPerformerSerializer p = new clsPerformerSerializer(this);
			p.Load(info, context);
			// A stream can leave slot 33 (ID_CanSelect) holding a
			// property that is not a selection-type property. In that case it is replaced with a
			// default Simple selection property, so the PropImgSelType conversions in DO read a
			// valid mode.
			if(!(propDescs[ID_CanSelect].objProperty is PropImgSelType))
				propDescs[ID_CanSelect] = new PropImgSelTypeDesc(ID_CanSelect, false, enumImgSelType.Simple);
		}


		#endregion

		#region EP2.0 Additional
		/// <summary>
		/// These deserialization hooks have no work to do for this control.
		/// </summary>
		public void OnDeserializeFirst0()
		{
		}
		public void OnDeserialize2()
		{
		}
		public void ResetDeserialize()
		{
		}
		public int ZOrder
		{
			get
			{
				return zorder;
			}
			set
			{
				zorder = value;
			}
		}
		#endregion
		#region EP Additional
		/// <summary>
		/// Returns a fixed comma-separated list of file names; some entries carry a suffix after a
		/// '|'.
		/// </summary>
		public string DistributionFiles()
		{
			return "AxInterop.ImgeditLibCtl.dll,Interop.ImgeditLibCtl.dll,IMGADMIN.OCX|R{009541A0-3B81-101C-92F3-040224009C02},IMGCMN.DLL,IMGEDIT.OCX|R{6D940280-9F11-11CE-83FD-02608C3EC08A},IMGSCAN.OCX|R{84926CA0-2941-101C-816F-0E6013114B7F},IMGSHL.DLL,JPEG1X32.DLL,JPEG2X32.DLL,OIENG400.DLL,OIPRT400.DLL,OISLB400.DLL,OISSQ400.DLL,OITWA400.DLL,OIUI400.DLL,TIFFLT.DLL,XIFFR3_0.DLL,stdole.dll";
		}
		#endregion
		
		/// <summary>
		/// Feeds a synthetic mouse event straight to the host-side event, without the editor and
		/// without moving a frame selector.
		/// </summary>
		public void SimMouseDown(MouseEventArgs e)
		{
			eMouseDown.epMouseHandler(this, e);
		}
		public void SimMouseMove(MouseEventArgs e)
		{
			eMouseMove.epMouseHandler(this, e);
		}
		public void SimMouseUp(MouseEventArgs e)
		{
			eMouseUp.epMouseHandler(this, e);
		}
		#region Events
		// Events
		// 
		private void axImgEdit1_ClickEvent(object sender, System.EventArgs e)
		{
			// Click and double-click are forwarded with their original arguments and this control
			// as the sender.
			eClick.epHandler(this, e);
		}

		private void axImgEdit1_DblClick(object sender, System.EventArgs e)
		{
			eDblClick.epHandler(this, e);
		}

		private void axImgEdit1_CheckContinuePrinting(object sender, AxImgeditLibCtl._DImgEditEvents_CheckContinuePrintingEvent e)
		{
			// Publishes page progress in the read-only print properties and resets CancelPrint to
			// false before firing CheckPrinting. A handler must therefore set CancelPrint to true
			// during this event to stop printing; a true value afterwards sets ContinuePrinting to
			// false.
			propDescs[ID_PrintPageNum].objProperty.setProperty(e.currentPage);
			propDescs[ID_PagesPrinted].objProperty.setProperty(e.pagesPrinted);
			propDescs[ID_CancelPrint].objProperty.setProperty(false);
			eChkPrint.epHandler(this, new EventArgs());
			if(clsProperty.ToBool(propDescs[ID_CancelPrint].objProperty.getCoreValue()))
			{
				axImgEdit1.ContinuePrinting = false;
			}
		}

		private void axImgEdit1_Close(object sender, System.EventArgs e)
		{
			// The remembered selection belonged to the closed image, so the flag is cleared before
			// host actions run.
			bHasSelection = false;
			eClose.epHandler(this, e);
		}

		private void axImgEdit1_Error(object sender, AxImgeditLibCtl._DImgEditEvents_ErrorEvent e)
		{
			// Sets Error and builds ErrorMessage before firing the Error event, so handlers can
			// read both. For example, description "Bad page", source "Img", number 5 and scode 7
			// give "Bad page. Source=Img. Error Number:5. Code=7"; without a source, the ".
			// Source=" part is left out.
			propDescs[ID_Error].objProperty.setProperty(true);
			string sError = "";
			if(e.description != null)
				sError += e.description;
			if(e.source != null)
			{
				sError += ". Source=";
				sError += e.source;
			}
			sError += ". Error Number:";
			sError += e.number.ToString();
			sError += ". Code=";
			sError += e.scode.ToString();
			
			propDescs[ID_ErrorMessage].objProperty.setProperty(sError);
			eError.epHandler(this, new EventArgs());
		}

		private void axImgEdit1_ReadyStateChange(object sender, AxImgeditLibCtl._DImgEditEvents_ReadyStateChangeEvent e)
		{
			// Ready-state and scroll changes fire the host events with empty arguments; handlers
			// read ReadyState or the scroll positions through the properties.
			eState.epHandler(this, new EventArgs());
		}

		private void axImgEdit1_Scroll(object sender, System.EventArgs e)
		{
			eScroll.epHandler(this, new EventArgs());
		}

		private void axImgEdit1_SelectionRectDrawn(object sender, AxImgeditLibCtl._DImgEditEvents_SelectionRectDrawnEvent e)
		{
			// An empty or inverted rectangle clears the selection and fires no event. Otherwise
			// the rectangle is stored for Copy, Crop and Cut, and Selection fires.
			if(e.width <= 0 || e.height <= 0)
			{
				bHasSelection = false;
				return;
			}
			bHasSelection = true;
			nSelX = e.left;
			nSelY = e.top;
			nSelW = e.width;
			nSelH = e.height;
			eSelRect.epHandler(this, new EventArgs());
		}

		private void axImgEdit1_MouseDownEvent(object sender, AxImgeditLibCtl._DImgEditEvents_MouseDownEvent e)
		{
			// Turns the editor's button bitmask into one MouseButtons value; the last matching bit
			// wins, so 0x03 reports Right and 0x05 reports Middle. Clicks are always 1 and the
			// wheel delta 0. After the host event, a live Frame selector starts a drag from this
			// point at run time.
			MouseButtons button = 0;
			if((e.button & 0x01) != 0)
				button = MouseButtons.Left; 
			if((e.button & 0x02) != 0)
				button = MouseButtons.Right; 
			if((e.button & 0x04) != 0)
				button = MouseButtons.Middle; 
			MouseEventArgs eNew = new MouseEventArgs(button, 1, e.x, e.y, 0);
			eMouseDown.epMouseHandler(this, eNew);
			if(imgSelector != null && clsAppGlobals.RunMode && !imgSelector.IsDisposed)
			{
				imgSelector.StartMoveSelection(e.x, e.y);
			}
		}

		private void axImgEdit1_MouseMoveEvent(object sender, AxImgeditLibCtl._DImgEditEvents_MouseMoveEvent e)
		{
			// Same button mapping as mouse-down; a live selector at run time follows the pointer.
			MouseButtons button = 0;
			if((e.button & 0x01) != 0)
				button = MouseButtons.Left; 
			if((e.button & 0x02) != 0)
				button = MouseButtons.Right; 
			if((e.button & 0x04) != 0)
				button = MouseButtons.Middle; 
			MouseEventArgs eNew = new MouseEventArgs(button, 1, e.x, e.y, 0);
			eMouseMove.epMouseHandler(this, eNew);
			if(imgSelector != null && clsAppGlobals.RunMode && !imgSelector.IsDisposed)
			{
				imgSelector.MoveSelection(e.x, e.y);
			}
		}

		private void axImgEdit1_MouseUpEvent(object sender, AxImgeditLibCtl._DImgEditEvents_MouseUpEvent e)
		{
			// Same button mapping again; a live selector at run time ends its drag here.
			MouseButtons button = 0;
			if((e.button & 0x01) != 0)
				button = MouseButtons.Left; 
			if((e.button & 0x02) != 0)
				button = MouseButtons.Right; 
			if((e.button & 0x04) != 0)
				button = MouseButtons.Middle; 
			MouseEventArgs eNew = new MouseEventArgs(button, 1, e.x, e.y, 0);
			eMouseUp.epMouseHandler(this, eNew);
			if(imgSelector != null && clsAppGlobals.RunMode && !imgSelector.IsDisposed)
			{
				imgSelector.FinishMoveSelection();
			}
		}

		private void axImgEdit1_KeyDownEvent(object sender, AxImgeditLibCtl._DImgEditEvents_KeyDownEvent e)
		{
			// The key code is cast to Keys. KeyDown fires first, then the general KeyPress event,
			// then, when emKeyPress returns an event for this key, that per-key event with the key
			// code, two false flags and the shift state as parameters.
			KeyEventArgs eNew = new KeyEventArgs((Keys)e.keyCode);
			eKeyDown.epKeyHandler(this, eNew);
			emKeyPress.epHandler( this, eNew);
			IEvent ev = emKeyPress.GetKeyEventForFiring(eNew.KeyCode);
			if(ev != null)
			{
				EPKeyEventArgs evPar = new EPKeyEventArgs();
				evPar.setParameter(0, e.keyCode);
				evPar.setParameter(1, false);
				evPar.setParameter(2, false);
				evPar.setParameter(3, e.shift);
				evPar.e = eNew;
				ev.getBaseEvent().FireEvent(this, evPar);
			}
		}

		private void axImgEdit1_KeyUpEvent(object sender, AxImgeditLibCtl._DImgEditEvents_KeyUpEvent e)
		{
			// Key-up fires only KeyUp; per-key events fire on key-down.
			KeyEventArgs eNew = new KeyEventArgs((Keys)e.keyCode);
			eKeyUp.epKeyHandler(this, eNew);
		}
		#endregion

		#region EP VB UI

		const int ScrollBoxSize = 16;
		/// <summary>
		/// Returned by the Version property.
		/// </summary>
		const short VERSION = 1;

		/// <summary>
		/// Host event IDs for the editor events; EventIDtoIndex maps 100 to 108 to EPevents slots 5
		/// to 13. A new event therefore needs the next ID, a slot and a larger eventCount.
		/// </summary>
		const int IDE_Click = 100;
		const int IDE_DblClick = 101;
		const int IDE_CheckPrint = 102;
		const int IDE_Close = 103;
		const int IDE_Error = 104;
		const int IDE_ReadyChange = 105;
		const int IDE_Scroll = 106;
		const int IDE_SelectRect = 107;
		const int IDE_KeyPress = 108;

		/// <summary>
		/// Method IDs double as indexes into objMethods and into the method text tables;
		/// MethodCount sizes that array.
		/// </summary>
		const int IDM_SetProp = 0;
		const int IDM_AssignActs = 1;
		const int IDM_Clear = 2;
		const int IDM_Copy = 3;
		const int IDM_Crop = 4;
		const int IDM_Cut = 5;
		const int IDM_Paste = 6;
		const int IDM_PasteDone = 7;
		const int IDM_Convert = 8;
		const int IDM_Delete = 9;
		const int IDM_Restore = 10;
		const int IDM_ShowBlank = 11;
		const int IDM_BestFit = 12;
		const int IDM_FitWidth = 13;
		const int IDM_FitHeight = 14;
		const int IDM_Inch2Inch = 15;
		const int IDM_Flip = 16;
		const int IDM_Print = 17;
		const int IDM_Redo = 18;
		const int IDM_Refresh = 19;
		const int IDM_RotateAll = 20;
		const int IDM_RotateLeft = 21;
		const int IDM_RotateRight = 22;
		const int IDM_Save = 23;
		const int IDM_SaveAs = 24;
		const int IDM_SavePage = 25;
		const int IDM_ScrollUp = 26;
		const int IDM_ScrollDown = 27;
		const int IDM_ScrollLeft = 28;
		const int IDM_ScrollRight = 29;
		const int IDM_ShowPageAtt = 30;
		const int IDM_Undo = 31;
		const int IDM_ZoomToSel = 32;
		const int IDM_MoveSelH = 33;
		const int IDM_MoveSelV = 34;
		const int IDM_SizeSelBox = 35;
		const int IDM_BringUp = 36;
		const int MethodCount = 37;

		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the localized tables, and
		/// PropertyCount sizes all of them, so the IDs must stay contiguous from 0.
		/// </summary>
		const short ID_Name = 0;
		const short ID_Left = 1;
		const short ID_Top = 2;
		const short ID_Width = 3;
		const short ID_Height = 4;
		const short ID_Visible = 5;
		const short ID_Enabled = 6;
		const short ID_AutoRefresh = 7;
		const short ID_CanCancelPrint = 8;
		const short ID_CancelPrint = 9;
		const short ID_ICMEnabled = 10;
		const short ID_ScaleAlgori = 11;
		const short ID_FileType = 12;
		const short ID_FileName = 13;
		const short ID_HasImage = 14;
		const short ID_ImageHeight = 15;
		const short ID_ImageWidth = 16;
		const short ID_Modified = 17;
		const short ID_Palette = 18;
		const short ID_ResolutionX = 19;
		const short ID_ResolutionY = 20;
		const short ID_ScaleHeight = 21;
		const short ID_ScaleWidth = 22;
		const short ID_MouseIcon = 23;
		const short ID_MousePointer = 24;
		const short ID_PageCount = 25;
		const short ID_PageNumber = 26;
		const short ID_PageType = 27;
		const short ID_ReadyState = 28;
		const short ID_ScrollBars = 29;
		const short ID_ScrollX = 30;
		const short ID_ScrollY = 31;
		const short ID_ScrollShortcut = 32;
		const short ID_CanSelect = 33;
		const short ID_SelRatioX = 34;
		const short ID_SelRatioY = 35;
		const short ID_Status = 36;
		const short ID_UndoLevel = 37;
		const short ID_Zoom = 38;
		const short ID_SaveAtZoom = 39;
		const short ID_SaveAs = 40;
		const short ID_SaveFileType = 41;
		const short ID_SavePageType = 42;
		const short ID_SaveCompType = 43;
		const short ID_SavePageNumber = 44;
		const short ID_ConvertToType = 45;
		const short ID_RotateAngle = 46;
		const short ID_Error = 47;
		const short ID_ErrorMessage = 48;
		const short ID_PagesPrinted = 49;
		const short ID_PrintPageNum = 50;
		const short ID_SizeMode = 51;
		const short ID_FrameWidth = 52;
		const short ID_CropInFrame = 53;
		const short ID_CompInfo = 54;
		const short ID_DataBind = 55;
		const short ID_ZOrder = 56;
		const short PropertyCount = 57;


		/// <summary>
		/// Builds the seven localized text tables, each keyed by CatID and TYPENAME with its own
		/// base number and seeded with the default texts from the static name arrays. It must run
		/// after those arrays are filled, which the static constructor's order ensures.
		/// </summary>
		private static void InitUIRes()
		{
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);

			objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			ushort i = 0;    
			for(;i<PropertyCount;i++) 
			{    
				objUIProperty.SetDefault(i, PROPNames[i]);        
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);    
			}

			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			i = 0;    
			for(;i<eventCount;i++) 
			{    
				objUIEvent.SetDefault(i, EventNames[i]);        
				objUIEventDesc.SetDefault(i, EventDescs[i]);    
			}

			objUIMethod = new clsUIMessages((ushort)objMethods.Length, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages((ushort)objMethods.Length, CatID, TYPENAME, 1200, "Method descriptions");
			i = 0;    
			for(;i<objMethods.Length;i++) 
			{    
				objUIMethod.SetDefault(i, objMethods[i].MethodName);        
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);    
			}
		}

		/// <summary>
		/// Returns the seven tables in a fixed order: type, property names, property descriptions,
		/// event names, event descriptions, method names, method descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] ret = new IUIText[7];
			ret[0] = objUIType; ret[1] = objUIProperty; ret[2] = objUIPropertyDesc; ret[3] = objUIEvent;
			ret[4] = objUIEventDesc; ret[5] = objUIMethod; ret[6] = objUIMethodDesc;
			return ret;
		}

		/// <summary>
		/// Shared by all instances and set in the static constructor; the StaticTypeName and
		/// StaticDescription setters also overwrite TYPENAME and sDesc.
		/// </summary>
		static string TYPENAME;
		static string sDesc;
		static Image DefImg;
		// count of supported events
		static short eventCount = 14;
		/// <summary>
		/// Category number passed to every localized text table that InitUIRes creates.
		/// </summary>
		const ushort CatID = 58;
		/// <summary>
		/// Sized from eventCount, which is declared just above. Static initializers run in text
		/// order, so moving these arrays above eventCount would give them length 0.
		/// </summary>
		static string[] EventNames = new string[eventCount];
		static string[] EventDescs = new string[eventCount];
		// count of supported methods
		static clsMethod[] objMethods = new clsMethod[MethodCount];

		// names and descriptions
		static string[] PROPNames = new string[PropertyCount];
		static string[] PROPDescs = new string[PropertyCount];
		// ui text objects, which allow of changes in the names, and texts displayed in the dialog boxes (Designer and Event browser)
		// by changing the language setting in the menu "View\User interface language".
		static clsUIMessages objUIType, objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc, objUIMethod, objUIMethodDesc; 
		#endregion
	}

}
