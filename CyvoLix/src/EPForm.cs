/*
 * Implements a page window: a WinForms Form that exposes numbered properties, events and methods
 * through IPerformer and IProperties, so that a designer and a run-time engine can handle it like
 * any other performer. Property values live in propDescs, indexed by the ID_ constants.
 * OnPropertyChange pushes a stored value onto the live form, and the property indexer copies live
 * form state back into the store once bLoaded is true. Actions arrive in DO, keyed by the IDM_
 * constants, and WinForms input is turned into the page events held in EPevents. CopyToMem writes
 * the page loader, the controls and the child performers to one stream, GetFromMem rebuilds them
 * in the same order, and OnDeserialize and then OnDeserialize2 finish the page; the static name
 * and method tables built once in the type constructor are shared by every page.
 */
using System;
using System.Windows.Forms ;
using System.Drawing ;
using System.Data;
using Microsoft.Win32 ;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.CompilerServices;
using System.IO ;
using System.ComponentModel ;
namespace CyvoLix
{
	/// <summary>
	/// One class serves both the designer and the running application. clsAppGlobals.RunMode picks
	/// the branch in most overrides, and the two branches often do quite different things to the
	/// same live form.
	/// </summary>
	[Serializable]
		public class EPForm : Form , IPerformer, Iepid, IProperties, ISerializable, IUIResource 
	{
		/// <summary>
		/// True only while the ShowDialog action is inside its clsAppGlobals.ShowModule call; it is
		/// set just before that call and cleared just after it.
		/// </summary>
		public bool ModuleState =false;
		/// <summary>
		/// Set by the CancelKey action. OnKeyDown and OnKeyUp reset it at the start of each
		/// run-mode key event and test it after running the handlers, and OnKeyPress marks the
		/// character handled while it is still set.
		/// </summary>
		protected bool bCancelKey = false;
		/// <summary>
		/// Arguments of the last run-mode KeyDown or KeyUp. The KeyCode, KeyControl, KeyAlt,
		/// KeyShift and KeyTest property reads use it; while it is null they report 0 or false.
		/// </summary>
		protected KeyEventArgs eKeyArgs = null;
		/// <summary>
		/// In design mode, false stops OnPropertyChange from applying Left, Top, ControlBox and
		/// BorderStyle to the live form; run mode ignores this flag.
		/// </summary>
		public bool ShowLocationInDesign = true;
		/// <summary>
		/// Category number passed to every clsUIMessages table that the static constructor builds
		/// for this type.
		/// </summary>
		private const ushort CatID = 2;
		/// <summary>
		/// Backing delegate of the OnPaintBackGround event. OnPaint invokes it after base painting
		/// and before drawing either drawing list, so its output lies underneath all drawings.
		/// </summary>
		private System.Windows.Forms.PaintEventHandler at = null;
		public int nRuntimeAttrs = 0;
		/// <summary>
		/// Stays -1 until the ParentID setter is called; it is read back only through that same
		/// property.
		/// </summary>
		private int nParentID = -1;
		/// <summary>
		/// Property ids:
		/// 0	PageTemplateName	read-only; set at creation
		/// 1	Left
		/// 2	Top
		/// 3	Width
		/// 4	Height
		/// 5	Visible
		/// 6	Enabled
		/// 7	Text
		/// 8	BKcolor
		/// 9	Forecolor
		/// 10	Security
		/// 11	Opacity
		/// 12	AllowDrop
		/// 13	AutoScroll
		/// </summary>
		public const short VERSION = 1 ; //since this version, all performers have version control and we may change the persistent format
		/// <summary>
		/// Property IDs are indexes into propDescs and into the PROPNames and PROPDescs tables.
		/// setControlSize and ApplySizes also read other performers with ID_Left through ID_Height,
		/// so those four numbers mean the same on every performer they handle.
		/// </summary>
		public const int ID_Name = 0;
		public const int ID_Left = 1;
		public const int ID_Top = 2;
		public const int ID_Width = 3;
		public const int ID_Height = 4;
		public const int ID_Visible = 5;
		public const int ID_Enabled = 6;
		public const int ID_Text = 7;
		public const int ID_BKcolor = 8;
		public const int ID_Forecolor = 9;
		public const int ID_Security = 10;
		public const int ID_Opacity = 11;
		public const int ID_AllowDrop = 12 ;
		public const int ID_AutoScroll = 13;
		public const int ID_BKImage = 14;
		public const int ID_ControlBox = 15;
		public const int ID_Cursor = 16;
		public const int ID_Border = 17 ;
		public const int ID_Icon = 18 ;
		public const int ID_MaxBox = 19;
		public const int ID_MaxSize = 20;
		public const int ID_MinBox = 21 ;
		public const int ID_MinSize = 22;
		public const int ID_ShowInTask = 23;
		public const int ID_Center = 24;
		public const int ID_TopMost = 25;
		public const int ID_TransColor = 26 ;
		public const int ID_WinStt = 27;
		public const int ID_Drawings = 28;
		public const int ID_RunData = 29;
		public const int ID_RightToLeft = 30;
		public const int ID_MainMenu = 31;//main menu
		public const int ID_ContextMenu = 32;//context menu
		public const int ID_KeyPreview = 33;
		public const int ID_Toolbar = 34;
		public const int ID_Scale = 35;
		public const int ID_DropTypes = 36;
		public const int ID_DropData = 37;
		public const int ID_AllowDrag = 38;
		public const int ID_DragCursor = 39;
		public const int ID_NoDropCurs = 40;
		public const int ID_Capture = 41;
		public const int ID_X = 42;
		public const int ID_Y = 43;
		public const int ID_KeyCode = 44;
		public const int ID_Loaded = 45;
		public const int ID_Ctrl = 46;
		public const int ID_Alt = 47;
		public const int ID_Shift = 48;
		public const int ID_MouseRight = 49;
		public const int ID_MouseLeft = 50;
		public const int ID_MouseMiddle = 51;
		public const int ID_KeyTest = 52;

		/// <summary>
		/// One more than the highest property ID. It sizes propDescs and the name tables, and the
		/// loops in the static constructor and setPropertyReadOnly run over all of it, so a new
		/// property needs a new ID, a bump here and entries in both tables and in InitPropertypes.
		/// </summary>
		public const int PropertyCount = 53;
		/// <summary>
		/// Per-page descriptor array; InitPropertypes fills it in classInit, and each slot's
		/// objProperty holds the stored value.
		/// </summary>
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[EPForm.PropertyCount] ;

		/// <summary>
		/// The identify of each event.
		/// </summary>
		private const int eventCount = 23 ;
		/// <summary>
		/// Slot order matches EventNames and EventDescs (0 MouseDown through 22 KeyPress);
		/// eventIDToIndex turns an event ID into one of these slots.
		/// </summary>
		private IEvent[] EPevents = new IEvent[ eventCount ] ;
		/// <summary>
		/// Page-specific event IDs run from 100 to 115 and map to slots 7 to 22 as ID - 100 + 7;
		/// for example IDE_Click, 108, maps to slot 15, where eClick sits.
		/// </summary>
		const int IDE_Deactivate = 100;
		const int IDE_Closing = 101;
		const int IDE_Closed = 102;
		const int IDE_BeforeShow = 103;
		const int IDE_OnShow = 104;
		const int IDE_MouseEnter = 105;
		const int IDE_MouseLeave = 106;
		const int IDE_Resize = 107;
		const int IDE_Click = 108;
		const int IDE_DblClick = 109;
		const int IDE_DragEnter = 110;
		const int IDE_DragOver = 111;
		const int IDE_DragLeave = 112;
		const int IDE_DragDrop = 113;
		const int IDE_DropMe = 114;
		const int IDE_KeyPress = 115;

		/// <summary>
		/// The mouse, key, activate and move events use the small IDs 0 to 5 and 7. Activate has ID
		/// 7 but sits in slot 5, and Move has ID 5 but sits in slot 6; eventIDToIndex handles this
		/// swap.
		/// </summary>
		private clsEPMouseEvent eMouseDown = new clsEPMouseEvent( 0 ) ;
		private clsEPMouseEvent eMouseMove = new clsEPMouseEvent( 1 ) ;
		private clsEPMouseEvent eMouseUp = new clsEPMouseEvent( 2 ) ;
		private clsEPKeyEvent eKeyDown = new clsEPKeyEvent( 3 ) ;
		private clsEPKeyEvent eKeyUp = new clsEPKeyEvent( 4 ) ;
		private clsEPEvent eActivate = new clsEPEvent( 7 ) ;
		private clsEPEvent eMove = new clsEPEvent( 5 ) ;
		private clsEPEvent eDeactivate = new clsEPEvent( IDE_Deactivate ) ;
		/// <summary>
		/// FormClosing passes its CancelEventArgs to this event and reads e.Cancel after it
		/// returns, so the cleanup there depends on what the Closing handlers leave in that flag.
		/// </summary>
		private clsEventFormClose eClosing = new clsEventFormClose( IDE_Closing ) ;
		private clsEPEvent eClosed = new clsEPEvent( IDE_Closed ) ;
		private clsEPEvent eBeforeShow = new clsEPEvent( IDE_BeforeShow ) ;
		private clsEPEvent eAfterShow = new clsEPEvent( IDE_OnShow ) ;
		private clsEPEvent eMouseEnter = new clsEPEvent( IDE_MouseEnter ) ;
		private clsEPEvent eMouseLeave = new clsEPEvent( IDE_MouseLeave ) ;
		private clsEPEvent eResize = new clsEPEvent( IDE_Resize ) ;
		private clsEPEvent eClick = new clsEPEvent( IDE_Click ) ;
		private clsEPEvent eDblClick = new clsEPEvent( IDE_DblClick ) ;
		private clsEPEvent eDragEnter = new clsEPEvent( IDE_DragEnter ) ;
		private clsEPEvent eDragOver = new clsEPEvent( IDE_DragOver ) ;
		private clsEPEvent eDragLeave = new clsEPEvent( IDE_DragLeave ) ;
		private clsEPEvent eDragDrop = new clsEPEvent( IDE_DragDrop ) ;
		private clsEPEvent eDropMe = new clsEPEvent( IDE_DropMe ) ;
		/// <summary>
		/// Holds the per-key events. classInit sets its BaseEventID to 1000, so the event ID of a
		/// key is 1000 plus its key code (Keys.A, 65, becomes 1065).
		/// </summary>
		private KeyEvents emKeyPress = new KeyEvents( IDE_KeyPress ) ;

		/// <summary>
		/// Method ids:
		/// </summary>
		public const int IDM_Close = 0;
		/// <summary>
		/// Method IDs index objMethods and the method UI tables, and DO compares them with
		/// clsAction.nMethodID.
		/// </summary>
		public const int IDM_SetProp = 1;
		private const int IDM_DrawLine = 2;
		private const int IDM_DrawCircle = 3;
		private const int IDM_DrawEllips = 4;
		private const int IDM_DrawRect = 5;
		private const int IDM_DrawArc = 6;
		private const int IDM_DrawText = 7;
		private const int IDM_DrawImage = 8;
		private const int IDM_DrawBezier = 9;
		private const int IDM_Rotate = 10;
		private const int IDM_DelDraw = 11;
		private const int IDM_ClearDraws = 12;
		private const int IDM_Print = 13;
		private const int IDM_Activate = 14;
		private const int IDM_ToFront = 15;
		private const int IDM_StartDrag = 16;
		private const int IDM_SetFocus = 17;
		public const int IDM_Hide = 18;
		private const int IDM_Refresh = 19;
		private const int IDM_Show = 20;
		public const int IDM_ShowDialog = 21;
		private const int IDM_AddChildPage = 22;
		private const int IDM_SetRunData = 23;
		private const int IDM_FadeOut = 24;
		private const int IDM_FadeIn = 25;
		private const int IDM_SetText = 26;
		private const int IDM_Move = 27;
		private const int IDM_Size = 28;
		private const int IDM_SaveToBmp = 29;
		private const int IDM_PrintCtrl = 30;
		private const int IDM_SetEventData = 31;
		private const int IDM_AssignActs=32;
		private const int IDM_SetOwner=33;
		private const int IDM_CancelKey=34;
		private const int IDM_AnimateShow = 35 ;
		private const int IDM_AnimateHide = 36 ;
		/// <summary>
		/// Must equal the number of IDM_ constants. The static constructor reads
		/// objMethods[k].MethodName for every k below it, so each slot has to hold a clsMethod.
		/// </summary>
		private const int MethodCount = 37 ;

		/// <summary>
		/// Baseline width and height for the Scale property. OnDeserialize sets them to the real
		/// size, and OnResize replaces them after each scaled resize so that the next ratio is
		/// relative to the last size.
		/// </summary>
		private double fWidth0 = 100 ;
		private double fHeight0 = 100 ;

		/// <summary>
		/// Default type name and description that seed objUIType. The Iepid setters overwrite these
		/// static fields, so such a change reaches every page.
		/// </summary>
		private static string TypeName = "Page" ;
		private static string sDesc="A page is a window to contain other performers. You may create many pages in a Lorvaza application.";
		//timer
		private System.Windows.Forms.Timer tmTailCall;
		/// <summary>
		/// Makes the body of OnShow run at most once for each page instance.
		/// </summary>
		private bool bOnShowFired = false;
		/// <summary>
		/// Set on the first OnDeserialize2 call so that later calls return at once;
		/// ResetDeserialize2 clears it.
		/// </summary>
		private bool bDeserialize2Called = false;
		/// <summary>
		/// One-shot timer that OnResize starts in design mode when WindowState has changed; its
		/// tick reports the change through clsAppGlobals.OnEPFormResize.
		/// </summary>
		private System.Windows.Forms.Timer tmResize;
		/// <summary>
		/// image
		/// </summary>
		public static System.Drawing.Image DefImg = null;
		private System.Drawing.Image instImg = null;
		/// <summary>
		/// Timer with two uses chosen by nTimerCode: with code 0 its tick closes the page, and with
		/// code 1 it runs OnShow.
		/// </summary>
		private System.Windows.Forms.Timer tmSecClose;
		//
		public static EPForm tmpPage = null ;
		//
		private bool bPreparing = false ;
		/// <summary>
		/// Set by the six-argument GetFromMem overload when a page is rebuilt from bytes.
		/// </summary>
		public int PageTemplateID = 0 ;
		public int PrjID = 0 ;
		/// <summary>
		/// MouseEventObject.Sequence value for which X and Y were last converted, so that a mouse
		/// event fired by another object is converted into this page's coordinates only once.
		/// </summary>
		private uint mouseSequence = 0 ;
		/// <summary>
		/// File name of the icon that last loaded, or empty when there is none. The Icon property
		/// read reports it, and a failed icon load writes it back into the property.
		/// </summary>
		private string sIcon = "" ;
		/// <summary>
		/// The drawing list held by the Drawings property. classInit takes it from the property's
		/// value, a change of ID_Drawings replaces it, and OnPaint draws it after any rotation has
		/// been applied.
		/// </summary>
		private clsDrawingList lstDrawings = null ;
		/// <summary>
		/// Drawings added through AddControlDrawing, created on first use. OnPaint draws them
		/// before the rotation is applied, so they are never rotated.
		/// </summary>
		private clsDrawingList lstDrawingControls = null ;
		/// <summary>
		/// Created by AddUIArea on first use. Mouse down, move and up hit-test it and call the
		/// handlers of the area under the pointer.
		/// </summary>
		private UIAreaList lstUIAreas = null ;
		/// <summary>
		/// OnPaint applies rotateAngle to the Graphics only while bRotate is true, and only the
		/// lstDrawings drawings are affected by it.
		/// </summary>
		public float rotateAngle = 0f ;
		public bool bRotate = false ;
		/// <summary>
		/// When false, OnDeserialize skips applying the TransparentColor property.
		/// </summary>
		public bool bSetTransKey = true ;
		/// <summary>
		/// WindowState last reported to OnEPFormResize. Design-mode OnResize compares it with the
		/// current state, and tmResize_Tick updates it.
		/// </summary>
		public FormWindowState previousState = FormWindowState.Normal ;
		/// <summary>
		/// Arguments of the last mouse event on this page. The X, Y and mouse-button property reads
		/// use it; while it is null they report 0 or false.
		/// </summary>
		protected MouseEventArgs eMouseCurrent = null ;
		/// <summary>
		/// The fade in progress, or null when idle. A new FadeIn or FadeOut action replaces it,
		/// even in the middle of a running fade.
		/// </summary>
		private clsPageFade objPageFade = null ;
		public bool bOpenForDesign = true ;
		/// <summary>
		/// Non-null only between EnterDesignMode and QuitDesignMode; InDesignMode tests exactly
		/// this.
		/// </summary>
		public clsEPFormDesigner designer = null ;
		//
		public event System.Windows.Forms.PaintEventHandler OnPaintBackGround
		{
			// MethodImplOptions.Synchronized on an instance accessor locks the page object, so
			// adding and removing handlers from several threads cannot lose a delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				at += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				at -= value;
			}
		}
		/// <summary>
		/// Handlers are kept in au and called by FireOnPageWindowStateChange.
		/// </summary>
		public event fnPageWindowStateChange OnPageWindowStateChange
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				au += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				au -= value;
			}
		}

		/// <summary>
		/// Localizable text tables built once in the static constructor. Lookups go through
		/// clsAppGlobals.objUIText.GetText with the table and an index, and GetUITexts hands all
		/// seven out in a fixed order.
		/// </summary>
		private static clsUIMessages objUIType = null;
		private static clsUIMessages objUIProperty = null;
		private static clsUIMessages objUIPropertyDesc = null;
		private static clsUIMessages objUIEvent = null;
		private static clsUIMessages objUIEventDesc = null;
		private static clsUIMessages objUIMethod = null;
		private static clsUIMessages objUIMethodDesc = null;

		/// <summary>
		/// English defaults used only to seed the UI text tables; GetPropertyName and
		/// GetPropertyDesc also use their lengths as the index bound.
		/// </summary>
		private static string[] PROPNames=new string[PropertyCount];
		private static string[] PROPDescs=new string[PropertyCount];
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];
		/// <summary>
		/// Method metadata shared by all pages; getMethod writes the calling page into a slot's
		/// owner before returning it.
		/// </summary>
		private static clsMethod[] objMethods = new clsMethod[MethodCount];

		/// <summary>
		/// Runs once before the type is first used. The name, method and event tables are filled
		/// first and the UI text tables last, because the final loops copy from the filled arrays.
		/// </summary>
		static EPForm()
		{
			System.Resources.ResourceManager rm=new System.Resources.ResourceManager( typeof( FRMRES ) );
			DefImg = (System.Drawing.Bitmap)rm.GetObject( "picForm.Image" );
			//
			//property names and descriptions
			//
			PROPNames[ ID_Name ] = "PageTemplateName";
			PROPDescs[ ID_Name ] = "Page template name";
			PROPNames[ ID_Text ] = "Title";
			PROPDescs[ ID_Text ] = "Page title";
			PROPNames[ ID_Left ] = "Left";
			PROPDescs[ ID_Left ] = "Left side position";
			PROPNames[ ID_Top ] = "Top";
			PROPDescs[ ID_Top ] = "Top side position";
			PROPNames[ ID_Width ] = "Width";
			PROPDescs[ ID_Width ] = "Width";
			PROPNames[ ID_Height ] = "Height";
			PROPDescs[ ID_Height ] = "Height";
			PROPNames[ ID_BKcolor ] = "BackColor";
			PROPDescs[ ID_BKcolor ] = "Background color";
			PROPNames[ ID_Forecolor ] = "ForeColor";
			PROPDescs[ ID_Forecolor ] = "Text color";
			PROPNames[ ID_Security ] = "Security";
			PROPDescs[ ID_Security ] = "Page template security. All page instances from the same page template have the same security set here";
			PROPNames[ ID_Opacity ] = "Opacity";
			PROPDescs[ ID_Opacity ] = "Determines how opaque or transparent the page is; 0% is transparent; 100% is opaque. It takes the effect only at run time and for applications without background coverage (See Application properties). For Windows 2000 or later only.";
			PROPNames[ ID_AllowDrop ] = "AllowDrop";
			PROPDescs[ ID_AllowDrop ] = "Determines if the page will receive drag-drop notifications and generate related events";
			PROPNames[ ID_AutoScroll ] = "AutoScroll";
			PROPDescs[ ID_AutoScroll ] = "Determines whether scroll bars will automatically appear if performers are placed outside of the page's client area";
			PROPNames[ ID_BKImage ] = "BackgroundImage";
			PROPDescs[ ID_BKImage ] = "Background image";
			PROPNames[ ID_ControlBox ] = "ControlBox";
			PROPDescs[ ID_ControlBox ] = "Determines whether a page has a Control/System menu box";
			PROPNames[ ID_Cursor ] = "Cursor";
			PROPDescs[ ID_Cursor ] = "The cursor that appears when the mouse passes over the page";
			PROPNames[ ID_Enabled ] = "Enabled";
			PROPDescs[ ID_Enabled ] = "Indicates whether the page is enabled";
			PROPNames[ ID_Border ] = "BorderStyle";
			PROPDescs[ ID_Border ] = "Controls the border style of the page. This will also affect how the caption bar is displayed, and what buttons are allowed to appear on it. If you set BorderStyle to None, the title bar disappears, and you may hold down Control key and drag the page to move it at design time.";
			PROPNames[ ID_Icon ] = "Icon";
			PROPDescs[ ID_Icon ] = "Indicates the icon for a page. This is displayed on the page's system menu box and when the page is minimized.";
			PROPNames[ ID_MaxBox ] = "MaximizeBox";
			PROPDescs[ ID_MaxBox ] = "Determines whether the page has a maximize box in the uper-right corner of its caption bar";
			PROPNames[ ID_MaxSize ] = "MaximumSize";
			PROPDescs[ ID_MaxSize ] = "The maximum size the page can be resized to.";
			PROPNames[ ID_MinBox ] = "MinimizeBox";
			PROPDescs[ ID_MinBox ] = "Determines whether the page has a minimize box in the uper-right corner of its caption bar";
			PROPNames[ ID_MinSize ] = "MinimumSize";
			PROPDescs[ ID_MinSize ] = "The minimum size the page can be resized to.";
			PROPNames[ ID_ShowInTask ] = "ShowInTaskbar";
			PROPDescs[ ID_ShowInTask ] = "Determines whether the page appears in the Windows Taskbar.";
			PROPNames[ ID_Center ] = "StartInCenter";
			PROPDescs[ ID_Center ] = "Determines if the page appears centered in its parent on screen when the page started.";
			PROPNames[ ID_TopMost ] = "TopMost";
			PROPDescs[ ID_TopMost ] = "Determines whether the page is above all other non-top most pages, even when deactivated. It takes the effect only at run time and for applications without background coverage (See Application properties).";
			PROPNames[ ID_TransColor ] = "TransparentColor";
			PROPDescs[ ID_TransColor ] = "A color which will appear transparent when painted on the page.";
			PROPNames[ ID_WinStt ] = "WindowState";
			PROPDescs[ ID_WinStt ] = "Determines the visual state of the page.";
			PROPNames[ ID_Drawings ] = "Drawings";
			PROPDescs[ ID_Drawings ] = "Let you visually draw objects at design time.";
			PROPNames[ ID_RunData ] = "Variables";
			PROPDescs[ ID_RunData ] = "Variables used in methods. Set/Get by names of your choices. Use SetVariable method to set it. Use this property to get it; it will give you a chance to provide/select a variable name.";
			PROPNames[ ID_RightToLeft ] = "RightToLeft";
			PROPDescs[ ID_RightToLeft ] = "Indicates whether the text will be displayed from right to left for RTL languages.";
			PROPNames[ ID_Visible ] = "Visible";
			PROPDescs[ ID_Visible ] = "Determines whether it is visible or hidden";
			PROPNames[ ID_MainMenu ] = "MainMenu";
			PROPDescs[ ID_MainMenu ] = "Main menu on top of the page.";
			PROPNames[ ID_ContextMenu ] = "ContextMenu";
			PROPDescs[ ID_ContextMenu ] = "Context menu when the user right-clicks on the page.";
			PROPNames[ ID_KeyPreview ] = "KeyPreview";
			PROPDescs[ ID_KeyPreview ] = "Indicating whether the page will receive key events before the event is passed to the Performer that has focus.";
			PROPNames[ ID_Toolbar ] = "Toolbar";
			PROPDescs[ ID_Toolbar ] = "Toolbar";
			PROPNames[ ID_Scale ] = "Scale";
			PROPDescs[ ID_Scale ] = "Scale the elements on the page when resizing at runtime.";
			PROPNames[ ID_DropTypes ] = "DropTypes";
			PROPDescs[ ID_DropTypes ] = "It includes the data types this page will accept when the data is dropped to it. A Drop event will be fired when an accepted data is dropped.";
			PROPNames[ ID_DropData ] = "DropData";
			PROPDescs[ ID_DropData ] = "This is the data dragged over or dropped to this page. You may only use this property in drag/drop events.";
			PROPNames[ ID_AllowDrag ] = "AllowDrag";
			PROPDescs[ ID_AllowDrag ] = "Determines if the page can be dragged. If it is true, hold down left mouse button and move the mouse will start dragging this page.";
			PROPNames[ ID_DragCursor ] = "DragCursor";
			PROPDescs[ ID_DragCursor ] = "This is the cursor you want to use when this page is dragged over an object and that object will accept the drop of this page.";
			PROPNames[ ID_NoDropCurs ] = "NoDropCursor";
			PROPDescs[ ID_NoDropCurs ] = "This is the cursor you want to use when this page is dragged over an object and that object will not accept the drop of this page.";
			PROPNames[ ID_Capture ] = "MouseCapture";
			PROPDescs[ ID_Capture ] = "Set it to True to capture mouse; set it to False to release mouse capture.";
			PROPNames[ ID_X ] = "X";
			PROPDescs[ ID_X ] = "X-position of the mouse.";
			PROPNames[ ID_Y ] = "Y";
			PROPDescs[ ID_Y ] = "Y-position of the mouse.";
			PROPNames[ ID_KeyCode ] = "KeyCode";
			PROPDescs[ ID_KeyCode ] = "This is the key code for KeyDown, KeyUp events.";
			PROPNames[ ID_Loaded ] = "Loaded";
			PROPDescs[ ID_Loaded ] = "This property indicates whether this page is fully loaded.";
			PROPNames[ ID_Ctrl ] = "KeyControl";
			PROPDescs[ ID_Ctrl ] = "This property indicates whether the Control key is pressed for the last KeyDown/KeyUp events.";
			PROPNames[ ID_Alt ] = "KeyAlt";
			PROPDescs[ ID_Alt ] = "This property indicates whether the Alt key is pressed for the last KeyDown/KeyUp events.";
			PROPNames[ ID_Shift ] = "KeyShift";
			PROPDescs[ ID_Shift ] = "This property indicates whether the Shift key is pressed for the last KeyDown/KeyUp events.";
			PROPNames[ ID_MouseRight ] = "MouseRight";
			PROPDescs[ ID_MouseRight ] = "This property indicates whether the right mouse button is pressed during the last mouse event.";
			PROPNames[ ID_MouseLeft ] = "MouseLeft";
			PROPDescs[ ID_MouseLeft ] = "This property indicates whether the left mouse button is pressed during the last mouse event.";
			PROPNames[ ID_MouseMiddle ] = "MouseMiddle";
			PROPDescs[ ID_MouseMiddle ] = "This property indicates whether the middle mouse button is pressed during the last mouse event.";
			PROPNames[ ID_KeyTest ] = "KeyTest";
			PROPDescs[ ID_KeyTest ] = "Your applications may use this property to test whether the specified keys are pressed during the last keyboard event.";
			//
			//methods
			//
			string sDrawName = "The name of the drawing.";
			string sPersistent = "If it is set to true, it will try to find and replace the existing drawing with the same name, and use the existing drawing's coordinate-transform. If it is set to false, it will draw immediately without coordinate-transform and it will be gone the next time Windows paints the page.";
			string sRefreshRate = "How many time the page is refreshed in one second. The larger this value is, the smooth the fading process is. The valid value is between 5 and 100.";
			string sAnimDuration = "Specifies how long it takes to play the animation, in milliseconds. Typically, an animation takes 200 milliseconds to play.";
			clsMethod m ;

			// The last constructor argument is the parameter count; in each definition here it
			// matches the parameter positions that are then defined, for example 6 for DrawLine
			// with positions 0 to 5.
			objMethods[ IDM_Close ] = new clsMethod( "Close", "Close this page", IDM_Close, 0 ) ;

			// Parameter 0 is limited to this page's own properties. DO reads PropertyID and
			// AdditionalID from its value and fetches parameter 1 with AdditionalID as the key.
			m = new clsMethodSetProp( "Set property", "Change the property of this page", IDM_SetProp, 2 ) ;
			m.setParamDesc( 0, "Property", "The property to change" ) ;
			clsPropPerformerPropDesc propParam = new clsPropPerformerPropDesc( ) ;
			propParam.bRestrictToOwner = true ;
			propParam.nAttributes = 2 ;
			propParam.bAllowInPlaceEdit = false ;
			m.setParameterType( 0, propParam ) ;
			m.setParamDesc( 1, "Value", "The value to set the property to" ) ;
			m.setParameterType( 1, new clsPropertyDesc( 1, false, "" ) ) ;
			objMethods[ IDM_SetProp ] = m ;

			// DO reads methodParams by these same positions, so moving a parameter here needs the
			// matching change in the DrawLine case of DO.
			m = new clsMethod( "DrawLine", "Draw a line on the page", IDM_DrawLine, 6 ) ;
			m.setParamDesc( 0, "Name", sDrawName ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "Draw1" ) ) ;
			m.setParamDesc( 1, "Start point", "The starting point of the line" ) ;
			m.setParameterType( 1, new clsPropPointDesc( 0, false, (object)null ) ) ;
			m.setParamDesc( 2, "End point", "The ending point of the line" ) ;
			m.setParameterType( 2, new clsPropPointDesc( 1, false, (object)null ) ) ;
			m.setParamDesc( 3, "Width", "The width of the line" ) ;
			m.setParameterType( 3, new clsPropertyDesc( 2, false, 1f ) ) ;
			m.setParamDesc( 4, "Color", "The color of the line" ) ;
			m.setParameterType( 4, new clsEPcolorDesc( 3, false, Color.Black ) ) ;
			m.setParamDesc( 5, "Persistent", sPersistent ) ;
			m.setParameterType( 5, new clsPropBoolDesc( 4, false, true ) ) ;
			objMethods[ IDM_DrawLine ] = m ;

			// Radius defaults to an integer 10, and DO converts it with ToInt; the positions 0 to
			// 7 match the DrawCircle case in DO.
			m = new clsMethod( "DrawCircle", "Draw a circle on the page", IDM_DrawCircle, 8 ) ;
			m.setParamDesc( 0, "Name", sDrawName ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "Draw1" ) ) ;
			m.setParamDesc( 1, "Center", "The center of the circle" ) ;
			m.setParameterType( 1, new clsPropPointDesc( ) ) ;
			m.setParamDesc( 2, "Radius", "The Radius of the circle" ) ;
			m.setParameterType( 2, new clsPropertyDesc( 1, false, 10 ) ) ;
			m.setParamDesc( 3, "Width", "The width of the line" ) ;
			m.setParameterType( 3, new clsPropertyDesc( 2, false, 1f ) ) ;
			m.setParamDesc( 4, "Color", "The color of the line" ) ;
			m.setParameterType( 4, new clsEPcolorDesc( 3, false, Color.Black ) ) ;
			m.setParamDesc( 5, "Fill", "Indicates if the interior is filled or not." ) ;
			m.setParameterType( 5, new clsPropBoolDesc( 4, false, false ) ) ;
			m.setParamDesc( 6, "Color", "The color of the interior filling" ) ;
			m.setParameterType( 6, new clsEPcolorDesc( 5, false, Color.Black ) ) ;
			m.setParamDesc( 7, "Persistent", sPersistent ) ;
			m.setParameterType( 7, new clsPropBoolDesc( 6, false, true ) ) ;
			objMethods[ IDM_DrawCircle ] = m ;

			m = new clsMethod( "DrawEllips", "Draw an ellips on the page", IDM_DrawEllips, 7 ) ;
			m.setParamDesc( 0, "Name", sDrawName ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "Draw1" ) ) ;
			m.setParamDesc( 1, "Rectangle", "The rectangle around the ellips" ) ;
			m.setParameterType( 1, new clsPropRectDesc( ) ) ;
			m.setParamDesc( 2, "Width", "The line-width of the ellips" ) ;
			m.setParameterType( 2, new clsPropertyDesc( 2, false, 1f ) ) ;
			m.setParamDesc( 3, "Color", "The color of the ellips" ) ;
			m.setParameterType( 3, new clsEPcolorDesc( 3, false, Color.Black ) ) ;
			m.setParamDesc( 4, "Fill", "Indicates if the interior is filled or not." ) ;
			m.setParameterType( 4, new clsPropBoolDesc( 4, false, false ) ) ;
			m.setParamDesc( 5, "Color", "The color of the interior filling" ) ;
			m.setParameterType( 5, new clsEPcolorDesc( 5, false, Color.Black ) ) ;
			m.setParamDesc( 6, "Persistent", sPersistent ) ;
			m.setParameterType( 6, new clsPropBoolDesc( 6, false, true ) ) ;
			objMethods[ IDM_DrawEllips ] = m ;

			m = new clsMethod( "DrawRectangle", "Draw a rectangle on the page", IDM_DrawRect, 7 ) ;
			m.setParamDesc( 0, "Name", sDrawName ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "Draw1" ) ) ;
			m.setParamDesc( 1, "Rectangle", "The rectangle to draw" ) ;
			m.setParameterType( 1, new clsPropRectDesc( ) ) ;
			m.setParamDesc( 2, "Width", "The line-width of the rectangle" ) ;
			m.setParameterType( 2, new clsPropertyDesc( 2, false, 1f ) ) ;
			m.setParamDesc( 3, "Color", "The color of the ellips" ) ;
			m.setParameterType( 3, new clsEPcolorDesc( 3, false, Color.Black ) ) ;
			m.setParamDesc( 4, "Fill", "Indicates if the interior is filled or not." ) ;
			m.setParameterType( 4, new clsPropBoolDesc( 4, false, false ) ) ;
			m.setParamDesc( 5, "Color", "The color of the interior filling" ) ;
			m.setParameterType( 5, new clsEPcolorDesc( 5, false, Color.Black ) ) ;
			m.setParamDesc( 6, "Persistent", sPersistent ) ;
			m.setParameterType( 6, new clsPropBoolDesc( 6, false, true ) ) ;
			objMethods[ IDM_DrawRect ] = m ;

			m = new clsMethod( "DrawArc", "Draw an arc on the page", IDM_DrawArc, 7 ) ;
			m.setParamDesc( 0, "Name", sDrawName ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "Draw1" ) ) ;
			m.setParamDesc( 1, "Rectangle", "The rectangle around the arc" ) ;
			m.setParameterType( 1, new clsPropRectDesc( ) ) ;
			m.setParamDesc( 2, "Width", "The line-width of the arc" ) ;
			m.setParameterType( 2, new clsPropertyDesc( 2, false, 1f ) ) ;
			m.setParamDesc( 3, "Color", "The color of the arc" ) ;
			m.setParameterType( 3, new clsEPcolorDesc( 3, false, Color.Black ) ) ;
			m.setParamDesc( 4, "StartAngle", "Starting angle in degree, clockwise from x-axis." ) ;
			m.setParameterType( 4, new clsPropertyDesc( 4, false, 0f ) ) ;
			m.setParamDesc( 5, "SweepAngle", "Angle in degrees measured clockwise from the startAngle parameter to ending point of the arc" ) ;
			m.setParameterType( 5, new clsPropertyDesc( 5, false, 30f ) ) ;
			m.setParamDesc( 6, "Persistent", sPersistent ) ;
			m.setParameterType( 6, new clsPropBoolDesc( 6, false, true ) ) ;
			objMethods[ IDM_DrawArc ] = m ;

			m = new clsMethod( "DrawText", "Draw text on the page", IDM_DrawText, 5 ) ;
			m.setParamDesc( 0, "Name", sDrawName ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "Draw1" ) ) ;
			m.setParamDesc( 1, "Text", "Text to draw" ) ;
			m.setParameterType( 1, new clsPropertyDesc( 1, false, "" ) ) ;
			m.setParamDesc( 2, "Location", "Location to draw the text" ) ;
			m.setParameterType( 2, new clsPropPointDesc( ) ) ;
			m.setParamDesc( 3, "Font", "Font of the text" ) ;
			m.setParameterType( 3, new clsPropFontDesc( ) ) ;
			m.setParamDesc( 4, "Persistent", sPersistent ) ;
			m.setParameterType( 4, new clsPropBoolDesc( 3, false, true ) ) ;
			objMethods[ IDM_DrawText ] = m ;

			m = new clsMethod( "DrawImage", "Draw an image on the page", IDM_DrawImage, 5 ) ;
			m.setParamDesc( 0, "Name", sDrawName ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "Draw1" ) ) ;
			m.setParamDesc( 1, "Image", "Image file to draw" ) ;
			m.setParameterType( 1, new clsPropFileDesc( 1, false, "" ) ) ;
			m.setParamDesc( 2, "Location", "Location to draw the image" ) ;
			m.setParameterType( 2, new clsPropPointDesc( ) ) ;
			m.setParamDesc( 3, "Center", "If set it to true, the Location is ignored and the image is centered on the page" ) ;
			m.setParameterType( 3, new clsPropBoolDesc( ) ) ;
			m.setParamDesc( 4, "Persistent", sPersistent ) ;
			m.setParameterType( 4, new clsPropBoolDesc( 3, false, true ) ) ;
			objMethods[ IDM_DrawImage ] = m ;

			// Unlike the other drawing methods, DrawBezier puts Color at position 5 and Width at
			// 6, and DO reads them in that order.
			m = new clsMethod( "DrawBezier", "Draw a Bezier spline on the page", IDM_DrawBezier, 8 ) ;
			m.setParamDesc( 0, "Name", sDrawName ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "Draw1" ) ) ;
			m.setParamDesc( 1, "StartPoint", "The start point of the Bezier spline" ) ;
			m.setParameterType( 1, new clsPropPointDesc( ) ) ;
			m.setParamDesc( 2, "Control point 1", "The first control point" ) ;
			m.setParameterType( 2, new clsPropPointDesc( ) ) ;
			m.setParamDesc( 3, "Control point 2", "The second control point" ) ;
			m.setParameterType( 3, new clsPropPointDesc( ) ) ;
			m.setParamDesc( 4, "EndPoint", "End point of the Bezier spline" ) ;
			m.setParameterType( 4, new clsPropPointDesc( ) ) ;
			m.setParamDesc( 5, "Color", "The color of the Bezier spline" ) ;
			m.setParameterType( 5, new clsEPcolorDesc( 5, false, Color.Black ) ) ;
			m.setParamDesc( 6, "Width", "The line-width of the Bezier spline" ) ;
			m.setParameterType( 6, new clsPropertyDesc( 6, false, 1f ) ) ;
			m.setParamDesc( 7, "Persistent", sPersistent ) ;
			m.setParameterType( 7, new clsPropBoolDesc( 7, false, true ) ) ;
			objMethods[ IDM_DrawBezier ] = m ;

			// DO only records a named clsDrawRotate in the drawing list; nothing is painted at the
			// time of the call.
			m = new clsMethod( "Rotate", "Change rotation angle for the named rotation operation", IDM_Rotate, 2 ) ;
			m.setParamDesc( 0, "Name", "The name of the rotation. The rotation must be created at design time." ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "Rotate1" ) ) ;
			m.setParamDesc( 1, "Angle", "The angle of the rotation." ) ;
			m.setParameterType( 1, new clsPropertyDesc( 1, false, 0f ) ) ;
			objMethods[ IDM_Rotate ] = m ;

			// DO invalidates the page at once only when DelayRedraw is false.
			m = new clsMethod( "RemoveDrawing", "Remove the drawing", IDM_DelDraw, 2 ) ;
			m.setParamDesc( 0, "Name", "The name of the drawing to be removed." ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "Draw1" ) ) ;
			m.setParamDesc( 1, "DelayRedraw", "If it is set to false, then redrawing of the page happens immediately; if it is set to true, then the redraw will happen the next time Windows paints the page. If you delete several drawings at one time, you may set this parameter to true for all the RemoveDraw methods except the last one" ) ;
			m.setParameterType( 1, new clsPropBoolDesc( 1, false, false ) ) ;
			objMethods[ IDM_DelDraw ] = m ;

			objMethods[ IDM_ClearDraws ] = new clsMethod( "Clear", "Remove all drawings", IDM_ClearDraws, 0 ) ;

			// DO maps ClientOnly to the area code 1 for the whole window or 2 for the client area,
			// and sends a non-zero result from the print call on as an exception.
			m = new clsMethod( "Print", "Print the page", IDM_Print, 6 ) ;
			m.setParamDesc( 0, "ClientOnly", "True: print client area only; False: print entire window, including the title bar." ) ;
			m.setParameterType( 0, new clsPropBoolDesc( 0, false, true ) ) ;
			m.setParamDesc( 1, "ScaleMode", "Specify the scaling of the printing." ) ;
			m.setParameterType( 1, new clsPropPrintOptionDesc( 1, false, enumPrintOption.BestFit ) ) ;
			m.setParamDesc( 2, "XScale", "If the ScaleMode is Scale, specify the width scaling of the printing." ) ;
			m.setParameterType( 2, new clsPropertyDesc( 2, false, 1d ) ) ;
			m.setParamDesc( 3, "YScale", "If the ScaleMode is Scale, specify the height scaling of the printing." ) ;
			m.setParameterType( 3, new clsPropertyDesc( 3, false, 1d ) ) ;
			m.setParamDesc( 4, "JobName", "Print job name. It will appear on the print job list" ) ;
			m.setParameterType( 4, new clsPropertyDesc( 4, false, "PrintWindow" ) ) ;
			m.setParamDesc( 5, "DefaultPrinter", "True: printing using default printer; False: let user select printer." ) ;
			m.setParameterType( 5, new clsPropBoolDesc( 5, false, true ) ) ;
			objMethods[ IDM_Print ] = m ;

			objMethods[ IDM_Activate ] = new clsMethod( "Activate", "Activate the page", IDM_Activate, 0 ) ;
			objMethods[ IDM_ToFront ] = new clsMethod( "BringToFront", "Bring the page to font", IDM_ToFront, 0 ) ;
			objMethods[ IDM_StartDrag ] = new clsMethod( "DoDrag", "Start dragging operation", IDM_StartDrag, 0 ) ;
			objMethods[ IDM_SetFocus ] = new clsMethod( "SetFocus", "Set the page to have input focus", IDM_SetFocus, 0 ) ;
			objMethods[ IDM_Hide ] = new clsMethod( "Hide", "Hide the page", IDM_Hide, 0 ) ;
			objMethods[ IDM_Refresh ] = new clsMethod( "Refresh", "Refresh the page", IDM_Refresh, 0 ) ;
			objMethods[ IDM_Show ] = new clsMethod( "Show", "Show the page", IDM_Show, 0 ) ;
			objMethods[ IDM_ShowDialog ] = new clsMethod( "ShowDialog", "Show the page as a dialog box", IDM_ShowDialog, 0 ) ;

			// The parameter expects a page instance rather than a template, and DO casts its value
			// straight to EPForm.
			clsPropPageDesc pageParam = new clsPropPageDesc( ) ;
			pageParam.bTemplate = false ;
			m = new clsMethod( "AddChildPage", "Add a page to be a child of this page. When this closes, all its child-pages close as well.", IDM_AddChildPage, 1 ) ;
			m.setParamDesc( 0, "Page", "The page to be set as a child" ) ;
			m.setParameterType( 0, pageParam ) ;
			objMethods[ IDM_AddChildPage ] = m ;

			m = new clsMethod( "SetVariable", "Set variable value.", IDM_SetRunData, 2 ) ;
			m.setParamDesc( 0, "VariableName", "Name of the variable" ) ;
			m.setParameterType( 0, new PropVariableNameDesc( 0, false, "Data1" ) ) ;
			m.setParamDesc( 1, "Value", "The value to be assigned to the variable" ) ;
			m.setParameterType( 1, new clsPropertyDesc( 1, false, "" ) ) ;
			objMethods[ IDM_SetRunData ] = m ;

			pageParam = new clsPropPageDesc( ) ;
			pageParam.bTemplate = false ;
			// The Unload parameter is copied into the fade object's bUnload; the FadeInPage page
			// is shown at almost zero opacity when the fade starts.
			m = new clsMethod( "FadeOut", "Fade out the page.", IDM_FadeOut, 4 ) ;
			m.setParamDesc( 0, "Duration", "The time spent on fading out, in seconds. It is an estimation. The actual time will be longer." ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, 2f ) ) ;
			m.setParamDesc( 1, "RefreshRate", sRefreshRate ) ;
			m.setParameterType( 1, new clsPropertyDesc( 0, false, 20 ) ) ;
			m.setParamDesc( 2, "FadeInPage", "The page to fade in while this page is fading out." ) ;
			m.setParameterType( 2, pageParam ) ;
			m.setParamDesc( 3, "Unload", "If it is set to true, on fading out, this page is unloaded from the memory; if it is set to false, then this page is hidden but still in memory." ) ;
			m.setParameterType( 3, new clsPropBoolDesc( 2, false, false ) ) ;
			objMethods[ IDM_FadeOut ] = m ;

			m = new clsMethod( "FadeIn", "Fade in the page.", IDM_FadeIn, 2 ) ;
			m.setParamDesc( 0, "Duration", "The time spent on fading in, in seconds. It is an estimation. The actual time will be longer." ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, 2f ) ) ;
			m.setParamDesc( 1, "RefreshRate", sRefreshRate ) ;
			m.setParameterType( 1, new clsPropertyDesc( 0, false, 20 ) ) ;
			objMethods[ IDM_FadeIn ] = m ;

			m = new clsMethod( "SetText", "Set Text of the page.", IDM_SetText, 1 ) ;
			m.setParamDesc( 0, "Text", "The text to set." ) ;
			m.setParameterType( 0, new clsPropertyDesc( 0, false, "" ) ) ;
			objMethods[ IDM_SetText ] = m ;

			m = new clsMethod( "Move", "Move it to a new position.", IDM_Move, 1 ) ;
			m.setParamDesc( 0, "Point", "The new location." ) ;
			m.setParameterType( 0, new clsPropPointDesc( 0, false, new Point( 0, 0 ) ) ) ;
			objMethods[ IDM_Move ] = m ;

			m = new clsMethod( "Size", "Change size.", IDM_Size, 1 ) ;
			m.setParamDesc( 0, "Size", "The new size." ) ;
			m.setParameterType( 0, new clsPropSizeDesc( 0, false, new Size( 100, 100 ) ) ) ;
			objMethods[ IDM_Size ] = m ;

			// The file parameter is set up as a save dialog with a bitmap filter; DO resolves the
			// name through clsPropFile.GetFilePath.
			m = new clsMethod( "SaveAsPicture", "Save this page to a file as a bitmap picture.", IDM_SaveToBmp, 2 ) ;
			m.setParamDesc( 0, "ClientOnly", "True: only save client area; False: save entire window including title bar" ) ;
			m.setParameterType( 0, new clsPropBoolDesc( 0, false, false ) ) ;
			m.setParamDesc( 1, "Filename", "Picture file name to save the window" ) ;
			clsPropFileDesc bmpFile = new clsPropFileDesc( 1, false, "" ) ;
			bmpFile.sFilter = "Bitmap|*.bmp" ;
			bmpFile.bForSave = true ;
			m.setParameterType( 1, bmpFile ) ;
			objMethods[ IDM_SaveToBmp ] = m ;

			// The Performer parameter accepts any Control; DO prints the window handle of the
			// control behind the chosen performer, always with the client-area code 2.
			m = new clsMethod( "PrintPerformer", "Print a performer.", IDM_PrintCtrl, 6 ) ;
			m.setParamDesc( 0, "Performer", "The performer to print" ) ;
			clsPropPerformerDesc ctrlParam = new clsPropPerformerDesc( 0, false, (object)null ) ;
			ctrlParam.tpPerformer = typeof( Control ) ;
			m.setParameterType( 0, ctrlParam ) ;
			m.setParamDesc( 1, "ScaleMode", "Specify the scaling of the printing." ) ;
			m.setParameterType( 1, new clsPropPrintOptionDesc( 1, false, enumPrintOption.BestFit ) ) ;
			m.setParamDesc( 2, "XScale", "If the ScaleMode is Scale, specify the width scaling of the printing." ) ;
			m.setParameterType( 2, new clsPropertyDesc( 2, false, 1d ) ) ;
			m.setParamDesc( 3, "YScale", "If the ScaleMode is Scale, specify the height scaling of the printing." ) ;
			m.setParameterType( 3, new clsPropertyDesc( 3, false, 1d ) ) ;
			m.setParamDesc( 4, "JobName", "Print job name. It will appear on the print job list" ) ;
			m.setParameterType( 4, new clsPropertyDesc( 4, false, "PrintWindow" ) ) ;
			m.setParamDesc( 5, "DefaultPrinter", "True: printing using default printer; False: let user select printer." ) ;
			m.setParameterType( 5, new clsPropBoolDesc( 5, false, true ) ) ;
			objMethods[ IDM_PrintCtrl ] = m ;

			// The default event refers to Closing on the performer with control ID 0 and page ID
			// 0. bWritableEvent marks it as an event whose parameters may be changed, and DO
			// writes Data into the arguments of the event currently running.
			m = new clsMethodSetEventData( "SetEventData", "For some events, the paramteres can be changed. Use this method to change an event parameter. After creating an action using this method, you may assign the action to the events you want to change their parameters.", IDM_SetEventData, 3 ) ;
			m.setParamDesc( 0, "Event", "The event to set its parameter" ) ;
			clsEventID evID = new clsEventID( ) ;
			clsPerformer evOwner = new clsPerformer( ) ;
			evOwner.ControlID = 0 ;
			evOwner.PageID = 0 ;
			evID.EventID = IDE_Closing ;
			evID.EventOwner = evOwner ;
			clsPropEventDesc evParam = new clsPropEventDesc( 0, false, evID ) ;
			evParam.bWritableEvent = true ;
			m.setParameterType( 0, evParam ) ;
			m.setParamDesc( 1, "Parameter", "Specify the parameter to be changed." ) ;
			m.setParameterType( 1, new clsPropEventDataDesc( 1, false, (object)null ) ) ;
			m.setParamDesc( 2, "Data", "The data to be set to the event parameter." ) ;
			m.setParameterType( 2, new clsPropertyDesc( 2, false, "" ) ) ;
			objMethods[ IDM_SetEventData ] = m ;

			// Same default event as SetEventData but not writable; DO loads a task through
			// OnLoadEventHandler and attaches it to the event.
			m = new clsMethod( "AssignActions", "Assign actions to an event.", IDM_AssignActs, 2 ) ;
			m.setParamDesc( 0, "Event", "The event to assign the actions to." ) ;
			evID = new clsEventID( ) ;
			evOwner = new clsPerformer( ) ;
			evOwner.ControlID = 0 ;
			evOwner.PageID = 0 ;
			evID.EventID = IDE_Closing ;
			evID.EventOwner = evOwner ;
			evParam = new clsPropEventDesc( 0, false, evID ) ;
			evParam.bWritableEvent = false ;
			m.setParameterType( 0, evParam ) ;
			m.setParamDesc( 1, "Actions", "The action(s) to be assigned to the event." ) ;
			m.setParameterType( 1, new clsPropActionsDesc( 1, false, (object)null ) ) ;
			objMethods[ IDM_AssignActs ] = m ;

			// The parameter type is limited to EPForm; DO ignores a value that is not a page or is
			// this same page.
			m = new clsMethod( "SetOwner", "Set owner of this page. This page will appear on top of the owner page.", IDM_SetOwner, 1 ) ;
			m.setParamDesc( 0, "Owner", "The owner page." ) ;
			clsPropPerformerDesc ownerParam = new clsPropPerformerDesc( 0, false, (object)null ) ;
			ownerParam.tpPerformer = typeof( EPForm ) ;
			m.setParameterType( 0, ownerParam ) ;
			objMethods[ IDM_SetOwner ] = m ;

			// Sets bCancelKey, which OnKeyDown, OnKeyUp and OnKeyPress then use to stop the key.
			objMethods[ IDM_CancelKey ] = new clsMethod( "CancelKey", "Call this method during KeyDown/KeyUp events to cancel the key event.", IDM_CancelKey, 0 ) ;

			// ForHide picks which animations the parameter offers. DO passes the chosen value
			// unchanged as the flags of the Win32 AnimateWindow call.
			PropPageAnimationDesc animParam = new PropPageAnimationDesc( ) ;
			animParam.ForHide = false ;
			m = new clsMethod( "AnimateShow", "Show the page with animation.", IDM_AnimateShow, 2 ) ;
			m.DefineParameter( 0, "Animation", "The type of animation", animParam ) ;
			m.DefineParameter( 1, "Duration", sAnimDuration, new clsPropertyDesc( 1, false, 200 ) ) ;
			objMethods[ IDM_AnimateShow ] = m ;

			animParam = new PropPageAnimationDesc( ) ;
			animParam.ForHide = true ;
			m = new clsMethod( "AnimateHide", "Hide the page with animation.", IDM_AnimateHide, 3 ) ;
			m.DefineParameter( 0, "Animation", "The type of animation", animParam ) ;
			m.DefineParameter( 1, "Duration", sAnimDuration, new clsPropertyDesc( 1, false, 200 ) ) ;
			m.DefineParameter( 2, "Unload", "If it is set to true, on ending the animation out, this page is unloaded from the memory; if it is set to false, then this page is hidden but still in memory.", new clsPropBoolDesc( 2, false, true ) ) ;
			objMethods[ IDM_AnimateHide ] = m ;
			//
			//events
			//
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
			EventNames[5] = "Activate";
			EventDescs[5] = "Page activated";
			EventNames[6] = "Move";
			EventDescs[6] = "Page moved";
			EventNames[7] = "Deactivate";
			EventDescs[7] = "Occurs whenever the page is deactivated";
			EventNames[8] = "Closing";
			EventDescs[8] = "Occurs when the page is closing.";
			EventNames[9] = "Closed";
			EventDescs[9] = "Occurs when the page is closed.";
			EventNames[10] = "BeforeShow";
			EventDescs[10] = "Occurs when the page is loaded but not displayed";
			EventNames[11] = "AfterShow";
			EventDescs[11] = "Occurs when the page is just displayed";
			EventNames[12] = "MouseEnter";
			EventDescs[12] = "Occurs when the mouse pointer enters the page.";
			EventNames[13] = "MouseLeave";
			EventDescs[13] = "Occurs when the mouse pointer leaves the page.";
			EventNames[14] = "Resize";
			EventDescs[14] = "Occurs when the page is resized.";
			EventNames[15] = "Click";
			EventDescs[15] = "Occurs when the page is clicked.";
			EventNames[16] = "DoubleClick";
			EventDescs[16] = "Occurs when the page is double-clicked.";
			EventNames[17] = "DragEnter";
			EventDescs[17] = "Occurs when an object is dragged into the page's bounds.";
			EventNames[18] = "DragOver";
			EventDescs[18] = "Occurs when an object is dragged over the page's bounds.";
			EventNames[19] = "DragLeave";
			EventDescs[19] = "Occurs when an object is dragged out of the page's bounds.";
			EventNames[20] = "DragDrop";
			EventDescs[20] = "Occurs when a drag-and-drop operation is completed and data is dropped to the page.";
			EventNames[21] = "DropMe";
			EventDescs[21] = "Occurs when a drag-and-drop operation is completed and this page is dropped to somewhere.";
			EventNames[22] = "KeyPress";
			EventDescs[22] = "Occurs when a keyboard key is pressed. Each key is one event. You may assign actions to each key.";
			//
			//UI texts
			//
			objUIType = new clsUIMessages( 2, CatID, TypeName, 0, TypeName ) ;
			objUIType.SetDefault( 0, TypeName ) ;
			objUIType.SetDefault( 1, sDesc ) ;
			// Each table gets its own starting number (100, 300, 600, 800, 1000, 1200) and is
			// seeded with the English defaults. The gaps between these numbers are at least 200,
			// larger than any count here (53, 23, 37).
			objUIProperty = new clsUIMessages( PropertyCount, CatID, TypeName, 100, "Properties" ) ;
			objUIPropertyDesc = new clsUIMessages( PropertyCount, CatID, TypeName, 300, "Property descriptions" ) ;
			for ( ushort k = 0 ; k < PropertyCount ; k++ )
			{
				objUIProperty.SetDefault( k, PROPNames[k] ) ;
				objUIPropertyDesc.SetDefault( k, PROPDescs[k] ) ;
			}
			objUIEvent = new clsUIMessages( eventCount, CatID, TypeName, 600, "Events" ) ;
			objUIEventDesc = new clsUIMessages( eventCount, CatID, TypeName, 800, "Event descriptions" ) ;
			for ( ushort k = 0 ; k < eventCount ; k++ )
			{
				objUIEvent.SetDefault( k, EventNames[k] ) ;
				objUIEventDesc.SetDefault( k, EventDescs[k] ) ;
			}
			objUIMethod = new clsUIMessages( MethodCount, CatID, TypeName, 1000, "Method" ) ;
			objUIMethodDesc = new clsUIMessages( MethodCount, CatID, TypeName, 1200, "Method descriptions" ) ;
			for ( ushort k = 0 ; k < MethodCount ; k++ )
			{
				// If any objMethods slot were null this would throw inside the type initializer,
				// and the whole EPForm type would then fail to initialize.
				objUIMethod.SetDefault( k, objMethods[k].MethodName ) ;
				objUIMethodDesc.SetDefault( k, objMethods[k].MethodDesc ) ;
			}
		}
		/// <summary>
		/// Static so that it can fill any array of PropertyCount descriptors with this page type's
		/// defaults. The run-time state properties (mouse, keys, Loaded) are made read-only, since
		/// the indexer fills them from live state.
		/// </summary>
		public static void InitPropertypes( clsPropertyDesc[] propDescs )
		{
			// Read-only at run time; the PageTemplateName setter writes the real name into it.
			propDescs[ ID_Name ] = new clsPropertyDesc( ID_Name, false, "Page1" ) ;
			propDescs[ ID_Name ].bRuntimeReadOnly = true ;
			propDescs[ ID_Name ].nAttributes = 1 ;
			// The title uses a multi-language string descriptor, and OnLanguageChange reapplies it
			// when the language changes.
			propDescs[ ID_Text ] = new clsPropMultiLangStringDesc( ID_Text, true, "Page" ) ;
			propDescs[ ID_Left ] = new clsPropertyDesc( ID_Left, true, 0 ) ;
			propDescs[ ID_Top ] = new clsPropertyDesc( ID_Top, true, 0 ) ;
			propDescs[ ID_Width ] = new clsPropertyDesc( ID_Width, true, 100 ) ;
			propDescs[ ID_Height ] = new clsPropertyDesc( ID_Height, true, 100 ) ;
			propDescs[ ID_BKcolor ] = new clsEPcolorDesc( ID_BKcolor, true, Color.FromArgb( -1250856 ) ) ;
			propDescs[ ID_Forecolor ] = new clsEPcolorDesc( ID_Forecolor, true, Color.Black ) ;
			propDescs[ ID_Security ] = new clsPropSecurityDesc( ID_Security, false, 0 ) ;
			// Opacity is stored as a fraction; the default 1 is fully opaque.
			propDescs[ ID_Opacity ] = new clsPropPercentDesc( ID_Opacity, false, 1d ) ;
			propDescs[ ID_AllowDrop ] = new clsPropBoolDesc( ID_AllowDrop, false, false ) ;
			propDescs[ ID_AutoScroll ] = new clsPropScrollDesc( ID_AutoScroll, false, 0 ) ;
			clsPropFileDesc fileDesc = new clsPropFileDesc( ID_BKImage, false, "" ) ;
			propDescs[ ID_BKImage ] = fileDesc ;
			fileDesc.sTitle = "Select background image" ;
			fileDesc.sFilter = "All|*.bmp;*.jpg;*.gif|Bitmap|*.bmp|Jpeg|*.jpg|Gif|*.gif" ;
			propDescs[ ID_ControlBox ] = new clsPropBoolDesc( ID_ControlBox, false, true ) ;
			propDescs[ ID_Cursor ] = new clsPropCursorDesc( ID_Cursor, false, new EPCursor( ) ) ;
			propDescs[ ID_Enabled ] = new clsPropBoolDesc( ID_Enabled, false, true ) ;
			propDescs[ ID_Border ] = new clsPropPageBorderDesc( ID_Border, false, FormBorderStyle.Sizable ) ;
			fileDesc = new clsPropFileDesc( ID_Icon, false, "" ) ;
			propDescs[ ID_Icon ] = fileDesc ;
			fileDesc.sTitle = "Select page icon" ;
			fileDesc.sFilter = "Icons|*.ico" ;
			propDescs[ ID_MaxBox ] = new clsPropBoolDesc( ID_MaxBox, false, true ) ;
			// A MaximumSize or MinimumSize of 0 by 0 means no limit in WinForms, so new pages have
			// no size limits.
			propDescs[ ID_MaxSize ] = new clsPropSizeDesc( ID_MaxSize, false, new Size( 0, 0 ) ) ;
			propDescs[ ID_MinBox ] = new clsPropBoolDesc( ID_MinBox, false, true ) ;
			propDescs[ ID_MinSize ] = new clsPropSizeDesc( ID_MinSize, false, new Size( 0, 0 ) ) ;
			propDescs[ ID_ShowInTask ] = new clsPropBoolDesc( ID_ShowInTask, false, false ) ;
			propDescs[ ID_Center ] = new clsPropBoolDesc( ID_Center, false, false ) ;
			propDescs[ ID_TopMost ] = new clsPropBoolDesc( ID_TopMost, false, false ) ;
			propDescs[ ID_TransColor ] = new clsPropTransColorKeyDesc( ID_TransColor, false, (object)null ) ;
			propDescs[ ID_WinStt ] = new clsPropWinStateDesc( ID_WinStt, false, FormWindowState.Normal ) ;
			// Created with an integer 0; classInit then takes the clsDrawingList from this
			// property's value.
			propDescs[ ID_Drawings ] = new clsPropDrawingsDesc( ID_Drawings, false, 0 ) ;
			propDescs[ ID_RunData ] = new clsPropRunDataDesc( ID_RunData, false, 0 ) ;
			propDescs[ ID_RightToLeft ] = new clsPropRightToLeftDesc( ID_RightToLeft, true, 0 ) ;
			propDescs[ ID_Visible ] = new clsPropBoolDesc( ID_Visible, true, true ) ;
			propDescs[ ID_MainMenu ] = new clsPropMenuPerformerDesc( ID_MainMenu, false, (object)null ) ;
			propDescs[ ID_ContextMenu ] = new clsPropMenuPerformerDesc( ID_ContextMenu, false, (object)null ) ;
			propDescs[ ID_KeyPreview ] = new clsPropBoolDesc( ID_KeyPreview, false, false ) ;
			propDescs[ ID_Toolbar ] = new clsPropertyDesc( ID_Toolbar, false, 0 ) ;
			propDescs[ ID_Scale ] = new clsPropBoolDesc( ID_Scale, false, false ) ;
			// DropTypes lists the accepted drop kinds; GotDragData reads it, and a change copies
			// it into the DropData descriptor.
			propDescs[ ID_DropTypes ] = new PropDropTypesDesc( ID_DropTypes, false, (object)null ) ;
			propDescs[ ID_DropData ] = new PropDropDataDesc( ID_DropData, false, (object)null ) ;
			// DropData is written only by GotDragData, so both read-only flags are set.
			propDescs[ ID_DropData ].bRuntimeReadOnly = true ;
			propDescs[ ID_DropData ].bReadOnly = true ;
			propDescs[ ID_AllowDrag ] = new clsPropBoolDesc( ID_AllowDrag, false, false ) ;
			fileDesc = new clsPropFileDesc( ID_DragCursor, false, "" ) ;
			propDescs[ ID_DragCursor ] = fileDesc ;
			fileDesc.sTitle = "Select drag cursor" ;
			fileDesc.sFilter = "Cursor|*.cur" ;
			fileDesc = new clsPropFileDesc( ID_NoDropCurs, false, "" ) ;
			propDescs[ ID_NoDropCurs ] = fileDesc ;
			fileDesc.sTitle = "Select no-drop cursor" ;
			fileDesc.sFilter = "Cursor|*.cur" ;
			propDescs[ ID_Capture ] = new clsPropBoolDesc( ID_Capture, false, false ) ;
			propDescs[ ID_Capture ].bReadOnly = true ;
			propDescs[ ID_X ] = new clsPropertyDesc( ID_X, false, 0 ) ;
			propDescs[ ID_X ].bReadOnly = true ;
			propDescs[ ID_Y ] = new clsPropertyDesc( ID_Y, false, 0 ) ;
			propDescs[ ID_Y ].bReadOnly = true ;
			propDescs[ ID_KeyCode ] = new clsPropertyDesc( ID_KeyCode, false, 0 ) ;
			propDescs[ ID_KeyCode ].bReadOnly = true ;
			propDescs[ ID_Loaded ] = new clsPropBoolDesc( ID_Loaded, false, false ) ;
			propDescs[ ID_Loaded ].bRuntimeReadOnly = true ;
			propDescs[ ID_Loaded ].bReadOnly = true ;
			propDescs[ ID_Ctrl ] = new clsPropBoolDesc( ID_Ctrl, false, false ) ;
			propDescs[ ID_Ctrl ].bRuntimeReadOnly = true ;
			propDescs[ ID_Ctrl ].bReadOnly = true ;
			propDescs[ ID_Alt ] = new clsPropBoolDesc( ID_Alt, false, false ) ;
			propDescs[ ID_Alt ].bRuntimeReadOnly = true ;
			propDescs[ ID_Alt ].bReadOnly = true ;
			propDescs[ ID_Shift ] = new clsPropBoolDesc( ID_Shift, false, false ) ;
			propDescs[ ID_Shift ].bRuntimeReadOnly = true ;
			propDescs[ ID_Shift ].bReadOnly = true ;
			propDescs[ ID_MouseRight ] = new clsPropBoolDesc( ID_MouseRight, false, false ) ;
			propDescs[ ID_MouseRight ].bRuntimeReadOnly = true ;
			propDescs[ ID_MouseRight ].bReadOnly = true ;
			propDescs[ ID_MouseLeft ] = new clsPropBoolDesc( ID_MouseLeft, false, false ) ;
			propDescs[ ID_MouseLeft ].bRuntimeReadOnly = true ;
			propDescs[ ID_MouseLeft ].bReadOnly = true ;
			propDescs[ ID_MouseMiddle ] = new clsPropBoolDesc( ID_MouseMiddle, false, false ) ;
			propDescs[ ID_MouseMiddle ].bRuntimeReadOnly = true ;
			propDescs[ ID_MouseMiddle ].bReadOnly = true ;
			propDescs[ ID_KeyTest ] = new PropKeyTestDesc( ID_KeyTest, false, 0 ) ;
			propDescs[ ID_KeyTest ].bRuntimeReadOnly = true ;
			propDescs[ ID_KeyTest ].bReadOnly = true ;
		}

		/// <summary>
		/// Layout is suspended during setup and resumed with false, so no layout pass runs just
		/// because the constructor finished.
		/// </summary>
		public EPForm()
		{
			base.SuspendLayout( ) ;
			classInit();
			base.ResumeLayout( false ) ;
		}
		/// <summary>
		/// InitializeComponent must run first so that the timers exist, then the descriptors, then
		/// lstDrawings is taken from the Drawings value before anything paints.
		/// </summary>
		private void classInit()
		{
			InitializeComponent();
			InitPropertypes( propDescs ) ;
			lstDrawings = (propDescs[ID_Drawings].objProperty.getValue() as clsDrawingList);
			//
			clsProperty.AssignOwner( this ) ;

			// The slot order here must match EventNames; eventIDToIndex and the name lookups
			// depend on it.
			EPevents[ 0 ] = eMouseDown ;
			EPevents[ 1 ] = eMouseMove;
			EPevents[ 2 ] = eMouseUp ;
			EPevents[ 3 ] = eKeyDown;
			EPevents[ 4 ] = eKeyUp ;
			EPevents[ 5 ] = eActivate;
			EPevents[ 6 ] = eMove ;
			//
			EPevents[ 7 ] = eDeactivate ;
			EPevents[ 8 ] = eClosing ;
			EPevents[ 9 ] = eClosed ;
			EPevents[ 10 ] = eBeforeShow ;
			EPevents[ 11 ] = eAfterShow ;
			EPevents[ 12 ] = eMouseEnter ;
			EPevents[ 13 ] = eMouseLeave ;
			EPevents[ 14 ] = eResize;
			EPevents[ 15 ] = eClick;
			EPevents[ 16 ] = eDblClick;
			EPevents[ 17 ] = eDragEnter;
			EPevents[ 18 ] = eDragOver;
			EPevents[ 19 ] = eDragLeave;
			EPevents[ 20 ] = eDragDrop;
			EPevents[ 21 ] = eDropMe;
			EPevents[ 22 ] = emKeyPress;
			// Sets the key event ID base; getEventByID and the event name and description lookups
			// subtract 1000 from any ID at or above it to get a key code.
			emKeyPress.BaseEventID = 1000;
			// These Form events are wired in both modes. The other page events are raised from the
			// overrides further down.
			this.Move += new EventHandler( this.eMove.epHandler );
			this.Deactivate += new EventHandler( this.eDeactivate.epHandler );
			this.Closing += new CancelEventHandler( this.FormClosing );
			if ( clsAppGlobals.RunMode )
			{
				// the key events run their tasks themselves; KeyDown adds the F2 hook and exit code
				IEvent objEvent = (this as IPerformer).getEventByID( 3 );
				// ID 3 goes through eventIDToIndex to slot 3, eKeyDown; runKeyDown is plugged into
				// its base event.
				IEventPlug plug1 = objEvent.getBaseEvent( );
				plug1.Plug( new EPSTDEvent( runKeyDown ) );
			}
			this.MouseEnter += new System.EventHandler( this.eMouseEnter.epHandler );
            this.MouseLeave += new System.EventHandler(this.eMouseLeave.epHandler);
			this.Click += new System.EventHandler( this.eClick .epHandler) ;
			this.DoubleClick += new System.EventHandler( this.eDblClick.epHandler );
		}
		/// <summary>
		/// In run mode the Closed page event is raised before base.OnClosed, so page handlers run
		/// before the Form's own Closed subscribers.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if ( clsAppGlobals.RunMode )
			{
				eClosed.epHandler( this, e ) ;
			}
			base.OnClosed (e);
		}
		/// <summary>
		/// Invalidates every control at every depth; the Refresh action calls it after invalidating
		/// the page.
		/// </summary>
		private void onInvalidateSubs( Control.ControlCollection ctrls )
		{
			if ( ctrls != null )
			{
				for ( int i = 0 ; i < ctrls.Count ; i++ )
				{
					ctrls[i].Invalidate( ) ;
					this.onInvalidateSubs( ctrls [i].Controls ) ;
				}
			}
		}
		/// <summary>
		/// Descends into every child control, not only designer containers, and sets
		/// bDynamicReadOnly on each descriptor of every performer it finds.
		/// </summary>
		private void onsetPropertyReadOnly(System.Windows.Forms.Control c, bool bReadOnly )
		{
			for ( int i = 0 ; i < c.Controls.Count ; i++ )
			{
				IPerformer obj = c.Controls[i] as IPerformer ;
				if ( obj != null )
				{
					for ( int j = 0 ; j < obj.Count ; j++ )
					{
						obj.GetDescObject( j ).bDynamicReadOnly = bReadOnly ;
					}
				}
				this.onsetPropertyReadOnly( c.Controls[i], bReadOnly ) ;
			}
		}
		/// <summary>
		/// Locks or unlocks editing for the page's own descriptors, every nested performer control
		/// and every child performer, so a security decision covers the whole page.
		/// RetPropertyReadOnlyBySecurity and a change of Security call it.
		/// </summary>
		public void setPropertyReadOnly( bool bReadOnly )
		{
			for ( int i = 0 ; i < PropertyCount ; i++ )
			{
				this.propDescs[i].bDynamicReadOnly = bReadOnly ;
			}
			for ( int i = 0 ; i < base.Controls.Count ; i++ )
			{
				IPerformer obj = ( base.Controls[i] as IPerformer ) ;
				if ( obj != null )
				{
					for ( int j = 0 ; j < obj.Count ; j++ )
					{
						clsPropertyDesc pDesc = obj.GetDescObject( j ) ;
						if ( pDesc != null )
						{
							pDesc.bDynamicReadOnly = bReadOnly ;
						}
					}
				}
				this.onsetPropertyReadOnly(base.Controls[i], bReadOnly );
			}
			if ( objChildren != null )
			{
				for ( int i = 0 ; i < objChildren.Length ; i++ )
				{
					IPerformer obj = objChildren[i] ;
					if ( obj != null )
					{
						for ( int j = 0 ; j < obj.Count ; j++ )
						{
							clsPropertyDesc pDesc = obj.GetDescObject( j ) ;
							if ( pDesc != null )
							{
								pDesc.bDynamicReadOnly = bReadOnly ;
							}
						}
					}
				}
			}
        }
		#region mouse
		/// <summary>
		/// Only a drag started by AllowDrag in OnMouseMove loads custom cursors. With a Move effect
		/// the drag cursor is shown, and with any other effect the no-drop cursor.
		/// </summary>
		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			base.OnGiveFeedback( e ) ;
			if ( clsAppGlobals.RunMode && this.UsecustomerCursor )
			{
				e.UseDefaultCursors = false;
				if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
				{
					Cursor.Current = this.MyNormalCursor;
				}
				else
				{
					Cursor.Current = this.MyNoDropCursor;
				}
			}
		}
		/// <summary>
		/// The arguments are stored before any handler runs, so property reads during MouseDown
		/// actions see this event.
		/// </summary>
		protected override void OnMouseDown( MouseEventArgs e )
		{
			eMouseCurrent = e ;
			base.OnMouseDown (e);
			// a drag (AllowDrag) starts when the mouse leaves this box with the button down
			Size dragSize = SystemInformation.DragSize ;
			// With a DragSize of 4 by 4, a press at (50, 30) gives the box from (48, 28), 4 wide
			// and 4 high, centred on the press.
			this.dragBoxFromMouseDown = new Rectangle( new Point( e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2 ), dragSize ) ;
			eMouseDown.epMouseHandler( this, e) ;
			if ( this.lstUIAreas != null )
			{
				// GetUIAreaByPoint gives one area for the point; only that area's onMouseDown is
				// called, if it has one.
				UIArea obj = this.lstUIAreas.GetUIAreaByPoint( e.X, e.Y ) ;
				if ( obj != null && obj.onMouseDown != null )
				{
					obj.onMouseDown( e ) ;
				}
			}
		}
		//
		protected override void OnMouseMove( MouseEventArgs e )
		{
			eMouseCurrent = e ;
			base.OnMouseMove (e);
			//
			if ( clsAppGlobals.RunMode )
			{
				// A drag of the page starts only in run mode, with AllowDrag true, the left button
				// down, and the pointer outside the box recorded at MouseDown.
				if ( clsProperty.ToBool( this.propDescs[ ID_AllowDrag].objProperty.getCoreValue() ) )
				{
					if( ( e.Button & MouseButtons.Left )== MouseButtons.Left) 
					{
						// If the mouse moves outside the rectangle, start the drag.
						if( dragBoxFromMouseDown != Rectangle.Empty &&
							!dragBoxFromMouseDown.Contains( e.X, e.Y ) )
						{
							// Both cursor files come from properties; if either fails to load,
							// UsecustomerCursor becomes false and OnGiveFeedback leaves the
							// default cursors alone.
							try
							{
								this.MyNormalCursor = new Cursor( clsProperty.ToString( this.propDescs[ ID_DragCursor ].objProperty.getCoreValue() ) );
								this.MyNoDropCursor = new Cursor( clsProperty.ToString( this.propDescs[ ID_NoDropCurs ].objProperty.getCoreValue() ) );
								this.UsecustomerCursor = true ;
							}
							catch
							{
								this.UsecustomerCursor = false ;
							}
							finally
							{
								// The finally block means the drag runs whether or not the cursors
								// loaded.
								screenOffset = SystemInformation.WorkingArea.Location;
								//
								DataObject data = new DataObject();
								// Set Performer data.
								data.SetData("performer", this );
								// The page itself is offered under the "performer" format, which
								// GotDragData on a target page accepts. DoDragDrop does not return
								// until the drop completes or is cancelled.
								DragDropEffects dde = base.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
								// Any effect other than None means a target accepted the page, so
								// DropMe fires.
								if ( dde != DragDropEffects.None )
								{
									//has been dragged away
									this.eDropMe.epHandler( this, new EventArgs() ) ;
								}
								// The cursors were created only for this drag and are disposed
								// once it ends.
								if ( this.MyNormalCursor != null )
								{
									this.MyNormalCursor.Dispose();
								}
								if ( this.MyNoDropCursor != null )
								{
									this.MyNoDropCursor.Dispose();
								}
							}
						}
					}
				}
			}
			// MouseMove fires after any drag has finished, because DoDragDrop blocks until then.
			eMouseMove.epMouseHandler( this, e) ;
			if ( this.lstUIAreas != null )
			{
				UIArea obj = this.lstUIAreas.GetUIAreaByPoint( e.X, e.Y ) ;
				if ( obj != null )
				{
					if ( obj.onMouseMove != null )
					{
						obj.onMouseMove( e ) ;
					}
				}
			}
		}
		protected override void OnMouseUp( MouseEventArgs e )
		{
			eMouseCurrent = e ;
			base.OnMouseUp (e);
			// Clearing the box stops a drag from starting until the next MouseDown records a new
			// one.
			this.dragBoxFromMouseDown = Rectangle.Empty ;
			//
			eMouseUp.epMouseHandler( this, e) ;
			if ( this.lstUIAreas != null )
			{
				UIArea obj = this.lstUIAreas.GetUIAreaByPoint( e.X, e.Y ) ;
				if ( obj != null )
				{
					if ( obj.onMouseUp != null )
					{
						obj.onMouseUp( e ) ;
					}
				}
			}
		}
		#endregion
		#region drop
		/// <summary>
		/// If the dragged data is acceptable, return true;
		/// Otherwise, return false
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		protected bool GotDragData( DragEventArgs e, bool drop )
		{
			// Called with drop false by DragEnter and DragOver to test acceptance, and with drop
			// true by DragDrop, which also sets the drop type and fires DragDrop.
			bool ret = false ;
			DropTypes dts = PropDropTypes.ToDropTypes( this.propDescs[ID_DropTypes].objProperty.getCoreValue() ) ;
			// With no accepted drop types the data is not examined and DropData is left unchanged.
			if ( dts.Count > 0 )
			{
				// Formats are examined in the order the data object lists them.
				string[] strs = e.Data.GetFormats();
				if ( strs != null )
				{
					for( int i = 0 ; i < strs.Length; i++ )
					{
						string s = strs[i] ;
						object o;
						switch( s )
						{
							// For file drops the data is a string array of paths. DropData is
							// written before acceptance is decided, so DragEnter and DragOver
							// handlers can read the data even when it is then rejected.
							case "FileDrop":
							{
								bool bfilefound = false ;
								bool bfolderfound = false ;
								o = e.Data.GetData(strs[i]);
								DropData obj = new DropData() ;
								obj.dropType = new DropType( );
								obj.data = o ;
								this.propDescs[ID_DropData].objProperty.setProperty( obj ) ;
								if ( o != null )
								{
									string[] fs = o as string[];
									if ( fs != null )
									{
										if ( fs.Length > 0 )
										{
											// Each path is tested as a file and as a folder, so a
											// single drop can set both flags.
											for ( int k = 0 ; k < fs.Length ; k++ )
											{
												if ( !bfilefound &&  System.IO.File.Exists( fs[k] ) )
												{
													bfilefound = true ;
												}
												if ( !bfolderfound && System.IO.Directory.Exists( fs[k] ) )
												{
													bfolderfound = true ;
												}
											}
										}
									}
								}
								// The first entry of DropTypes, in list order, whose condition
								// holds decides the result. For example, dropping one folder on a
								// page that accepts FILE then FOLDER fails the FILE test, passes
								// FOLDER and records FOLDER.
								for ( int k = 0 ; k < dts.Count ; k++ )
								{
									if ( dts[k] == enumDroptype.FILE )
									{
										if ( bfilefound )
										{
											if ( drop )
											{
												obj.dropType.droptype = enumDroptype.FILE ;
												//
												this.eDragDrop.epHandler( this, new EventArgs( ) ) ;
											}
											return true ;
										}
									}
									if ( dts[k] == enumDroptype.FOLDER )
									{
										if ( bfolderfound )
										{
											if ( drop )
											{
												obj.dropType.droptype = enumDroptype.FOLDER ;
												//
												this.eDragDrop.epHandler( this, new EventArgs( ) ) ;
											}
											return true ;
										}
									}
									// FILES needs only one existing file, the same test as FILE;
									// which of the two is recorded depends on their order in
									// DropTypes.
									if ( dts[k] == enumDroptype.FILES )
									{
										if ( bfilefound )
										{
											if ( drop )
											{
												obj.dropType.droptype = enumDroptype.FILES ;
												//
												this.eDragDrop.epHandler( this, new EventArgs( ) ) ;
											}
											return true ;
										}
									}
									if ( dts[k] == enumDroptype.FOLDERS )
									{
										if ( bfolderfound )
										{
											if ( drop )
											{
												obj.dropType.droptype = enumDroptype.FOLDERS ;
												//
												this.eDragDrop.epHandler( this, new EventArgs( ) ) ;
											}
											return true ;
										}
									}
								}
							}
								// A FileDrop format ends the method with false when no type
								// matched, so any format listed after it is not examined.
								return false ;
							// This format is set by a page drag in OnMouseMove. It is accepted
							// only when the data is an IPerformer and PERFORMER is in DropTypes;
							// otherwise the scan moves on to the next format.
							case "performer":
							{
								IPerformer obj = e.Data.GetData( s ) as IPerformer;
								DropData obj2 = new DropData() ;
								obj2.dropType = new DropType( );
								obj2.data = obj ;
								this.propDescs[ID_DropData].objProperty.setProperty( obj2 ) ;
								//
								if ( obj != null )
								{
									for ( int k = 0 ; k < dts.Count ; k++ )
									{
										if ( dts[k] == enumDroptype.PERFORMER )
										{
											if ( drop )
											{
												obj2.dropType.droptype = enumDroptype.PERFORMER ;
												
												this.eDragDrop.epHandler( this, new EventArgs( ) ) ;
											}
											return true ;
										}
									}
								}
							}
								break ;
						}
					}
				}
			}
			return ret ;
		}
		/// <summary>
		/// For an accepted drop, GotDragData has already fired DragDrop, and clearing bDragEnter
		/// keeps a later DragLeave from firing. When AllowDrop is true but the data is rejected,
		/// base is not called, so the base DragDrop event is not raised.
		/// </summary>
		protected override void OnDragDrop( DragEventArgs drgevent )
		{
			if ( clsAppGlobals.RunMode )
			{
				if ( clsProperty.ToBool( this.propDescs[ID_AllowDrop].objProperty.getCoreValue() ) )
				{
					if ( this.GotDragData( drgevent, true ) )
					{
						this.bDragEnter = false ;
						return ;
					}
				}
				else
				{
					base.OnDragDrop (drgevent);
					return ;
				}
			}
			else
			{
				base.OnDragDrop (drgevent);
			}
		}
		/// <summary>
		/// An accepted drag gets Copy, Move and Scroll effects, and bDragEnter is set so that
		/// DragLeave fires later. A rejected drag keeps the effect the framework gave it.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if ( clsAppGlobals.RunMode )
			{
				if ( clsProperty.ToBool( this.propDescs[ID_AllowDrop].objProperty.getCoreValue() ) )
				{
					if ( this.GotDragData( drgevent, false ) )
					{
						this.bDragEnter = true ;
						drgevent.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll ;
						this.eDragEnter.epHandler( this, new EventArgs( ) ) ;
						return ;
					}
				}
				else
				{
					base.OnDragEnter( drgevent ) ;
					return ;
				}
			}
			else
			{
				base.OnDragEnter( drgevent ) ;
			}
		}
		/// <summary>
		/// The page DragLeave event fires only if DragEnter accepted the data; the flag is cleared
		/// so that it fires at most once for each enter.
		/// </summary>
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave (e);
			if ( clsAppGlobals.RunMode )
			{
				if ( this.bDragEnter )
				{
					this.bDragEnter = false ;
					this.eDragLeave.epHandler( this, e );
				}
			}
		}

		/// <summary>
		/// The acceptance test runs again on every move, and each run rewrites DropData.
		/// </summary>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if ( clsAppGlobals.RunMode )
			{
				if ( clsProperty.ToBool( this.propDescs[ID_AllowDrop].objProperty.getCoreValue() ) )
				{
					if ( this.GotDragData( drgevent, false ) )
					{
						drgevent.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll ;
						this.eDragOver.epHandler( this, new EventArgs( ) ) ;
						return ;
					}
				}
				else
				{
					base.OnDragOver( drgevent ) ;
					return ;
				}
			}
			else
			{
				base.OnDragOver( drgevent ) ;
			}
		}

		#endregion

		/// <summary>
		/// Reapplies the stored background colour and then the transparency key by calling
		/// OnPropertyChange with no raw data.
		/// </summary>
		public void SetRansColor()
		{
			bool bReload = false ;
			IPerformer p1 = this ;
			p1.OnPropertyChange( ID_BKcolor, null, ref bReload ) ;
			p1.OnPropertyChange( ID_TransColor, null, ref bReload ) ;
		}
		/// <summary>
		/// Reapplies Left, Top, Width and Height from each performer's stored properties at every
		/// depth, using this class's ID numbers on other performers. Changed is saved and restored
		/// so that this is not reported as an edit.
		/// </summary>
		public static void setControlSize( Control ctrl )
		{
			bool bWasChanged;
			bool bReload = false ;
			IPerformer p = ctrl as IPerformer ;
			if ( p != null )
			{
				bWasChanged = p.Changed ;
				p.OnPropertyChange( ID_Left, null, ref bReload ) ;
				p.OnPropertyChange( ID_Top, null, ref bReload ) ;
				p.OnPropertyChange( ID_Width, null, ref bReload ) ;
				p.OnPropertyChange( ID_Height, null, ref bReload ) ;
				//
				p.Changed = bWasChanged ;
				//
			}
			for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
			{
				setControlSize( ctrl.Controls[i] ) ;
			}
		}
		/// <summary>
		/// Calls OnDeactivate on every ITopMostCover at any depth below the given control.
		/// </summary>
		protected void onDeactivatedCtrl( Control ctrl )
		{
					ITopMostCover p = ctrl as ITopMostCover ;
					if ( p != null)
					{
						p.OnDeactivate( ) ;
					}
					int nCount = ctrl.Controls.Count ;
					for ( int i = 0 ; i < nCount ; i++ )
					{
						this.onDeactivatedCtrl( ctrl.Controls[i] ) ;
					}
		}
		/// <summary>
		/// Entry point that runs the deactivation walk for every top-level control.
		/// </summary>
		public void OnDeactivated( )
		{
			int nCount = this.Controls.Count ;
			for ( int i = 0 ; i < nCount ; i++ )
			{
				this.onDeactivatedCtrl( this.Controls[i] ) ;
			}
		}
		/// <summary>
		/// The order is the page callback, then the designer hook, then the run-mode work, then the
		/// Activate event.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated (e);
			if ( this.OnEPFormActivate != null )
			{
				this.OnEPFormActivate( this ) ;
			}
			if ( this.designer != null )
			{
				this.designer.designActivate( this, null ) ;
			}
			//
			if ( clsAppGlobals.RunMode )
			{
				// bNeedCallOnShow starts true, and OnShow and ShowDialog clear it. If it is still
				// set on the first run-mode activation, it is cleared here, and on systems that
				// NativeWIN32.LowerThanWinXP reports as older, the stored geometry of the page and
				// its controls is applied again.
				if ( this.bNeedCallOnShow )
				{
					this.bNeedCallOnShow = false ;
					//re-size again
					if ( NativeWIN32.LowerThanWinXP( ) )
					{
						// bDirty is saved and restored so that re-applying the geometry does not
						// mark the page as edited.
						bool bd = this.bDirty ;
						this.ClientSize = new Size( this.nWidth, this.nHeight );
						this.Location = new System.Drawing.Point( this.nLeft, this.nTop ) ;
						for ( int i = 0 ; i < this.Controls.Count ; i++ )
						{
							setControlSize( this.Controls[i] ) ;
						}
						this.bDirty = bd ;
					}
				}
				if ( clsAppGlobals.OnPageActivate != null )
				{
					clsAppGlobals.OnPageActivate( this ) ;
				}
			}
			if ( clsAppGlobals.RunMode )
			{
				eActivate.epHandler( this, e ) ;
			}
		}
		/// <summary>
		/// Runs its body once per page. Both the tmSecClose tick started by StartOnShow and direct
		/// callers can reach it.
		/// </summary>
		public void OnShow( )
		{
			this.bNeedCallOnShow = false ;
			if ( !this.bOnShowFired )
			{
				this.bOnShowFired = true ;
				// bLoaded is set first, because OnResize below does nothing until bLoaded is true,
				// and run-mode Left changes wait for it as well.
				this.bLoaded = true ;
				//
				if( clsProperty.ToBool( this.propDescs[ ID_Center ].objProperty.getCoreValue( ) ) )
				{
					// On a 1920 by 1080 screen, a page 800 wide and 600 high goes to (560, 240),
					// the primary screen's centre.
					int x = ( Screen.PrimaryScreen.Bounds.Width - this.Width ) / 2 ;
					int y = ( Screen.PrimaryScreen.Bounds.Height- this.Height ) / 2 ;
					this.Location = new Point( x, y ) ;
				}
				else
				{
					this.Location = new Point( this.nLeft, this.nTop ) ;
				}
				//
				this.OnResize( new EventArgs( ) );
				eAfterShow.epHandler( this, null ) ;
				//
				this.SetZOrders( ) ;
				//
			}
		}
		/// <summary>
		/// Restores the designed stacking order of the controls on the page and inside every
		/// designer container.
		/// </summary>
		public void SetZOrders( )
		{
			this.setZorder( this ) ;
		}
		private void setZorder( Control ctrl )
		{
			// Builds a list of the IControlAttributes controls sorted by ascending ZOrder. Each
			// control goes in front of the first item whose ZOrder is equal or greater, so
			// controls with equal ZOrder end up in reverse order of Controls.
			LinkedList list = new LinkedList( );
			for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
			{
				IControlAttributes c = ctrl.Controls[i] as IControlAttributes ;
				if ( c != null )
				{
					LinkedListItem obj = list.First ;
					if ( obj == null )
					{
						list.Add( c ) ;
					}
					else
					{
						while ( true )
						{
							IControlAttributes a = obj.Value as IControlAttributes ;
							if ( a.ZOrder >= c.ZOrder )
							{
								//insert
								if ( obj.Previous == null )
								{
									list.AddFirst( c ) ;
								}
								else
								{
									LinkedListItem it = new LinkedListItem( c ) ;
									LinkedListItem it0 = obj.Previous ;
									it0.Next = it ;
									it.Previous = it0 ;
									it.Next = obj ;
									obj.Previous = it ;
								}
								//
								break ;
							}
							else
							{
								if ( obj.Next == null )
								{
									list.AddLast( c ) ;
									break ;
								}
								else
								{
									obj = obj.Next ;
								}
							}
						}
					}
				}
			}
			// BringToFront runs in ascending order, so each later call goes on top and the highest
			// ZOrder ends frontmost. For example, ZOrders 3, 1, 2 are brought forward as 1, 2, 3,
			// leaving 3 on top.
			LinkedListItem obj0 = list.First ;
			while ( obj0 != null )
			{
				Control c = obj0.Value as Control ;
				if ( c != null )
				{
					c.BringToFront( ) ;
				}
				obj0 = obj0.Next ;
			}
			// Only designer containers are descended into; other controls' children keep their
			// order.
			for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
			{
				IEPUIDesigner p = ctrl.Controls[i] as IEPUIDesigner;
				if ( p != null && p.IsContainer )
				{
					this.setZorder( ctrl.Controls[i] ) ;
				}
			}
		}
		/// <summary>
		/// Raises BeforeShow with no event arguments.
		/// </summary>
		public void OnBeforeShow( )
		{
           eBeforeShow.epHandler( this, null ) ;
		}

		/// <summary>
		/// Fires the KeyUp base event (ID 4) directly with the sender and arguments it is given.
		/// </summary>
		private void runKeyUp( object sender, EPSTDEventArgs e )
		{
            IEvent objEvent = (this as IPerformer).getEventByID( 4 );
			clsEPBaseEvent plug1 = objEvent.getBaseEvent( );
			plug1.FireEvent( sender, e );
		}
		/// <summary>
		/// Plugged into the KeyDown base event by classInit in run mode. e.e must hold the
		/// KeyEventArgs, or the cast throws.
		/// </summary>
		private void runKeyDown( object sender, EPSTDEventArgs e )
		{
			KeyEventArgs e1 = (KeyEventArgs)e.e ;
			if ( e1.KeyCode == Keys.F2 )
			{
				// F2 calls OnSetDeltaSchedule only in run mode, with bRunOnly set and the hook
				// present; otherwise F2 does nothing here.
				if ( clsAppGlobals.RunMode && clsAppGlobals.bRunOnly && clsAppGlobals.OnSetDeltaSchedule != null )
				{
					clsAppGlobals.OnSetDeltaSchedule( sender, null ) ;
				}
			}
			else
			{
				// Every key other than F2 pushes its KeyValue as an exit code.
				clsAppGlobals.PushExitCode( e1.KeyValue ) ;

			}
		}
		/// <summary>
		/// In the Normal window state, applies the stored client size and the stored Left, but
		/// keeps the current Top. Control geometry is applied in every state.
		/// </summary>
		public void ApplySizes()
		{
			if ( this.WindowState == FormWindowState.Normal )
			{
				base.ClientSize = new Size( this.nWidth, this.nHeight );
				//
				this.Location = new System.Drawing.Point( this.nLeft, base.Top );
			}
			this.ApplySizes( base.Controls );
		}
		/// <summary>
		/// These four read the stored property values, not the live form, so they give the designed
		/// geometry even after the window was moved.
		/// </summary>
		public int nLeft
		{
			get
			{
				return clsProperty.ToInt( this.propDescs[ID_Left].objProperty.getCoreValue( ) ); 
			}
		}
		public int nTop
		{
			get
			{
				return clsProperty.ToInt( this.propDescs[ID_Top].objProperty.getCoreValue( ) );
			}
        }
		public int nWidth
		{
			get
			{
				return clsProperty.ToInt( this.propDescs[ID_Width].objProperty.getCoreValue( ) );
			}
		}
		public int nHeight
		{
			get
			{
				return clsProperty.ToInt( this.propDescs[ID_Height].objProperty.getCoreValue( ) );
			}
		}
		/// <summary>
		/// Applies each performer's stored geometry, ClientSize first and then Location, and
		/// descends into any control that has children, performer or not.
		/// </summary>
		public void ApplySizes( Control.ControlCollection cs )
		{
			for ( int i = 0 ; i < cs.Count ; i++ )
			{
				IPerformer obj = cs[i] as IPerformer ;
				if ( obj != null )
				{
					int x  = clsProperty.ToInt( obj.GetDescObject( EPForm.ID_Left ).objProperty.getCoreValue( ) );
					int y  = clsProperty.ToInt( obj.GetDescObject( EPForm.ID_Top ).objProperty.getCoreValue( ) );
					int width  = clsProperty.ToInt( obj.GetDescObject( EPForm.ID_Width ).objProperty.getCoreValue( ) );
					int height  = clsProperty.ToInt( obj.GetDescObject( EPForm.ID_Height ).objProperty.getCoreValue( ) ) ;
					cs[i].ClientSize = new Size( width, height );
					cs[i].Location = new System.Drawing.Point( x, y );
				}
				if ( cs[i].Controls.Count > 0 )
				{
					this.ApplySizes( cs[i].Controls );
				}
			}
		}
		#region design
		public bool InDesignMode()
		{
			return ( this.designer != null ) ;
		}
		/// <summary>
		/// Copies the live position into Left and Top, but only once the page is loaded, so an
		/// early call cannot overwrite the designed values.
		/// </summary>
		public void SaveDesignLocation( )
		{
			if ( this.bLoaded )
			{
				this.propDescs[ EPForm.ID_Left ].objProperty.setProperty( this.Left );
				this.propDescs[ EPForm.ID_Top ].objProperty.setProperty( this.Top );
			}
		}
		/// <summary>
		/// Reuses an existing designer, and on every call binds the grid, attaches the designer to
		/// this page and sets the move callback.
		/// </summary>
		public void EnterDesignMode( NotifyFramework onMove, clsFormGrid objGrid )
		{
			if ( this.designer == null )
			{
				this.designer = new clsEPFormDesigner( ) ;
			}
			this.designer.objFormGrid = objGrid ;
			this.designer.SetDesigner( this ) ;
			this.designer.onFormMove = onMove ;
		}
		/// <summary>
		/// Detaching the designer and setting it to null turns InDesignMode off; Refresh then
		/// repaints without the design overlays.
		/// </summary>
		public void QuitDesignMode( )
		{
			if ( this.designer != null )
			{
				this.designer.removeDesigner( ) ;
				this.designer = null ;
				this.Refresh( ) ;
			}
		}
		/// <summary>
		/// EnterDesignMode must have run first, because designer is used here without a null check.
		/// </summary>
		public void hookPageMove( NotifyFramework a )
		{
			this.designer.onFormMove = a ;
		}

		#endregion
		#region property
		/// <summary>
		/// The setter keeps the field and the read-only Name property in step; the indexer also
		/// copies the field into the property when it is read.
		/// </summary>
		public string PageTemplateName
		{
			get
			{
				return this.sPageTemplateName ;
			}
			set
			{
				this.sPageTemplateName = value ;
				this.propDescs[ID_Name].objProperty.setProperty( this.sPageTemplateName ) ;
			}
		}
		/// <summary>
		/// Design mode is left first. In run mode the Closing event runs and may set e.Cancel.
		/// </summary>
		private void FormClosing( object sender, CancelEventArgs e )
		{
			if ( this.InDesignMode( ) )
			{
				this.QuitDesignMode( ) ;
			}
			if ( clsAppGlobals.RunMode )
			{
				eClosing.epHandler( sender, e ) ;
			}
			// Cleanup runs when the close was not cancelled, and also when the page has an owner
			// even if it was cancelled.
			if ( !e.Cancel || this.Owner != null )
			{
				// Owned pages, such as those added through AddChildPage, are closed first, and
				// each of them runs its own FormClosing.
				Form[] fs = this.OwnedForms ;
				if ( fs != null )
				{
					for ( int i = 0 ; i < fs.Length ; i++ )
					{
						fs[i].Close( ) ;
					}
				}
				(this as IPerformer).OnClosing( ) ;
				if ( this.OnEPFormClose != null )
				{
					this.OnEPFormClose( this ) ;
				}
			}
		}

		/// <summary>
		/// Tries typeName plus 1, 2, 3 and so on until a name is free; with Button1 and Button2
		/// taken by other performers it returns Button3. The check is case-insensitive.
		/// </summary>
		public string GetNewControlName( string typeName, int id )
		{
			string name ;
			int i = 1 ;
			name = typeName + i.ToString() ;
			while ( this.ControlNameExists( name, id ) )
			{
				i++ ;
				name = typeName + i.ToString() ;
			}
			return name;
		}
		/// <summary>
		/// The name must already be upper-case, as the public overload passes it. The performer
		/// with the given id is skipped so that it does not clash with itself, and every child
		/// control is searched.
		/// </summary>
		private bool ControlNameExists( Control c, string name, int id )
		{
			bool ret = false ;
			for ( int i = 0 ; i < c.Controls.Count ; i++ )
			{
				IPerformer obj = c.Controls[i] as IPerformer ;
				if ( obj != null && obj.ID !=id )
				{
					if ( name == obj.InstanceName.ToUpper( ) )
					{
						ret = true ;
						break;
					}
				}
				if ( this.ControlNameExists( c.Controls[i], name, id ) )
				{
					ret = true ;
					break;
				}
			}
			return ret ;
		}
		/// <summary>
		/// Case-insensitive check over all controls at any depth, then over the child performers;
		/// id names the performer being named and is left out of the check.
		/// </summary>
		public bool ControlNameExists( string name, int id )
		{
			string s = name.ToUpper( ) ;
			bool ret = false ;
			for ( int i = 0 ; i < base.Controls.Count ; i++ )
			{
				IPerformer obj = base.Controls[i] as IPerformer ;
				if ( obj != null && obj.ID !=id )
				{
					if ( s == obj.InstanceName.ToUpper( ) )
					{
						ret = true ;
						break;
					}
				}
				if (this.ControlNameExists( base.Controls[i], s, id ) )
				{
					ret = true ;
					break;
				}
			}
			if ( !ret && this.Children != null )
			{
				for ( int i = 0 ; i < this.Children.Length ; i++ )
				{
					if ( id !=this.Children[i].ID )
					{
						if ( s == this.Children[i].InstanceName.ToUpper( ) )
						{
							ret = true ;
							break;
						}
					}
				}
			}
			return ret ;
		}
		#endregion property
		/// <summary>
		/// Calls OnLoadEvents on every IEPUIDesigner at any depth, each parent before its children.
		/// </summary>
		public void OnLoadEvents( )
		{
			for ( int i = 0 ; i < base.Controls.Count ; i++ )
			{
				IEPUIDesigner p = this.Controls[i] as IEPUIDesigner ;
				if ( p != null )
				{
					p.OnLoadEvents( ) ;
				}
				//
				this.OnControlLoadEvents( this.Controls[i] ) ;
			}
		}
		private void OnControlLoadEvents( Control ctrl )
		{
			for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
			{
				IEPUIDesigner p = ctrl.Controls[i] as IEPUIDesigner ;
				if ( p != null )
				{
					p.OnLoadEvents( ) ;
				}
				//
				this.OnControlLoadEvents( ctrl.Controls[i] ) ;
			}
		}
		/// <summary>
		/// A failure while closing one performer is reported and does not stop the rest. Only
		/// designer containers are descended into.
		/// </summary>
		private void OnControlClosing( Control ctrl )
		{
			IPerformer obj = ctrl as IPerformer ;
			if ( obj != null )
			{
				try
				{
					obj.OnClosing( ) ;
				}
				catch ( Exception ex )
				{
					clsAppGlobals.NotifyException( this, ex ) ;
				}
			}
			IEPUIDesigner p = ctrl as IEPUIDesigner ;
			if ( p != null && p.IsContainer )
			{
				for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
				{
					this.OnControlClosing( ctrl.Controls[i] ) ;
				}
			}
		}
		/// <summary>
		/// bLoaded is cleared first, so property reads from here on return stored values instead of
		/// live ones.
		/// </summary>
		void IPerformer.OnClosing( )
		{
			this.bLoaded = false ;
			for ( int i = 0 ; i < this.Controls.Count ; i++ )
			{
				this.OnControlClosing( this.Controls[i] ) ;
			}
			if ( this.Children != null )
			{
				for ( int i = 0 ; i < this.Children.Length ; i++ )
				{
					try
					{
						this.Children[i].OnClosing( ) ;
					}
					catch ( Exception ex )
					{
						clsAppGlobals.NotifyException( this, ex ) ;
					}
				}
			}
		}
		/// <summary>
		/// IPerformer
		/// </summary>
		short IPerformer.Version
		{
			get
			{
				return EPForm.VERSION ;
			}
		}
		private IEPUIDesigner grpOwner = null ;
		/// <summary>
		/// Plain storage of the group owner; nothing in this class reads it.
		/// </summary>
		IEPUIDesigner IPerformer.GroupOwner
		{
			get
			{
				return this.grpOwner ;
			}
			set
			{
				this.grpOwner = value ;
			}
		}
		int IPerformer.ParentID
		{
			get
			{
				return this.nParentID ;
			}
			set
			{
				this.nParentID = value ;
			}
		}
		/// <summary>
		/// Calls OnLanguageChange on every performer at any depth below the control.
		/// </summary>
		private void setControlLanguage( Control ctrl )
		{
			IPerformer obj = ctrl as IPerformer ;
			if ( obj != null )
			{
				obj.OnLanguageChange( ) ;
			}
			for ( int i = 0; i < ctrl.Controls.Count ; i++ )
			{
				this.setControlLanguage( ctrl.Controls[i] ) ;
			}
		}
		/// <summary>
		/// Title and background image are reapplied because both may come from language-dependent
		/// values; then all controls at every depth and the child performers are updated.
		/// </summary>
		void IPerformer.OnLanguageChange()
		{
			bool bReload = false ;
			((IProperties)this).OnPropertyChange( ID_Text, null, ref bReload ) ;
			((IProperties)this).OnPropertyChange( ID_BKImage, null, ref bReload ) ;
			for ( int i = 0; i < base.Controls.Count ; i++ )
			{
				this.setControlLanguage( base.Controls[i] ) ;
			}
			if ( this.Children != null )
			{
				for ( int i = 0 ; i < this.Children.Length ; i++ )
				{
					this.Children[i].OnLanguageChange( ) ;
				}
			}
		}
		/// <summary>
		/// Variables are kept in the clsPropRunData of the Variables property, keyed by name.
		/// </summary>
		void IPerformer.setRunData(string dataName, object data)
		{
			clsPropRunData objD = this.propDescs[ ID_RunData ].objProperty as clsPropRunData;
			objD.SetRunData( dataName, data );
		}
		object IPerformer.getRunData(string dataName)
		{
			clsPropRunData objD = this.propDescs[ ID_RunData ].objProperty as clsPropRunData;
			return objD.GetRunData( dataName );
		}
		/// <summary>
		/// Rebinds every performer below the control; a failure is reported and the walk goes on.
		/// Only performers' children are descended into.
		/// </summary>
		private void rebindControl( Control c )
		{
			for ( int i = 0 ; i < c.Controls.Count ; i++ )
			{
				IPerformer obj = c.Controls[i] as IPerformer ;
				if ( obj != null )
				{
					try
					{
						obj.OnRebindData( ) ;
					}
					catch ( Exception ex )
					{
						clsAppGlobals.NotifyException( obj, ex ) ;
					}
					//
					if ( c.Controls[i].Controls.Count > 0 )
					{
						this.rebindControl( c.Controls[i] ) ;
					}
				}
			}
		}
		/// <summary>
		/// Top-level controls come first, then the child performers; null children are skipped.
		/// </summary>
		void IPerformer.OnRebindData()
		{
			for ( int i = 0 ; i < base.Controls.Count ; i++ )
			{
				IPerformer obj = base.Controls[i] as IPerformer ;
				if ( obj != null )
				{
					try
					{
						obj.OnRebindData( ) ;
					}
					catch ( Exception ex )
					{
						clsAppGlobals.NotifyException( obj, ex ) ;
					}
					//
					if ( base.Controls[i].Controls.Count > 0 )
					{
						this.rebindControl( base.Controls[i] ) ;
					}
				}
			}
			if ( this.Children != null )
			{
				for ( int i = 0 ; i < this.Children.Length ; i++ )
				{
					if ( this.Children[i] != null )
					{
						try
						{
							this.Children[i].OnRebindData( ) ;
						}
						catch ( Exception ex )
						{
							clsAppGlobals.NotifyException( this.Children[i], ex ) ;
						}
					}
				}
			}
		}

		#region ISerializable Members
		/// <summary>
		/// Set by the first IPerformer.OnDeserialize call so that later calls return at once;
		/// CheckDeserialize tests it.
		/// </summary>
		private bool bDeserialized = false ;
		public bool bVisible = true ;

		public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
		{
		}
		protected EPForm( SerializationInfo info, StreamingContext context )
		{
		}
		#endregion ISerializable Members
		/// <summary>
		/// The getter reads the UI text table, while the setter writes the shared static TypeName
		/// that seeded that table.
		/// </summary>
		string Iepid.StaticTypeName
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(EPForm.objUIType, 0);
			}
			set
			{
				TypeName = value;
			}
		}
		string Iepid.StaticParentCategory
		{
			get
			{
				return "";
			}
		}
		string Iepid.StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,0);
			}
		}
		private string sName="Form0";
		private string sPageTemplateName="";
		string Iepid.InstanceName
		{
			get
			{
				return this.sName ;
			}
			set
			{
				this.sName = value ;			
			}
		}

		/// <summary>
		/// Falls back to the shared DefImg when no instance image is set.
		/// </summary>
		Image Iepid.ImageIcon
		{
			get
			{
				if ( this.instImg != null )
				{
					return this.instImg ;
				}
				return EPForm.DefImg ;
			}
			set
			{
				this.instImg = value ;
			}
		}
		/// <summary>
		/// The getter reads entry 1 of objUIType; the setter writes the shared static sDesc.
		/// </summary>
		string Iepid.StaticDescription
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(EPForm.objUIType, 1) ;
			}
			set
			{
				sDesc =  value ;
			}
		}
		/// <summary>
		/// Page ID. FindComponentByID treats ID 0 as the page itself, and SetControlParentID stamps
		/// this value into the controls.
		/// </summary>
		private int nID = 0 ;
		int Iepid.ID
		{
			get
			{
				return this.nID ;
			}
			set
			{
				this.nID = value ;
			}
		}
		#region initialization
		/// <summary>
		/// Gives a new page its name as title and sizes it to two thirds of the primary screen,
		/// centred. On 1920 by 1080 that is 1280 by 720 at (320, 180).
		/// </summary>
		void IPerformer.setDefault()
		{
			this.Text = ( this as Iepid ).InstanceName ;
			this.propDescs[ EPForm.ID_Text ].objProperty.setProperty( ( this as Iepid ).InstanceName );
			int w = Screen.PrimaryScreen.Bounds.Width * 2 / 3 ;
			int h = Screen.PrimaryScreen.Bounds.Height * 2 / 3 ;
			int x = ( Screen.PrimaryScreen.Bounds.Width - w ) / 2 ;
			int y = ( Screen.PrimaryScreen.Bounds.Height- h ) / 2 ;
			this.propDescs[ EPForm.ID_Width ].objProperty.setProperty( w );
			this.propDescs[ EPForm.ID_Height ].objProperty.setProperty( h );
			this.propDescs[ EPForm.ID_Left ].objProperty.setProperty( x);
			this.propDescs[ EPForm.ID_Top ].objProperty.setProperty(  y );

			base.ClientSize = new Size( w, h );
			base.Location = new Point( x, y ) ;
		}
		#endregion
		#region working mode
		/// <summary>
		/// Calls OnModeChange on each performer, descending only into designer containers.
		/// </summary>
		private void OncontrolModeChange( Control ctrl, bool bRun )
		{
			IPerformer obj = ctrl as IPerformer ;
			if ( obj != null )
			{
				obj.OnModeChange( bRun ) ;
			}
			IEPUIDesigner p = ctrl as IEPUIDesigner ;
			if ( p != null && p.IsContainer )
			{
				for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
				{
					this.OncontrolModeChange( ctrl.Controls[i], bRun ) ;
				}
			}
		}
		void IPerformer.OnModeChange(bool bRun )
		{
		}
		#endregion working mode
		#region on deserializing
		/// <summary>
		/// Deserializes one performer and clears its Changed flag, reporting any failure, then
		/// descends into designer containers.
		/// </summary>
		private void OnControlOnDeserialize( Control ctrl )
		{
			IPerformer obj = ctrl as IPerformer ;
			if( obj != null )
			{
				try
				{
					obj.OnDeserialize() ;
					obj.Changed = false ;
				}
				catch ( Exception ex )
				{
					clsAppGlobals.NotifyException( obj, ex ) ;
				}
			}
			IEPUIDesigner p = ctrl as IEPUIDesigner ;
			if ( p != null && p.IsContainer )
			{
				for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
				{
					this.OnControlOnDeserialize( ctrl.Controls[i] ) ;
				}
			}
		}
		/// <summary>
		/// Calls OnDeserialize on every performer below the control, descending only through
		/// performers. Changed flags are not cleared here.
		/// </summary>
		public static void onDeserialControls( Control c )
		{
			for ( int i = 0 ; i < c.Controls.Count ; i++ )
			{
				IPerformer obj = c.Controls[i] as IPerformer ;
				if ( obj != null )
				{
					try
					{
						obj.OnDeserialize();
					}
					catch ( Exception ex )
					{
						clsAppGlobals.NotifyException ( obj, ex );
					}
					if ( c.Controls[i].Controls.Count > 0 )
					{
						EPForm.onDeserialControls( c.Controls[i] );
					}
				}
			}
		}
		/// <summary>
		/// Calls OnDeserializeFirst0 on IDeserialize2 controls, descending only below controls that
		/// implement it.
		/// </summary>
		public static void onDeserializeFirst0( Control c )
		{
			for ( int i = 0 ; i < c.Controls.Count ; i++ )
			{
				IDeserialize2 obj = c.Controls[i] as IDeserialize2 ;
				if ( obj != null )
				{
					try
					{
						obj.OnDeserializeFirst0( ) ;
					}
					catch ( Exception ex )
					{
						clsAppGlobals.NotifyException ( obj, ex );
					}
					if ( c.Controls[i].Controls.Count > 0 )
					{
						EPForm.onDeserializeFirst0( c.Controls[i] );
					}
				}
			}
		}
		/// <summary>
		/// Same walk as onDeserializeFirst0 but calls OnDeserialize2.
		/// </summary>
		public static void onDeserialControls2( Control c )
		{
			for ( int i = 0 ; i < c.Controls.Count ; i++ )
			{
				IDeserialize2 obj = c.Controls[i] as IDeserialize2 ;
				if ( obj != null )
				{
					try
					{
						obj.OnDeserialize2() ;
					}
					catch ( Exception ex )
					{
						clsAppGlobals.NotifyException ( obj, ex );
					}
					if ( c.Controls[i].Controls.Count > 0 )
					{
						EPForm.onDeserialControls2( c.Controls[i] );
					}
				}
			}
		}
		/// <summary>
		/// Copies the stored Security value into the field, then, if a permission hook is
		/// installed, makes the whole page read-only when the hook denies access.
		/// </summary>
		public void RetPropertyReadOnlyBySecurity()
		{
			this.security = (enumSecurityTypes)this.propDescs[ ID_Security ].objProperty.getValue( ) ;
			if ( clsAppGlobals.CheckPagePermission != null )
			{
				this.setPropertyReadOnly( !clsAppGlobals.CheckPagePermission(this ) ) ;
			}
		}
		public enumSecurityTypes security = enumSecurityTypes.NotProtected ;
		/// <summary>
		/// Starts at 1000 and takes the larger of that and each list's proposal. For example, if
		/// lstDrawings proposes 1005 and the control drawings 998, the result is 1005.
		/// </summary>
		public int GetNewDrawingID( )
		{
			int id = 1000 ;
			if ( lstDrawings != null )
			{
				int newid = lstDrawings.GetNewDrawingID( ) ;
				if ( id <= newid )
				{
					id = newid ;
				}
			}
			if ( lstDrawingControls != null )
			{
				int newid = lstDrawingControls.GetNewDrawingID( ) ;
				if ( id <= newid )
				{
					id = newid ;
				}
			}
			return id ;
		}
		/// <summary>
		/// Runs the deserialization pass if it has not run yet; otherwise nothing happens.
		/// </summary>
		public void CheckDeserialize( )
		{
			if ( !this.bDeserialized )
			{
				( this as IPerformer ).OnDeserialize( ) ;
			}
		}
		/// <summary>
		/// bDirty marks design-time edits of the page itself; bLoaded turns on live behaviour in
		/// the indexer, OnResize and the Left property.
		/// </summary>
		public bool bDirty = false;
		public bool bLoaded = false;

		/// <summary>
		/// Depth-first check that every control below has its window handle created; it returns
		/// false at the first control without one.
		/// </summary>
		public bool AllControlsCreated( Control ctrl )
		{
			for ( int i = 0 ;i < ctrl.Controls.Count ; i++ )
			{
				if ( !ctrl.Controls[i].Created )
				{
					return false ;
				}
				if ( !this.AllControlsCreated( ctrl.Controls[i] ) )
				{
					return false ;
				}
			}
			return true ;
		}
		public bool AllControlsCreated( )
		{
			for ( int i = 0 ;i < base.Controls.Count ; i++ )
			{
				if ( !base.Controls[i].Created )
				{
					return false ;
				}
				if ( !this.AllControlsCreated( base.Controls[i] ) )
				{
					return false ;
				}
			}
			return true ;
		}
		/// <summary>
		/// Runs once per page. The stored geometry is applied directly, then the remaining
		/// properties, then two passes over the controls and children; bLoaded is false during the
		/// work so that the indexer returns stored values.
		/// </summary>
		void IPerformer.OnDeserialize()
		{
			if ( bDeserialized )
				return ;
			this.bDeserialized = true ;
			bool bl = this.bLoaded ;
			this.bLoaded = false ;
			//ignore bDirty
			bool bd = this.bDirty ;
			//
			this.SuspendLayout( ) ;
			//
			this.StartPosition = FormStartPosition.Manual;
			// Size is always applied. Location is applied only when StartInCenter is off, because
			// OnShow positions a centred page.
			base.ClientSize = new Size( this.nWidth, this.nHeight );
			if ( !clsProperty.ToBool( this.propDescs[ EPForm.ID_Center ].objProperty.getCoreValue( ) ) )
			{
				//it is real size when loaded
				this.Location = new System.Drawing.Point( this.nLeft, this.nTop );
			}
			// The real size after loading becomes the baseline for Scale.
			this.fWidth0 = this.Width ;
			this.fHeight0 = this.Height ;
			//
			bool bl0 = false ;
			IPerformer p = this as IPerformer;
			// Starts after ID_Visible, so Name and the geometry (already applied above) and
			// Visible (left for showing) are skipped. Security is always skipped, and
			// TransparentColor is applied only while bSetTransKey is true.
			for ( int i = EPForm.ID_Visible + 1 ; i < EPForm.PropertyCount ; i++ )
			{
				if ( i != EPForm.ID_TransColor && i != EPForm.ID_Security )
				{
					p.OnPropertyChange( i, null, ref bl0 ) ;
				}
				else if ( this.bSetTransKey && i == EPForm.ID_TransColor )
				{
					p.OnPropertyChange( i, null, ref bl0 ) ;
				}
			}
			// Security is read only after the other properties, then it decides whether the page
			// is editable.
			this.RetPropertyReadOnlyBySecurity( ) ;
			//
			//first pass
			IDeserialize2 p0 ;
			// First pass: controls that implement IDeserialize2 get OnDeserializeFirst0 and are
			// not descended into here; other controls are searched below for implementers.
			for ( int i = 0 ; i < base.Controls.Count ; i++ )
			{
				p0 = base.Controls[i] as IDeserialize2 ;
				if ( p0 != null )
				{
					try
					{
						p0.OnDeserializeFirst0( ) ;
					}
					catch ( Exception ex )
					{
						clsAppGlobals.NotifyException( p0, ex ) ;
					}
				}
				else if ( base.Controls[i].Controls.Count > 0 )
				{
					EPForm.onDeserializeFirst0( base.Controls[i] ) ;
				}
			}
			//
			if ( this.Children != null )
			{
				for ( int i = 0 ; i < this.Children.Length ; i++ )
				{
					p0 = this.Children[i] as IDeserialize2 ;
					if ( p0 != null )
					{
						try
						{
							p0.OnDeserializeFirst0( ) ;
						}
						catch ( Exception ex )
						{
							clsAppGlobals.NotifyException( this.Children[i], ex ) ;
						}
					}
				}
			}
			//
			for ( int i = 0 ; i < base.Controls.Count ; i++ )
			{
				Control c = base.Controls[i] ;
				p = c as IPerformer ;
				if ( p != null )
				{
					try
					{
						p.OnDeserialize() ;
						p.Changed = false ;
					}
					catch ( Exception ex )
					{
						clsAppGlobals.NotifyException( p, ex ) ;
					}
				}
				else if ( c.Controls.Count > 0 )
				{
					EPForm.onDeserialControls( c ) ;
				}
			}
			if ( this.Children != null )
			{
				for ( int i = 0 ; i < this.Children.Length ; i++ )
				{
					p = this.Children[i] ;
					if ( p != null )
					{
						try
						{
							p.OnDeserialize() ;
							p.Changed = false ;
						}
						catch ( Exception ex )
						{
							clsAppGlobals.NotifyException( p, ex ) ;
						}
					}
				}
			}
			//
			this.bDirty = bd ;
			this.bLoaded = bl ;
			//
			this.ResumeLayout( false ) ;
		}
		/// <summary>
		/// Clears the once-only flag so the next OnDeserialize2 call runs again.
		/// </summary>
		public void ResetDeserialize2()
		{
			this.bDeserialize2Called = false ;
		}
		/// <summary>
		/// Runs once until ResetDeserialize2. It calls OnDeserialize2 on top-level implementers,
		/// searches below non-implementing controls, then the child performers.
		/// </summary>
		public void OnDeserialize2( )
		{
			if ( this.bDeserialize2Called )
				return ;
			this.bDeserialize2Called = true ;
			for ( int i = 0 ; i < base.Controls.Count ; i++ )
			{
				IDeserialize2 p = base.Controls[i] as IDeserialize2 ;
				if ( p != null )
				{
					try
					{
						p.OnDeserialize2() ;
					}
					catch ( Exception ex )
					{
						clsAppGlobals.NotifyException( p, ex ) ;
					}
				}
				else if ( base.Controls[i].Controls.Count > 0 )
				{
					EPForm.onDeserialControls2( base.Controls[i] ) ;
				}
			}
			//
			if ( this.Children != null )
			{
				for ( int i = 0 ; i < this.Children.Length ; i++ )
				{
					IDeserialize2 p = this.Children[i] as IDeserialize2 ;
					if ( p != null )
					{
						try
						{
							p.OnDeserialize2() ;
						}
						catch ( Exception ex )
						{
							clsAppGlobals.NotifyException( this.Children[i], ex ) ;
						}
					}
				}
			}
		}
		#endregion on deserializing
		int IProperties.Count
		{
			get
			{
				return EPForm.PropertyCount ;
			}
		}
		/// <summary>
		/// Returns the localized name for a valid index and an empty string for any other.
		/// </summary>
		string IProperties.GetPropertyName(int index)
		{
			return index >= 0 && index < PROPNames.Length ? clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index) :"";
		}
		string IProperties.GetPropertyDesc(int index)
		{
			return index >= 0 && index < PROPDescs.Length ? clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index) :"";
		}
		/// <summary>
		/// Returns null, with no exception, for an out-of-range index.
		/// </summary>
		clsPropertyDesc IProperties.GetDescObject(int index)
		{
			return this.propDescs != null && index >= 0 && index < this.propDescs.Length ? this.propDescs[index] : null ;
		}
		/// <summary>
		/// Before the page is loaded this only returns the descriptor. Afterwards it first copies
		/// the matching live form state into the descriptor, so a read reflects changes made at run
		/// time, such as the user moving the window.
		/// </summary>
		clsPropertyDesc IProperties.this[int index]
		{
			get
			{
				clsPropertyDesc ret = null ;
				if ( index >= 0 && index < this.propDescs.Length )
				{
					ret = this.propDescs[ index ] ;
					if ( !this.bLoaded )
					{
						return ret ;
					}
					//
					switch ( index )
					{
						case ID_Name:
							this.propDescs[ ID_Name ].objProperty.setProperty( this.sPageTemplateName ) ;
							break;
						case ID_Text:
							this.propDescs[ ID_Text ].objProperty.setProperty( this.Text ) ;
							break;
						case ID_Left:
							this.propDescs[ ID_Left ].objProperty.setProperty( this.Location.X) ;
							break;
						case ID_Top:
							this.propDescs[ ID_Top ].objProperty.setProperty( this.Location.Y ) ;
							break;
						case ID_Width:
							this.propDescs[ ID_Width ].objProperty.setProperty( this.ClientSize.Width ) ;
							break;
						case ID_Height:
							this.propDescs[ ID_Height ].objProperty.setProperty( this.ClientSize.Height ) ;
							break;
						case ID_BKcolor:
							this.propDescs[ ID_BKcolor ].objProperty.setProperty( this.BackColor ) ;
							break;
						case ID_Forecolor:
							this.propDescs[ ID_Forecolor ].objProperty.setProperty( this.ForeColor ) ;
							break;
						case ID_Security:
							this.propDescs[ ID_Security ].objProperty.setProperty( this.security ) ;
							break;
						case ID_Opacity:
							this.propDescs[ ID_Opacity ].objProperty.setProperty( this.Opacity ) ;
							break;
						case ID_AutoScroll:
							// Updates the stored clsScroll object in place rather than replacing
							// the property value.
							clsScroll scl = (clsScroll)this.propDescs[ ID_AutoScroll ].objProperty.getValue( ) ;
							scl.bEnabled = this.AutoScroll ;
							scl.Margin = base.AutoScrollMargin ;
							scl.MinSize = base.AutoScrollMinSize ;
							break;
						case ID_ControlBox:
							this.propDescs[ ID_ControlBox ].objProperty.setProperty( this.ControlBox ) ;
							break;
						// The cursor is read back only in run mode, and any failure is ignored,
						// leaving the stored cursor.
						case ID_Cursor:
							try
							{
								if ( clsAppGlobals.RunMode )
								{
									this.propDescs[ ID_Cursor ].objProperty.setProperty( this.Cursor ) ;
								}
							}
							catch
							{
							}
							break;
						// Apart from WindowState, the run-mode-only properties here are applied to
						// the form only in run mode, so in design mode the live value is not the
						// designed one and is not copied back.
						case ID_Enabled:
							if ( clsAppGlobals.RunMode )
							{
								this.propDescs[ ID_Enabled ].objProperty.setProperty( this.Enabled ) ;
							}
							break;
						case ID_Border:
							this.propDescs[ ID_Border ].objProperty.setProperty( this.FormBorderStyle ) ;
							break;
						case ID_Icon:
							this.propDescs[ ID_Icon ].objProperty.setProperty( this.sIcon ) ;
							break;
						case ID_MaxBox:
							this.propDescs[ ID_MaxBox ].objProperty.setProperty( this.MaximizeBox ) ;
							break;
						case ID_MaxSize :
							this.propDescs[ ID_MaxSize ].objProperty.setProperty( this.MaximumSize ) ;
							break;
						case ID_MinBox :
							if ( clsAppGlobals.RunMode )
							{
								this.propDescs[ ID_MinBox ].objProperty.setProperty( this.MinimizeBox ) ;
							}
							break;
						case ID_MinSize:
							this.propDescs[ ID_MinSize ].objProperty.setProperty( this.MinimumSize );
							break;
						case ID_TopMost:
							if ( clsAppGlobals.RunMode )
							{
								this.propDescs[ ID_TopMost ].objProperty.setProperty( this.TopMost ) ;
							}
							break;
						case ID_TransColor:
							this.propDescs[ ID_TransColor ].objProperty.setProperty( this.TransparencyKey ) ;
							break;
						case ID_WinStt:
							if ( clsAppGlobals.RunMode )
							{
								this.propDescs[ ID_WinStt ].objProperty.setProperty( this.WindowState ) ;
							}
							break;
						// Each variable is stamped with this page's ID, performer ID 0 and the
						// page as owner, so values set later resolve to this page.
						case ID_RunData:
						{
							clsPropRunDataDesc pDesc = this.propDescs[ ID_RunData ] as clsPropRunDataDesc ;
							clsPropRunData objD = pDesc.objProperty as clsPropRunData ;
							clsRunData[] rds = objD.getValue( ) as clsRunData[];
							if ( rds == null )
							{
								rds = new clsRunData[0];
							}
							for ( int i = 0 ; i < rds.Length ; i++ )
							{
								rds[i].PageID = (this as Iepid).ID;
								rds[i].PerformerID = 0;
								rds[i].owner = this;
							}
						}
							break;
						case ID_RightToLeft:
							this.propDescs[ ID_RightToLeft ].objProperty.setProperty( this.RightToLeft ) ;
							break;
						case ID_Visible:
							if ( clsAppGlobals.RunMode )
							{
								this.propDescs[ ID_Visible ].objProperty.setProperty( this.Visible ) ;
							}
							break;
						case ID_KeyPreview:
							if ( clsAppGlobals.RunMode )
							{
								this.propDescs[ index ].objProperty.setProperty( this.KeyPreview ) ;
							}
							break ;
						case ID_Loaded:
							this.propDescs[ index ].objProperty.setProperty( this.bLoaded ) ;
							break ;
						// When another object fired the current mouse event, its point is
						// converted to this page's client coordinates once for each event
						// sequence, and both X and Y are stored. Otherwise this page's last mouse
						// event is used, or 0 when there is none.
						case ID_X:
							if ( clsAppGlobals.MouseEventObject.Firer != this )
							{
								if ( this.mouseSequence != clsAppGlobals.MouseEventObject.Sequence )
								{
									this.mouseSequence = clsAppGlobals.MouseEventObject.Sequence ;
									Point pt = clsAppGlobals.MouseEventObject.ClientPoint( this ) ;
									this.propDescs[ ID_X ].objProperty.setProperty( pt.X ) ;
									this.propDescs[ ID_Y ].objProperty.setProperty( pt.Y ) ;
								}
							}
							else if ( this.eMouseCurrent != null )
							{
								this.propDescs[ index ].objProperty.setProperty( eMouseCurrent.X ) ;
							}
							else
							{
								this.propDescs[ index ].objProperty.setProperty( 0 ) ;
							}
							break ;
						case ID_Y:
							if ( clsAppGlobals.MouseEventObject.Firer != this )
							{
								if ( this.mouseSequence != clsAppGlobals.MouseEventObject.Sequence )
								{
									this.mouseSequence = clsAppGlobals.MouseEventObject.Sequence ;
									Point pt = clsAppGlobals.MouseEventObject.ClientPoint( this ) ;
									this.propDescs[ ID_X ].objProperty.setProperty( pt.X ) ;
									this.propDescs[ ID_Y ].objProperty.setProperty( pt.Y ) ;
								}
							}
							else if ( this.eMouseCurrent != null )
							{
								this.propDescs[ index ].objProperty.setProperty( eMouseCurrent.Y ) ;
							}
							else
							{
								this.propDescs[ index ].objProperty.setProperty( 0 ) ;
							}
							break ;
						// Reports the key of the last run-mode KeyDown or KeyUp, or 0 before any
						// key event.
						case ID_KeyCode:
							if ( this.eKeyArgs != null )
							{
								this.propDescs[ ID_KeyCode ].objProperty.setProperty( this.eKeyArgs.KeyCode ) ;
							}
							else
							{
								this.propDescs[ ID_KeyCode ].objProperty.setProperty( 0 ) ;
							}
							break;
						case ID_Ctrl:
							if ( this.eKeyArgs != null )
							{
								this.propDescs[ ID_Ctrl ].objProperty.setProperty( this.eKeyArgs.Control ) ;
							}
							else
							{
								this.propDescs[ ID_Ctrl ].objProperty.setProperty( false  ) ;
							}
							break ;
						case ID_Alt:
							if ( this.eKeyArgs != null )
							{
								this.propDescs[ ID_Alt ].objProperty.setProperty( this.eKeyArgs.Alt ) ;
							}
							else
							{
								this.propDescs[ ID_Alt ].objProperty.setProperty( false ) ;
							}
							break ;
						case ID_Shift:
							if ( this.eKeyArgs != null )
							{
								this.propDescs[ ID_Shift ].objProperty.setProperty( this.eKeyArgs.Shift ) ;
							}
							else
							{
								this.propDescs[ ID_Shift ].objProperty.setProperty( false ) ;
							}
							break ;
						// Bit test on the button flags; a press with Left and Right held reports
						// true for both MouseLeft and MouseRight.
						case ID_MouseRight:
							if ( this.eMouseCurrent != null )
							{
								this.propDescs[ index ].objProperty.setProperty( !(( this.eMouseCurrent.Button & MouseButtons.Right ) == 0) ) ;
							}
							else
							{
								this.propDescs[ index ].objProperty.setProperty( false ) ;
							}
							break ;
						case ID_MouseLeft:
							if ( this.eMouseCurrent != null )
							{
								this.propDescs[ index ].objProperty.setProperty( !(( this.eMouseCurrent.Button & MouseButtons.Left ) == 0) ) ;
							}
							else
							{
								this.propDescs[ index ].objProperty.setProperty( false ) ;
							}
							break ;
						case ID_MouseMiddle:
							if ( this.eMouseCurrent != null )
							{
								this.propDescs[ index ].objProperty.setProperty( !(( this.eMouseCurrent.Button & MouseButtons.Middle ) == 0) ) ;
							}
							else
							{
								this.propDescs[ index ].objProperty.setProperty( false ) ;
							}
							break ;
						// Hands the last key arguments to the KeyTest property, which tests keys
						// against them.
						case ID_KeyTest:
							((PropKeyTest)(this.propDescs[ index ].objProperty)).eArgs = this.eKeyArgs ;
							break ;
						default:
							break ;
					} //end of switch ( index )
				}
				return ret ;
			}
		}
		/// <summary>
		/// Applies the stored value of one property to the live form; rawData is not read. Any
		/// exception is reported and not rethrown, so a bad value leaves the form as it was.
		/// </summary>
		void IProperties.OnPropertyChange(int index, object rawData, ref bool bReload )
		{
			try
			{
				// bSet is never cleared, so every call in design mode marks the page dirty.
				bool bSet = true ;
				#region set property
				switch ( index )
				{
					case ID_Name:
						this.sPageTemplateName = clsProperty.ToString( this.propDescs[ ID_Name ].objProperty.getCoreValue( ) ) ;
						break ;
					case ID_Text:
						this.Text = this.propDescs[ ID_Text ].objProperty.getCoreValue( ).ToString( );
						break;
					// At run time Left waits until the page is loaded, because OnShow and the Show
					// action position an unloaded page themselves. Top has no such wait.
					case ID_Left:
						//this is the place to change the Left location
						if ( this.bLoaded || !clsAppGlobals.RunMode )
						{
							//
							if ( clsAppGlobals.RunMode || this.ShowLocationInDesign )
							{
								base.Left = clsProperty.ToInt( this.propDescs[ ID_Left ].objProperty.getCoreValue( ) );
							}
						}
						break ;
					case ID_Top:
						if ( clsAppGlobals.RunMode || this.ShowLocationInDesign )
						{
							base.Top = clsProperty.ToInt( this.propDescs[ ID_Top ].objProperty.getValue( ) );
						}
						break ;
					// Width and Height both read both values, so changing either keeps the other.
					case ID_Width:
						this.ClientSize = new Size( clsProperty.ToInt(this.propDescs[ ID_Width ].objProperty.getValue( )),  clsProperty.ToInt(this.propDescs[ ID_Height ].objProperty.getValue( )) );
						break;
					case ID_Height:
						this.ClientSize = new Size( clsProperty.ToInt(this.propDescs[ ID_Width ].objProperty.getValue( )),  clsProperty.ToInt(this.propDescs[ ID_Height ].objProperty.getValue( )) );
						break;
					case ID_BKcolor:
						//
						this.BackColor = (Color)this.propDescs[ ID_BKcolor ].objProperty.getValue( );
						//
						break ;
					case ID_Forecolor:
						//
						this.ForeColor = (Color)this.propDescs[ ID_Forecolor ].objProperty.getValue( );
						//
						break ;
					// With a permission hook, the new value is adopted first and checked. If
					// allowed, the page is unlocked; if denied, both the property and the field go
					// back to the old value. Without a hook, the field is not changed here.
					case ID_Security:
						enumSecurityTypes obi = this.security ;
						enumSecurityTypes nbi = (enumSecurityTypes)this.propDescs[ ID_Security ].objProperty.getValue( );
						if ( clsAppGlobals.CheckPagePermission != null )
						{
							this.security = nbi ;
							if (clsAppGlobals.CheckPagePermission( this ) )
							{
								this.setPropertyReadOnly( false ) ;
							}
							else
							{
								this.propDescs[ ID_Security ].objProperty.setProperty( obi ) ;
								this.security = obi ;
							}
						}
						break ;
					case ID_Opacity:
						base.Opacity = Convert.ToDouble( this.propDescs[ ID_Opacity ].objProperty.getValue( ) ) ;
						break ;
					// In design mode drops are always allowed, whatever the property says.
					case ID_AllowDrop:
						if ( clsAppGlobals.RunMode )
						{
							this.AllowDrop = clsProperty.ToBool( this.propDescs[ ID_AllowDrop ].objProperty.getValue( ) );
						}
						else
						{
							this.AllowDrop = true ;//true for design
						}
						break ;
					case ID_AutoScroll:
						//
						clsScroll scl = (clsScroll)this.propDescs[ ID_AutoScroll ].objProperty.getValue( ) ;
						this.AutoScroll = scl.bEnabled ;
						base.AutoScrollMargin = scl.Margin ;
						base.AutoScrollMinSize = scl.MinSize ;
						break ;
					// An empty file name removes the image. A load failure is shown only in design
					// mode and leaves the previous background image.
					case ID_BKImage://backgroundImage
						string filename = (string)this.propDescs[ ID_BKImage ].objProperty.getValue( );
						if ( filename.Length == 0 )
						{
							this.BackgroundImage = null ;
						}
						else
						{
							try
							{
								this.BackgroundImage = Image.FromFile( clsPropFile.GetFilePath( filename ) );
							}
							catch ( Exception e )
							{
								//ignore it at run time, maybe the file path is different at run time
								if ( !clsAppGlobals.RunMode )
								{
									clsAppGlobals.MsgBox( null, e.Message, clsAppGlobals.objUIText.GetText(ep.objMsg, 75), MessageBoxButtons.OK );
								}
							}
						}
						break ;
					case ID_ControlBox:
						if ( clsAppGlobals.RunMode || this.ShowLocationInDesign )
						{
							this.ControlBox = (bool)this.propDescs[ ID_ControlBox ].objProperty.getValue( );
						}
						break ;
					case ID_Cursor:
						try
						{
							this.Cursor = ((EPCursor)this.propDescs[ ID_Cursor ].objProperty.getValue( )).cur;
						}
						catch
						{
						}
						break ;
					case ID_Enabled:
						if ( clsAppGlobals.RunMode )
						{
							this.Enabled = clsProperty.ToBool( this.propDescs[ ID_Enabled ].objProperty.getCoreValue( ) );
						}
						break ;
					case ID_Border:
						if ( clsAppGlobals.RunMode || this.ShowLocationInDesign )
						{
							this.FormBorderStyle = (FormBorderStyle)this.propDescs[ ID_Border ].objProperty.getValue( );
						}
						break ;
					// An empty name removes the icon. On a load failure the property is reset to
					// the last icon that loaded, so it never names a file that failed.
					case ID_Icon:
						//
						filename = (string)this.propDescs[ ID_Icon ].objProperty.getValue( );
						if ( filename.Length == 0 )
						{
							this.Icon = null ;
							this.sIcon = "" ;
						}
						else
						{
							try
							{
								this.Icon = new Icon( clsPropFile.GetFilePath( filename ) ) ;
								this.sIcon = filename ;
							}
							catch ( Exception e )
							{
								if ( !clsAppGlobals.RunMode )
								{
									clsAppGlobals.MsgBox( null, e.Message, clsAppGlobals.objUIText.GetText(ep.objMsg, 95), MessageBoxButtons.OK ) ;
								}
								this.propDescs[ ID_Icon ].objProperty.setProperty( this.sIcon ) ;
							}
						}
						break ;
					case ID_MaxBox:
						this.MaximizeBox = (bool)this.propDescs[ ID_MaxBox ].objProperty.getValue( );
						break ;
					case ID_MaxSize:
						//
						this.MaximumSize = (Size)this.propDescs[ ID_MaxSize ].objProperty.getValue( ) ;
						break ;
					case ID_MinBox:
						if ( clsAppGlobals.RunMode )
						{
							this.MinimizeBox = clsProperty.ToBool( this.propDescs[ ID_MinBox ].objProperty.getValue( ) );
						}
						break ;
					case ID_MinSize:
						if ( clsAppGlobals.RunMode )
						{
							//
							this.MinimumSize = (Size)this.propDescs[ ID_MinSize ].objProperty.getValue( );
							//
						}
						break ;
					// In design mode the page never shows in the taskbar.
					case ID_ShowInTask:
						if ( clsAppGlobals.RunMode )
						{
							this.ShowInTaskbar = clsProperty.ToBool(this.propDescs[ ID_ShowInTask ].objProperty.getValue( ));
						}
						else
						{
							this.ShowInTaskbar = false ;
						}
						break ;
					// With no parent the page is centred on the primary screen; otherwise it is
					// centred in its parent, so an 800-wide page in a 1000-wide parent gets Left
					// 100. Turning the property off does not move the page.
					case ID_Center:
						if ( (bool)this.propDescs[ ID_Center].objProperty.getValue( ) )
						{
							if ( this.Parent == null )
							{
								//
								this.Left = ( Screen.PrimaryScreen.Bounds.Width - this.Width ) / 2;
								this.Top = ( Screen.PrimaryScreen.Bounds.Height - this.Height ) / 2;
							}
							else
							{
								//parent is a panel
								this.Left = ( this.Parent.Width - this.Width ) / 2 ;
								this.Top = ( this.Parent.Height - this.Height ) / 2 ;
								//
							}
						}
						break ;
					case ID_TopMost:
						if ( clsAppGlobals.RunMode )
						{
							this.TopMost = (bool)this.propDescs[ ID_TopMost ].objProperty.getValue( );
						}
						break ;
					// The key is applied only when bUseKey is set; when it is not, the current
					// TransparencyKey stays as it is.
					case ID_TransColor:
						clsTransColorKey objTColorKey = clsPropTransColorKey.ToTrColorKey(this.propDescs[ ID_TransColor ].objProperty.getValue( ));
						//
						if ( objTColorKey.bUseKey )
						{
							//
							base.TransparencyKey = objTColorKey.colorKey ;
							//
						}
						break ;
					case ID_WinStt:
						base.WindowState = (FormWindowState)this.propDescs[ ID_WinStt ].objProperty.getValue();
						break ;
					// Picks up the new drawing list and repaints.
					case ID_Drawings:
						//
						this.lstDrawings = this.propDescs[ ID_Drawings ].objProperty.getValue() as clsDrawingList ;
						base.Invalidate( ) ;
						//
						break ;
					case ID_RightToLeft:
						this.RightToLeft = (RightToLeft)this.propDescs[ ID_RightToLeft ].objProperty.getValue();
						break ;
					// Hiding the page through the property at run time also notifies OnHidePage.
					case ID_Visible:
						if ( clsAppGlobals.RunMode )
						{
							this.Visible = clsProperty.ToBool(this.propDescs[ ID_Visible ].objProperty.getCoreValue());
							if ( !base.Visible && clsAppGlobals.OnHidePage != null )
							{
								clsAppGlobals.OnHidePage( this ) ;
							}
						}
						break ;
					// The main menu is rebuilt from the menu performer, and mnu_OnMenuChange is
					// subscribed so that later edits of the menu rebuild it again; with no menu
					// performer the menu is removed.
					case ID_MainMenu:
						{
							IMenu obj = null ;
							clsPropPerformer objPerformer = this.propDescs[ ID_MainMenu ].objProperty as clsPropPerformer ;
							if ( objPerformer != null )
							{
								obj = objPerformer.Performer as IMenu ;
							}
							if ( obj != null )
							{
								obj.OnMenuChange += new EventHandler( this.mnu_OnMenuChange ) ;
								this.Menu = (MainMenu)obj.CreateMenus( MenuType.MainMenu ) ;
							}
							else
							{
								this.Menu = null ;
							}
							this.Refresh( ) ;
						}
						break ;
					case ID_ContextMenu:
						if ( clsAppGlobals.RunMode )
						{
							IMenu obj = null ;
							clsPropPerformer objPerformer = this.propDescs[ ID_ContextMenu ].objProperty as clsPropPerformer ;
							if ( objPerformer != null )
							{
								obj = objPerformer.Performer as IMenu ;
							}
							if ( obj != null )
							{
								this.ContextMenu = (ContextMenu)obj.CreateMenus( MenuType.ContextMenu ) ;
							}
							else
							{
								this.ContextMenu = null ;
							}
							this.Refresh( ) ;
						}
						break ;
					case ID_KeyPreview:
						if ( clsAppGlobals.RunMode )
						{
							this.KeyPreview = clsProperty.ToBool(this.propDescs[ index ].objProperty.getCoreValue());
						}
						break ;
					// Copies the accepted types into the DropData descriptor so that it knows
					// which kinds of data can appear.
					case ID_DropTypes:
						((PropDropDataDesc)this.propDescs[ ID_DropData ]).dataTypes = PropDropTypes.ToDropTypes( this.propDescs[ index ].objProperty.getCoreValue() ) ;
						break ;
					default:
						break;
				} //end of switch
				#endregion set property
				//
				if ( bSet && !clsAppGlobals.RunMode )
				{
					//
					this.bDirty = true;
				}
			}
			catch ( Exception e )
			{
				clsAppGlobals.NotifyException( this, e ) ;
			}
		}
		/// <summary>
		/// Out-of-range indexes are ignored. Multi-valued properties are set under the key, and
		/// OnPropertyChange runs only when the property reports that it accepted the value.
		/// </summary>
		void IProperties.setProperty( int index, object key, object oValue )
		{
			if ( index < 0 || index >= this.propDescs.Length )
				return ;
			bool b ;
			if ( this.propDescs[index].objProperty.IsMultipleValued() )
				b = this.propDescs[index].objProperty.setProperty( key, oValue ) ;
			else
				b = this.propDescs[index].objProperty.setProperty( oValue ) ;
			if ( b )
			{
				bool x = false ;
				(this as IProperties ).OnPropertyChange( index, oValue, ref x );
			}
		}
		/// <summary>
		/// Goes through the indexer, so live state is copied in first. Variables are always read by
		/// key, like any multi-valued property.
		/// </summary>
		object IProperties.getProperty( int index, object key )
		{
			clsPropertyDesc pDesc = ((IProperties)(this))[index] ;
			if ( pDesc != null )
			{
				if ( index == EPForm.ID_RunData)
				{
					return pDesc.objProperty.getCoreValue( key ) ;
				}
				if ( pDesc.objProperty.IsMultipleValued() )
				{
					return pDesc.objProperty.getCoreValue( key ) ;
				}
				return pDesc.objProperty.getCoreValue() ;
			}
			return null;
		}
		/// <summary>
		/// True if this control or, inside designer containers, any control below it reports
		/// Changed; the search stops at the first one.
		/// </summary>
		private bool ControlsChanged( Control ctrl )
		{
			bool ret = false ;
			IPerformer obj = ctrl as IPerformer ;
			if ( obj != null )
			{
				ret = obj.Changed ;
			}
			if ( !ret )
			{
				IEPUIDesigner p = ctrl as IEPUIDesigner ;
				if ( p != null && p.IsContainer )
				{
					for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
					{
						ret =ControlsChanged( ctrl.Controls[i] ) ;
						if ( ret )
						{
							break ;
						}
					}
				}
			}
			return ret ;
		}
		/// <summary>
		/// Clears Changed on the control and on every performer inside designer containers.
		/// </summary>
		private void OnResetControlsChanged( Control ctrl )
		{
			IPerformer obj = ctrl as IPerformer ;
			if ( obj != null )
			{
				obj.Changed = false ;
			}
			IEPUIDesigner p = ctrl as IEPUIDesigner ;
			if ( p != null && p.IsContainer )
			{
				for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
				{
					this.OnResetControlsChanged( ctrl.Controls[i] ) ;
				}
			}
		}
		/// <summary>
		/// The getter reports the page dirty, or any control at any depth, or any child performer
		/// as changed; an exception from one control's subtree is ignored. The setter works only in
		/// design mode, and false also clears the controls' flags; CopyToMem clears the child
		/// performers' flags.
		/// </summary>
		bool IProperties.Changed
		{
			get
			{
				if ( !this.bDirty )
				{
					for ( int i = 0 ; i < base.Controls.Count ; i++ )
					{
						try
						{
							if ( this.ControlsChanged( base.Controls[i] ) )
							{
								return true;
							}
						}
						catch
						{
						}
					}
					if ( this.objChildren != null )
					{
						for ( int i = 0 ; i < this.objChildren.Length ; i++ )
						{
							if ( this.objChildren[i].Changed )
							{
								return true ;
							}
						}
					}
				}
				return this.bDirty ;
			}
			set
			{
				if ( !clsAppGlobals.RunMode )
				{
					this.bDirty = value ;
					if ( !this.bDirty )
					{
						for ( int i = 0 ; i < base.Controls.Count ; i++ )
						{
							try
							{
								this.OnResetControlsChanged(base.Controls[i]);
							}
							catch
							{
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Methods
		/// </summary>
		int IPerformer.getMethodCount()
		{
			return EPForm.MethodCount ;
		}
		/// <summary>
		/// The returned clsMethod is shared by all pages. Each call points its owner and parameter
		/// descriptors at this page and refreshes the localized texts, so a caller must finish with
		/// it before another page's getMethod changes the owner.
		/// </summary>
		clsMethod IPerformer.getMethod(int index)
		{
			try
			{
				if ( index >=0 && index < EPForm.MethodCount )
				{
					objMethods[index].owner = this ;
					for ( int i = 0 ; i < objMethods[index].ParamCount ; i++ )
					{
						clsPropertyDesc d = objMethods[index].getParameterType( i ) ;
						if ( d != null )
						{
							d.SetOwner( this ) ;
						}
					}
					objMethods[index].SetDescription( clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
					// set IPropertyIndexer
					if ( index == IDM_SetRunData )
					{
						// The variable-name parameter is linked to this page's Variables property
						// so that existing names can be offered.
						PropVariableNameDesc pDesc = objMethods[index].getParameterType(0) as PropVariableNameDesc;
						pDesc.selector = this.propDescs[ ID_RunData ].objProperty as IPropertyIndexer;
					}
					return objMethods[index];
				}
			}
			catch( Exception ex )
			{
				clsAppGlobals.NotifyException( this, ex );
			}
			return null ;
		}
		void IPerformer.OnSetMethodParameter( clsMethod Method )
		{
		}
		DialogResult IPerformer.SetActionParameters( clsMethod Method, clsAction objAct )
		{
			return DialogResult.Retry ;
		}
		/// <summary>
		/// Runs one action on the page. Every exception, including the ones thrown for print and
		/// save failures, is reported through NotifyException and not rethrown.
		/// </summary>
		void IPerformer.DO( clsAction objAction, object sender, EPSTDEventArgs e )
		{
			try
			{
				// A Close that arrives before the page is loaded is only recorded; the Show action
				// closes the page after showing it.
				if ( !this.bLoaded && objAction.nMethodID == IDM_Close )
				{
					this.bToBeClosed = true ;
					return ;
				}
				bool bPermitted ;
				switch ( objAction.nMethodID )
				{
					case IDM_Close:
						base.Close( ) ;
						break ;
					case IDM_SetProp:
					{
						// Both the descriptor and its value must be present; otherwise the action
						// does nothing.
						clsPropPerformerProp pp = objAction.methodParams[0] as clsPropPerformerProp ;
						clsPerformerProp prop = objAction.methodParams[0].getValue( ) as clsPerformerProp ;
						if ( prop != null && pp != null )
						{
							((IProperties)this).setProperty( prop.PropertyID, prop.AdditionalID, objAction.methodParams[1].getCoreValue( prop.AdditionalID ) ) ;
						}
					}
						break ;
					case IDM_DrawLine:
					{
						clsDrawLine objLine = new clsDrawLine( ) ;
						objLine.name = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						objLine.p1 = clsPropPoint.ToPoint( objAction.methodParams[1].getCoreValue( ) ) ;
						objLine.p2 = clsPropPoint.ToPoint( objAction.methodParams[2].getCoreValue( ) ) ;
						objLine.width = clsProperty.ToFloat( objAction.methodParams[3].getCoreValue( ) ) ;
						objLine.color = clsProperty.ToColor( objAction.methodParams[4].getCoreValue( ) ) ;
						objLine.nActID = objAction.nID ;
						// Persistent drawings use the coordinate transform registered under their
						// name, are added to lstDrawings replacing any drawing of that name, and
						// are repainted by OnPaint. Non-persistent ones are drawn once on a
						// temporary Graphics and vanish at the next paint.
						Graphics g = base.CreateGraphics( ) ;
						if ( clsProperty.ToBool( objAction.methodParams[5].getCoreValue( ) ) )
						{
							this.lstDrawings.SetCoordinates( g, objLine.name ) ;
							objLine.Draw( g ) ;
							this.lstDrawings.AddDrawingByName( objLine ) ;
							base.Invalidate( ) ;
						}
						else
						{
							objLine.Draw( g ) ;
						}
						g.Dispose( ) ;
					}
						break ;
					case IDM_DrawCircle:
					{
						clsDrawCircle objCircle = new clsDrawCircle( ) ;
						objCircle.name = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						objCircle.center = clsPropPoint.ToPoint( objAction.methodParams[1].getCoreValue( ) ) ;
						objCircle.radius = clsProperty.ToInt( objAction.methodParams[2].getCoreValue( ) ) ;
						objCircle.width = clsProperty.ToFloat( objAction.methodParams[3].getCoreValue( ) ) ;
						objCircle.color = clsProperty.ToColor( objAction.methodParams[4].getCoreValue( ) ) ;
						objCircle.fill = clsProperty.ToBool( objAction.methodParams[5].getCoreValue( ) ) ;
						objCircle.fillColor = clsProperty.ToColor( objAction.methodParams[6].getCoreValue( ) ) ;
						objCircle.nActID = objAction.nID ;
						Graphics g = base.CreateGraphics( ) ;
						if ( clsProperty.ToBool( objAction.methodParams[7].getCoreValue( ) ) )
						{
							this.lstDrawings.SetCoordinates( g, objCircle.name ) ;
							this.lstDrawings.AddDrawingByName( objCircle ) ;
							objCircle.Draw( g ) ;
							base.Invalidate( ) ;
						}
						else
						{
							objCircle.Draw( g ) ;
						}
						g.Dispose( ) ;
					}
						break ;
					case IDM_DrawEllips:
					{
						clsDrawEllips objEllips = new clsDrawEllips( ) ;
						objEllips.name = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						objEllips.rc = clsPropRect.ToRect( objAction.methodParams[1].getCoreValue( ) ) ;
						objEllips.width = clsProperty.ToFloat( objAction.methodParams[2].getCoreValue( ) ) ;
						objEllips.color = clsProperty.ToColor( objAction.methodParams[3].getCoreValue( ) ) ;
						objEllips.fill = clsProperty.ToBool( objAction.methodParams[4].getCoreValue( ) ) ;
						objEllips.fillColor = clsProperty.ToColor( objAction.methodParams[5].getCoreValue( ) ) ;
						objEllips.nActID = objAction.nID ;
						Graphics g = base.CreateGraphics( ) ;
						if ( clsProperty.ToBool( objAction.methodParams[6].getCoreValue( ) ) )
						{
							this.lstDrawings.SetCoordinates( g, objEllips.name ) ;
							this.lstDrawings.AddDrawingByName( objEllips ) ;
							objEllips.Draw( g ) ;
							base.Invalidate( ) ;
						}
						else
						{
							objEllips.Draw( g ) ;
						}
						g.Dispose( ) ;
					}
						break ;
					case IDM_DrawRect:
					{
						clsDrawRect objRect = new clsDrawRect( ) ;
						objRect.name = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						objRect.rc = clsPropRect.ToRect( objAction.methodParams[1].getCoreValue( ) ) ;
						objRect.width = clsProperty.ToFloat( objAction.methodParams[2].getCoreValue( ) ) ;
						objRect.color = clsProperty.ToColor( objAction.methodParams[3].getCoreValue( ) ) ;
						objRect.fill = clsProperty.ToBool( objAction.methodParams[4].getCoreValue( ) ) ;
						objRect.fillColor = clsProperty.ToColor( objAction.methodParams[5].getCoreValue( ) ) ;
						objRect.nActID = objAction.nID ;
						Graphics g = base.CreateGraphics( ) ;
						if ( clsProperty.ToBool( objAction.methodParams[6].getCoreValue( ) ) )
						{
							this.lstDrawings.SetCoordinates( g, objRect.name ) ;
							this.lstDrawings.AddDrawingByName( objRect ) ;
							objRect.Draw( g ) ;
							base.Invalidate( ) ;
						}
						else
						{
							objRect.Draw( g ) ;
						}
						g.Dispose( ) ;
					}
						break ;
					case IDM_DrawArc:
					{
						clsDrawArc objArc = new clsDrawArc( ) ;
						objArc.name = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						objArc.rc = clsPropRect.ToRect( objAction.methodParams[1].getCoreValue( ) ) ;
						objArc.width = clsProperty.ToFloat( objAction.methodParams[2].getCoreValue( ) ) ;
						objArc.color = clsProperty.ToColor( objAction.methodParams[3].getCoreValue( ) ) ;
						objArc.startAngle = clsProperty.ToFloat( objAction.methodParams[4].getCoreValue( ) ) ;
						objArc.endAngle = clsProperty.ToFloat( objAction.methodParams[5].getCoreValue( ) ) ;
						objArc.nActID = objAction.nID ;
						Graphics g = base.CreateGraphics( ) ;
						if ( clsProperty.ToBool( objAction.methodParams[6].getCoreValue( ) ) )
						{
							this.lstDrawings.SetCoordinates( g, objArc.name ) ;
							this.lstDrawings.AddDrawingByName( objArc ) ;
							objArc.Draw( g ) ;
							base.Invalidate( ) ;
						}
						else
						{
							objArc.Draw( g ) ;
						}
						g.Dispose( ) ;
					}
						break ;
					case IDM_DrawText:
					{
						clsDrawText objText = new clsDrawText( ) ;
						objText.name = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						objText.text = clsProperty.ToString( objAction.methodParams[1].getCoreValue( ) ) ;
						objText.pos = clsPropPoint.ToPoint( objAction.methodParams[2].getCoreValue( ) ) ;
						// The font parameter gives both the font and the text colour.
						clsEPFont font = clsPropFont.ToEPFont( objAction.methodParams[3].getCoreValue( ) ) ;
						objText.font = font.font ;
						objText.color = font.color ;
						objText.nActID = objAction.nID ;
						Graphics g = base.CreateGraphics( ) ;
						if ( clsProperty.ToBool( objAction.methodParams[4].getCoreValue( ) ) )
						{
							this.lstDrawings.SetCoordinates( g, objText.name ) ;
							this.lstDrawings.AddDrawingByName( objText ) ;
							objText.Draw( g ) ;
							base.Invalidate( ) ;
						}
						else
						{
							objText.Draw( g ) ;
						}
						g.Dispose( ) ;
					}
						break ;
					case IDM_DrawImage:
					{
						clsDrawImage objImage = new clsDrawImage( ) ;
						objImage.name = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						// The image path is resolved through clsPropFile.GetFilePath before it is
						// stored.
						objImage.filename = clsPropFile.GetFilePath( clsProperty.ToString( objAction.methodParams[1].getCoreValue( ) ) ) ;
						objImage.pos = clsPropPoint.ToPoint( objAction.methodParams[2].getCoreValue( ) ) ;
						objImage.bCenter = clsProperty.ToBool( objAction.methodParams[3].getCoreValue( ) ) ;
						objImage.nActID = objAction.nID ;
						Graphics g = base.CreateGraphics( ) ;
						if ( clsProperty.ToBool( objAction.methodParams[4].getCoreValue( ) ) )
						{
							this.lstDrawings.SetCoordinates( g, objImage.name ) ;
							this.lstDrawings.AddDrawingByName( objImage ) ;
							objImage.Draw( g ) ;
							base.Invalidate( ) ;
						}
						else
						{
							objImage.Draw( g ) ;
						}
						g.Dispose( ) ;
					}
						break ;
					case IDM_DrawBezier:
					{
						clsDrawBezier objBezier = new clsDrawBezier( ) ;
						objBezier.name = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						objBezier.ptStart = clsPropPoint.ToPoint( objAction.methodParams[1].getCoreValue( ) ) ;
						objBezier.ptControl1 = clsPropPoint.ToPoint( objAction.methodParams[2].getCoreValue( ) ) ;
						objBezier.ptControl2 = clsPropPoint.ToPoint( objAction.methodParams[3].getCoreValue( ) ) ;
						objBezier.ptEnd = clsPropPoint.ToPoint( objAction.methodParams[4].getCoreValue( ) ) ;
						objBezier.color = clsProperty.ToColor( objAction.methodParams[5].getCoreValue( ) ) ;
						objBezier.width = clsProperty.ToFloat( objAction.methodParams[6].getCoreValue( ) ) ;
						objBezier.nActID = objAction.nID ;
						Graphics g = base.CreateGraphics( ) ;
						if ( clsProperty.ToBool( objAction.methodParams[7].getCoreValue( ) ) )
						{
							this.lstDrawings.SetCoordinates( g, objBezier.name ) ;
							this.lstDrawings.AddDrawingByName( objBezier ) ;
							objBezier.Draw( g ) ;
							base.Invalidate( ) ;
						}
						else
						{
							objBezier.Draw( g ) ;
						}
						g.Dispose( ) ;
					}
						break ;
					case IDM_Rotate:
					{
						// Only the named rotation entry is recorded in the drawing list; the page
						// is not invalidated.
						clsDrawRotate objRotate = new clsDrawRotate( ) ;
						objRotate.name = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						objRotate.angle = clsProperty.ToFloat( objAction.methodParams[1].getCoreValue( ) ) ;
						objRotate.nActID = objAction.nID ;
						this.lstDrawings.AddDrawingByName( objRotate ) ;
					}
						break ;
					case IDM_DelDraw:
					{
						string drawName = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						this.lstDrawings.DeleteDrawingByName( drawName ) ;
						// With DelayRedraw true, the removed drawing stays on screen until the
						// next paint.
						if ( !clsProperty.ToBool( objAction.methodParams[1].getCoreValue( ) ) )
						{
							base.Invalidate( ) ;
						}
					}
						break ;
					case IDM_ClearDraws:
						this.lstDrawings.Clear( ) ;
						base.Invalidate( ) ;
						break ;
					case IDM_Print:
					{
						bool bClientOnly = clsProperty.ToBool( objAction.methodParams[0].getCoreValue( ) ) ;
						// Area code 1 prints the whole window and 2 only the client area. The
						// other values go to the print call as unsigned 16-bit numbers.
						ushort nArea = 1 ;
						if ( bClientOnly )
						{
							nArea = 2 ;
						}
						ushort nScaleMode = clsProperty.ToU16( clsPropPrintOption.ToPrintOption( objAction.methodParams[1].getCoreValue( ) ) ) ;
						ushort nXScale = clsProperty.ToU16( clsProperty.ToInt16( objAction.methodParams[2].getCoreValue( ) ) ) ;
						ushort nYScale = clsProperty.ToU16( clsProperty.ToInt16( objAction.methodParams[3].getCoreValue( ) ) ) ;
						string sJob = clsProperty.ToString( objAction.methodParams[4].getCoreValue( ) ) ;
						bool bDefaultPrinter = clsProperty.ToBool( objAction.methodParams[5].getCoreValue( ) ) ;
						ushort nRet = dibapi.DLLPrintWindow( base.Handle, nArea, nScaleMode, nXScale, nYScale, sJob, bDefaultPrinter ) ;
						if ( nRet != 0 )
						{
							throw new Exception( "printing returned " + nRet.ToString( ) ) ;
						}
					}
						break ;
					case IDM_Activate:
						base.Activate( ) ;
						break ;
					case IDM_ToFront:
						base.BringToFront( ) ;
						break ;
					case IDM_StartDrag:
						// Drags the page object itself with the Copy effect only, unlike the
						// AllowDrag drag, which offers the "performer" format.
						base.DoDragDrop( this, DragDropEffects.Copy ) ;
						break ;
					case IDM_SetFocus:
					{
						// The page is shown, marked loaded and focused at the WinForms and Win32
						// level, then DLLClickMouse is called at the screen point of client
						// position (2, 2).
						clsAppGlobals.ShowNonModule( this ) ;
						this.bLoaded = true ;
						base.Focus( ) ;
						NativeWIN32.SetFocus( base.Handle ) ;
						Point pt = base.PointToScreen( new Point( 2, 2 ) ) ;
						dibapi.DLLClickMouse( pt.X, pt.Y ) ;
					}
						break ;
					case IDM_Hide:
						base.Hide( ) ;
						break ;
					case IDM_Refresh:
						base.Invalidate( ) ;
						// Also invalidates every nested control.
						this.onInvalidateSubs( base.Controls ) ;
						break ;
					case IDM_Show:
						// When permission is denied, the page is moved off-screen to the left by
						// its own width, shown, then closed, so it never appears. When permitted,
						// the stored geometry of the page and every control is applied before
						// showing completes.
						if ( !this.bPreparing )
						{
							this.bPreparing = true ;
							bPermitted = true ;
							if ( clsAppGlobals.RunMode && clsAppGlobals.CheckPagePermission != null )
							{
								bPermitted = clsAppGlobals.CheckPagePermission( this ) ;
								if ( !bPermitted )
								{
									base.Left = -base.Width ;
								}
							}
							clsAppGlobals.ShowNonModule( this ) ;
							if ( bPermitted )
							{
								base.ClientSize = new Size( this.nWidth, this.nHeight ) ;
								base.Location = new Point( this.nLeft, this.nTop ) ;
								for ( int i = 0 ; i < base.Controls.Count ; i++ )
								{
									setControlSize( base.Controls[i] ) ;
								}
							}
							this.bLoaded = true ;
							base.BringToFront( ) ;
							// DoEvents lets the page paint before OnPageShow; the bPreparing guard
							// stops a re-entrant Show or ShowDialog from running meanwhile.
							Application.DoEvents( ) ;
							if ( clsAppGlobals.OnPageShow != null )
							{
								clsAppGlobals.OnPageShow( this ) ;
							}
							if ( !bPermitted )
							{
								base.Close( ) ;
							}
							else if ( this.bToBeClosed )
							{
								base.Close( ) ;
							}
							this.bPreparing = false ;
						}
						break ;
					case IDM_ShowDialog:
						if ( !this.bPreparing )
						{
							this.bPreparing = true ;
							// A page whose ID already has a dialog open is not opened again.
							if ( !clsAppGlobals.HasDialog( ( this as Iepid ).ID ) )
							{
								bPermitted = true ;
								if ( clsAppGlobals.RunMode && clsAppGlobals.CheckPagePermission != null )
								{
									bPermitted = clsAppGlobals.CheckPagePermission( this ) ;
									if ( !bPermitted )
									{
										base.Left = -base.Width ;
									}
								}
								// A denied dialog is hidden off-screen, and tmSecClose with
								// nTimerCode 0 closes it once the modal loop is running; the timer
								// is turned off again after ShowModule returns.
								if ( !bPermitted )
								{
									this.tmSecClose.Enabled = true ;
								}
								base.Visible = false ;
								this.ModuleState = true ;
								clsAppGlobals.ShowModule( this, null ) ;
								this.ModuleState = false ;
								this.bNeedCallOnShow = false ;
								this.tmSecClose.Enabled = false ;
							}
							this.bPreparing = false ;
						}
						break ;
					case IDM_AddChildPage:
					{
						// The cast throws for a value that is not a page; the exception is
						// reported by the catch at the end.
						EPForm frm = (EPForm)objAction.methodParams[0].getCoreValue( ) ;
						base.AddOwnedForm( frm ) ;
					}
						break ;
					case IDM_SetRunData:
					{
						string dataName = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
						object data = objAction.methodParams[1].getCoreValue( ) ;
						( this as IPerformer ).setRunData( dataName, data ) ;
					}
						break ;
					case IDM_FadeOut:
					{
						float duration = clsProperty.ToFloat( objAction.methodParams[0].getCoreValue( ) ) ;
						int rate = clsProperty.ToInt( objAction.methodParams[1].getCoreValue( ) ) ;
						// The page to fade in is optional. When given, it is shown at almost zero
						// opacity so that the fade can raise it.
						EPForm frmIn = objAction.methodParams[2].getCoreValue( ) as EPForm ;
						bool bUnload = clsProperty.ToBool( objAction.methodParams[3].getCoreValue( ) ) ;
						clsPageFadeOut fadeOut = new clsPageFadeOut( this, duration, rate ) ;
						this.objPageFade = fadeOut ;
						fadeOut.bUnload = bUnload ;
						fadeOut.Fade_frmIn = frmIn ;
						if ( frmIn != null )
						{
							frmIn.Opacity = 0.01f ;
							frmIn.Show( ) ;
						}
						this.tmTailCall.Enabled = true ;
					}
						break ;
					case IDM_FadeIn:
					{
						float duration = clsProperty.ToFloat( objAction.methodParams[0].getCoreValue( ) ) ;
						int rate = clsProperty.ToInt( objAction.methodParams[1].getCoreValue( ) ) ;
						this.objPageFade = new clsPageFadeIn( this, duration, rate ) ;
						this.tmTailCall.Enabled = true ;
					}
						break ;
					case IDM_SetText:
					{
						this.Text = clsProperty.ToString( objAction.methodParams[0].getCoreValue( ) ) ;
					}
						break ;
					// A value that is not a Point (for Size, not a Size) is ignored without any
					// report.
					case IDM_Move:
						try
						{
							base.Location = (Point)objAction.methodParams[0].getCoreValue( ) ;
						}
						catch
						{
						}
						break ;
					case IDM_Size:
						try
						{
							base.Size = (Size)objAction.methodParams[0].getCoreValue( ) ;
						}
						catch
						{
						}
						break ;
					case IDM_SaveToBmp:
					{
						// With no file name given nothing is saved. A non-zero result is turned
						// into an exception carrying dibapi's error text.
						object v = objAction.methodParams[1].getCoreValue( ) ;
						if ( v != null )
						{
							string sFile = clsPropFile.GetFilePath( v.ToString( ) ) ;
							bool bClientOnly = clsProperty.ToBool( objAction.methodParams[0].getCoreValue( ) ) ;
							int nRet = dibapi.DLLSaveWindowToBmp( base.Handle, bClientOnly, sFile ) ;
							if ( nRet != 0 )
							{
								throw new Exception( dibapi.GetDibErr( nRet ) ) ;
							}
						}
					}
						break ;
					case IDM_PrintCtrl:
					{
						clsPerformer objP = objAction.methodParams[0].getCoreValue( ) as clsPerformer ;
						if ( objP != null )
						{
							Control ctrl = objP.Owner as Control ;
							if ( ctrl != null )
							{
								ushort nArea = 2 ;
								ushort nScaleMode = clsProperty.ToU16( clsPropPrintOption.ToPrintOption( objAction.methodParams[1].getCoreValue( ) ) ) ;
								ushort nXScale = clsProperty.ToU16( objAction.methodParams[2].getCoreValue( ) ) ;
								ushort nYScale = clsProperty.ToU16( objAction.methodParams[3].getCoreValue( ) ) ;
								string sJob = clsProperty.ToString( objAction.methodParams[4].getCoreValue( ) ) ;
								bool bDefaultPrinter = clsProperty.ToBool( objAction.methodParams[5].getCoreValue( ) ) ;
								ushort nRet = dibapi.DLLPrintWindow( ctrl.Handle, nArea, nScaleMode, nXScale, nYScale, sJob, bDefaultPrinter ) ;
								if ( nRet != 0 )
								{
									throw new Exception( "printing returned " + nRet.ToString( ) ) ;
								}
							}
						}
					}
						break ;
					case IDM_SetEventData:
						// e is the argument object of the event whose actions are running; the
						// value is written into it at the parameter index given by position 1.
						e.SetRunParameter( clsProperty.ToInt( objAction.methodParams[1].getCoreValue( ) ), objAction.methodParams[2].getCoreValue( ) ) ;
						break ;
					case IDM_AssignActs:
					{
						clsEventID evID = objAction.methodParams[0].getCoreValue( ) as clsEventID ;
						if ( evID != null )
						{
							clsPerformerActions acts = objAction.methodParams[1].getCoreValue( ) as clsPerformerActions ;
							if ( acts != null )
							{
								IEvent ev = ( this as IPerformer ).getEventByID( evID.EventID ) ;
								if ( ev != null && clsAppGlobals.OnLoadEventHandler != null )
								{
									// The event gets the task that OnLoadEventHandler loads for
									// the action or task ID; the first argument is true when the
									// assigned item is not a task.
									clsTask task = clsAppGlobals.OnLoadEventHandler( !acts.bIsTask, acts.ActionID ) ;
									ev.getBaseEvent( ).setTask( task ) ;
								}
							}
						}
					}
						break ;
					case IDM_SetOwner:
					{
						clsPerformer objP = objAction.methodParams[0].getCoreValue( ) as clsPerformer ;
						if ( objP != null )
						{
							EPForm frmOwner = objP.Owner as EPForm ;
							// A page cannot be made its own owner.
							if ( frmOwner != null && frmOwner != this )
							{
								base.Owner = frmOwner ;
							}
						}
					}
						break ;
					case IDM_CancelKey:
						this.bCancelKey = true ;
						break ;
					case IDM_AnimateShow:
					{
						// The animation value is passed unchanged as the flags of the Win32
						// AnimateWindow call, with the duration in milliseconds.
						uint nAnimation = clsProperty.ToU32( objAction.methodParams[0].getCoreValue( ) ) ;
						uint nDuration = clsProperty.ToU32( objAction.methodParams[1].getCoreValue( ) ) ;
						NativeWIN32.AnimateWindow( base.Handle, nDuration, nAnimation ) ;
					}
						break ;
					case IDM_AnimateHide:
					{
						uint nAnimation = clsProperty.ToU32( objAction.methodParams[0].getCoreValue( ) ) ;
						uint nDuration = clsProperty.ToU32( objAction.methodParams[1].getCoreValue( ) ) ;
						bool bUnload = clsProperty.ToBool( objAction.methodParams[2].getCoreValue( ) ) ;
						NativeWIN32.AnimateWindow( base.Handle, nDuration, nAnimation ) ;
						// The page is closed after the animation only when Unload is set;
						// otherwise it stays in memory in whatever state the animation left it.
						if ( bUnload )
						{
							base.Close( ) ;
						}
					}
						break ;
				}
			}
			catch ( Exception ex )
			{
				clsAppGlobals.NotifyException( this, ex ) ;
			}
		}

		/// <summary>
		/// IDs 0 to 4 map to themselves, 7 to slot 5 and 5 to slot 6. Other IDs map as ID - 100 +
		/// 7, kept only within 7 to 22, so 115 gives 22 while 6 or 50 give -1.
		/// </summary>
		private int eventIDToIndex( int eventID )
		{
			switch ( eventID )
			{
				case 0:
					return 0 ;
				case 1:
					return 1 ;
				case 2:
					return 2 ;
				case 3:
					return 3 ;
				case 4:
					return 4 ;
				case 7:
					return 5 ;
				case 5:
					return 6 ;
				default :
				{
					int i = eventID - IDE_Deactivate + 7 ;
					//
					if ( i >= 7 && i < eventCount )
					{
						return i ;
					}
				}
					break ;
			}
			return -1 ;
		}
		/// <summary>
		/// Key event IDs, 1000 and above, are named by their key code; other IDs go through
		/// eventIDToIndex, and unknown ones give an empty string.
		/// </summary>
		string IPerformer.getEventNameByID(int eventID )
		{
			if ( eventID >= emKeyPress.BaseEventID )
			{
                return KeyEvents.GetKeyNameByKeyCode(eventID - emKeyPress.BaseEventID);
            }
			int id = this.eventIDToIndex( eventID ) ;
			return id >= 0 && id < EventNames.Length ? clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)id) : "";
		}
		string IPerformer.getEventDescByID( int eventID )
		{
			if ( eventID >= emKeyPress.BaseEventID )
			{
				return KeyEvents.GetKeyDescriptionByKeyCode( eventID - emKeyPress.BaseEventID );
			}
			int id = this.eventIDToIndex( eventID ) ;
			return id >= 0 && id < EventDescs.Length ? clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)id) : "";
		}
		int IPerformer.getEventCount()
		{
			//
			return eventCount ;
		}
		IEvent IPerformer.getEventByIndex(int index)
		{
			return index >= 0 && index < eventCount ? EPevents[ index ] : null ;
		}
		/// <summary>
		/// For example, ID 1065 returns the key event for Keys.A; unknown small IDs yield null
		/// through getEventByIndex.
		/// </summary>
		IEvent IPerformer.getEventByID(int eventID)
		{
			if ( eventID >= emKeyPress.BaseEventID )
			{
				return emKeyPress.GetKeyEvent( (Keys)(eventID - 1000) );
			}
			//
			return ( this as IPerformer ).getEventByIndex( this.eventIDToIndex( eventID ) ) ;
		}
		/// <summary>
		/// Depth-first search that descends only into designer containers and returns the first
		/// performer with a matching ID.
		/// </summary>
		private IPerformer OnFindControlByID( Control ctrl, int id )
		{
			IPerformer ret = null ;
			IPerformer obj = ctrl as IPerformer ;
			if ( obj != null && obj.ID == id )
			{
				ret = obj ;
			}
			if ( ret == null )
			{
				IEPUIDesigner p = ctrl as IEPUIDesigner ;
				if ( p != null && p.IsContainer )
				{
					for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
					{
						ret = this.OnFindControlByID( ctrl.Controls[i], id ) ;
						if ( ret != null )
						{
							break ;
						}
					}
				}
			}
			return ret ;
		}
		/// <summary>
		/// ID 0 is the page itself. Controls are searched next, ignoring exceptions from any
		/// subtree, then the child performers; null is returned if nothing matches.
		/// </summary>
		public IPerformer  FindComponentByID( int id )
		{
			IPerformer obj = null ;
			if ( id == 0 )
			{
				//
				return this ;
			}
			for ( int i = 0 ; i < base.Controls.Count ; i++ )
			{
				try
				{
					obj = this.OnFindControlByID( base.Controls[i], id ) ;
					if ( obj != null )
					{
						break ;
					}
				}
				catch
				{
				}
			}
			if ( obj == null && this.Children != null )
			{
				for ( int i = 0 ; i < this.Children.Length ; i++ )
				{
					if ( this.Children[i].ID == id )
					{
						obj = this.Children[i] ;
						break ;
					}
				}
			}
			return obj ;
		}
		#region compile
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Exposes the container that owns the page's timers.
		/// </summary>
		public IContainer FormContainer
		{
			get
			{
				return components ;
			}
		}
		/// <summary>
		/// Clears the extended-style bit that NotAllowFocus sets; 0xf7ffffff is the complement of
		/// 0x8000000, so the two methods switch the same single bit.
		/// </summary>
		public void AllowFocus( )
		{
			uint ow= NativeWIN32.GetWindowLong( this.Handle, NativeWIN32.GWL_EXSTYLE ) ;

			ow &= 0xf7ffffff ;
			NativeWIN32.SetWindowLong( this.Handle, NativeWIN32.GWL_EXSTYLE, ow ) ;
		}
        public void NotAllowFocus()
		{
			uint ow= NativeWIN32.GetWindowLong( this.Handle, NativeWIN32.GWL_EXSTYLE ) ;

			ow |= 0x8000000 ;
			NativeWIN32.SetWindowLong( this.Handle, NativeWIN32.GWL_EXSTYLE, ow ) ;
		}

		
		/// <summary>
		/// The timers belong to components. KeyPreview lets the page see keys before the focused
		/// control, and manual start position lets the stored Location take effect.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EPForm));
			this.tmTailCall = new System.Windows.Forms.Timer(this.components);
			this.tmResize = new System.Windows.Forms.Timer(this.components);
			this.tmSecClose = new System.Windows.Forms.Timer(this.components);
			this.tmTailCall.Tick += new System.EventHandler(this.tmTailCall_Tick);
			this.tmResize.Tick += new System.EventHandler(this.tmResize_Tick);
			this.tmSecClose.Tick += new System.EventHandler(this.tmSecClose_Tick);
			// 
			// EPForm
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimizeBox = false;
			this.Name = "EPForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;

		}
		#endregion
		#region geometry dependency
		/// <summary>
		/// Creates the list on first use; mouse handlers hit-test the areas added here.
		/// </summary>
		public void AddUIArea( UIArea obj )
		{
			if ( this.lstUIAreas == null )
			{
				this.lstUIAreas = new UIAreaList() ;
			}
			this.lstUIAreas.AddUIArea( obj ) ;
		}
		public void DelUIAreaByID( int nID )
		{
			if ( this.lstUIAreas != null )
			{
				this.lstUIAreas.DelUIAreaByID( nID ) ;
			}
		}
		/// <summary>
		/// Drawings
		/// </summary>
		public void AddControlDrawing( clsDrawing obj )
		{
			// A negative nActID means no ID yet, so one is taken from the list before adding; the
			// page is then repainted.
			if ( this.lstDrawingControls == null )
			{
				this.lstDrawingControls = new clsDrawingList( ) ;
			}
			if ( obj.nActID < 0 )
			{
				obj.nActID = this.lstDrawingControls.GetNewDrawingID( ) ;
			}
			this.lstDrawingControls.AddDrawing( obj ) ;
			//
			base.Invalidate( ) ;
		}
		/// <summary>
		/// Removes by ID and repaints; nothing happens if no control drawing was ever added.
		/// </summary>
		public void DelControlDrawing( int id )
		{
			if ( this.lstDrawingControls != null )
			{
				this.lstDrawingControls.DeleteDrawingByID( id ) ;
				base.Invalidate( ) ;
			}
		}
		/// <summary>
		/// Paint order: base, background handlers, control drawings, then the rotation, then page
		/// drawings. The rotation affects only what follows it in this call.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if ( this.at != null )
			{
				this.at( this, e ) ;
			}
			if ( this.lstDrawingControls != null )
			{
				clsDrawing obj1 = this.lstDrawingControls.First as clsDrawing ;
				while ( obj1 != null )
				{
					if ( obj1.bVisible )
					{
						obj1.Draw( e.Graphics ) ;
					}
					obj1 = this.lstDrawingControls.Next as clsDrawing ;
				}
			}
			if ( this.bRotate )
			{
				e.Graphics.RotateTransform(this.rotateAngle);
			}
			if ( this.lstDrawings != null )
			{
				clsDrawing obj = this.lstDrawings.First as clsDrawing ;
				while ( obj != null )
				{

					if ( obj.bVisible )
					{
						obj.Draw( e.Graphics );
					}
					obj = this.lstDrawings.Next as clsDrawing ;
				}
			}
		}
		/// <summary>
		/// Set by DO when Close arrives before the page is loaded; the Show action reads it.
		/// </summary>
		private bool bToBeClosed = false ;
		#endregion

		/// <summary>
		/// The START state runs the fade once and sets the tick interval from its delta, then
		/// switches to STEP. STEP advances each tick until Step returns true, then stops the timer
		/// and calls Finish. A tick with no fade stops the timer.
		/// </summary>
		private void tmTailCall_Tick(object sender, System.EventArgs e)
		{
			//
			if ( this.objPageFade != null )
			{
				switch ( this.objPageFade.status )
				{
					case enmTailCallStatus.START:
						this.objPageFade.run() ;
						this.tmTailCall.Interval = System.Convert.ToInt32( this.objPageFade.delta ) ;
						this.objPageFade.status = enmTailCallStatus.STEP ;
						break ;
					case enmTailCallStatus.STEP:
						if ( this.objPageFade.Step( ) )
						{
							//finished this entity
							this.tmTailCall.Enabled = false ;
							//do something at the end
							this.objPageFade.Finish() ;
							this.objPageFade = null ;
						}
						break;
					default:
						break ;
				}
			}
			else
			{
				this.tmTailCall.Enabled = false ;
			}
		}
		// Child performers
		protected IPerformer[] objChildren = null ;
		/// <summary>
		/// Non-UI child performers; null until the first one is added.
		/// </summary>
		public IPerformer[] Children
		{
			get
			{
				return objChildren ;
			}
		}
		/// <summary>
		/// Grows the array by one, copying it each time, and returns the new slot; adding to two
		/// existing children returns 2.
		/// </summary>
		public int AddChildPerformer( IPerformer obj )
		{
			int ret ;
			if ( objChildren == null )
			{
				objChildren = new IPerformer[1] ;
				ret = 0 ;
			}
			else
			{
				IPerformer[] objt = new IPerformer[objChildren.Length + 1] ;
				for ( int i = 0 ; i < objChildren.Length ; i++ )
				{
					objt[i] = objChildren[i] ;
				}
				ret = objChildren.Length ;
				objChildren = objt ;
			}
			objChildren[ret] = obj ;
			return ret ;
		}
		/// <summary>
		/// Removes the first child with that ID, setting the array to null when it was the last;
		/// returns false when no child matches.
		/// </summary>
		public bool DeleteChildPerformerByID( int ID )
		{
			bool bRet = false ;
			if ( objChildren != null )
			{
				for ( int i = 0 ; i < objChildren.Length ; i++ )
				{
					if ( objChildren[i].ID == ID )
					{
						if ( objChildren.Length == 1 )
						{
							objChildren = null ;
						}
						else
						{
							int k = 0 ;
							IPerformer[] objt = new IPerformer[objChildren.Length - 1] ;
							for ( int j = 0 ; j < objChildren.Length; j++ )
							{
								if ( j != i )
								{
									objt[k++] = objChildren[j] ;
								}
							}
							objChildren = objt ;
						}
						bRet = true ;
						break;
					}
				}
			}
			return bRet ;
		}
		/// <summary>
		/// Null for an out-of-range index or when there are no children.
		/// </summary>
		public IPerformer GetNonUIChild( int i )
		{
			if ( this.objChildren != null && i >=0 && i < this.objChildren.Length )
			{
				return this.objChildren[i] ;
			}
			return null ;
		}
		/// <summary>
		/// Depth-first search that descends only below performers; a plain container control is not
		/// searched.
		/// </summary>
		public IPerformer GetChildByID( int id, Control ctrl )
		{
			for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
			{
				IPerformer p = ctrl.Controls[i] as IPerformer ;
				if ( p != null )
				{
					if ( p.ID == id )
					{
						return p ;
					}
					else
					{
						p = this.GetChildByID( id, ctrl.Controls[i] ) ;
						if ( p != null )
						{
							return p ;
						}
					}
				}
			}
			return null ;
		}
		/// <summary>
		/// Looks in the child performers first, then in the controls.
		/// </summary>
		public IPerformer GetChildByID( int id )
		{
			if ( this.objChildren != null )
			{
				for ( int i = 0 ; i < this.objChildren.Length ; i++ )
				{
					if ( this.objChildren[ i ].ID == id )
					{
						return this.objChildren[i] ;
					}
				}
			}
			for ( int i = 0 ; i < base.Controls.Count ; i++ )
			{
				IPerformer p = base.Controls[i] as IPerformer ;
				if ( p != null )
				{
					if ( p.ID == id )
					{
						return p ;
					}
					else
					{
						p = this.GetChildByID( id, base.Controls[i] ) ;
						if ( p != null )
						{
							return p ;
						}
					}
				}
			}
			return null ;
		}
		#region serialize, deserialize
		/// <summary>
		/// Only performers are saved; a performer that implements IEPSerialize can opt out through
		/// NeedSerialize.
		/// </summary>
		private bool NeedSerialize( Control ctrl )
		{
			bool ret = ( ctrl is IPerformer ) ;
			if ( ret )
			{
				IEPSerialize pss = ctrl as IEPSerialize ;
				if ( pss != null )
				{
					ret = pss.NeedSerialize ;
				}
			}
			return ret ;
		}
		/// <summary>
		/// Writes the control and clears its Changed flag. For a designer container it then writes
		/// how many children will follow and each of those children in the same way; GetFromMem
		/// reads exactly this count. A failed write is reported, and the count is still written.
		/// </summary>
		private void OnSaveControls( Control ctrl, IFormatter formatter, MemoryStream stream )
		{
			try
			{
				if ( this.NeedSerialize( ctrl ) )
				{
					try
					{
						formatter.Serialize(stream, ctrl );
					}
					catch( Exception ex )
					{
						clsAppGlobals.NotifyException( this, ex ) ;
					}
					//
					( ctrl as IProperties ).Changed = false ;
					IEPUIDesigner p = ctrl as IEPUIDesigner ;
					if ( p != null && p.IsContainer )
					{
						int n = 0 ;
						for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
						{
							if ( this.NeedSerialize( ctrl.Controls[i] ) )
							{
								n++ ;
							}
						}
						formatter.Serialize(stream, n);
						//
						for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
						{
							if ( this.NeedSerialize( ctrl.Controls[i] ) )
							{
								this.OnSaveControls( ctrl.Controls[i], formatter, stream ) ;
							}
						}
					}
				}
			}
			catch( Exception ex )
			{
				clsAppGlobals.NotifyException( this, ex ) ;
			}
		}
		/// <summary>
		/// Stream layout: the page loader first, then each saved top-level control with its
		/// subtree, then each child performer. ToArray still works after closing a MemoryStream.
		/// </summary>
		public byte[] CopyToMem( )
		{
			IFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			clsPageLoader ls = new clsPageLoader();
			ls.SetPage(this);
			formatter.Serialize(stream, ls);
			//
			for ( int i = 0 ; i < base.Controls.Count ; i++ )
			{
				this.OnSaveControls( base.Controls[i], formatter, stream ) ;
			}
			//
			IPerformer[] objs = this.Children ;
			if ( objs != null )
			{
				for ( int i = 0 ; i < objs.Length ; i++ )
				{
					formatter.Serialize(stream, objs[i] ) ;
					objs[i].Changed = false ;
				}
			}
			stream.Close( ) ;
			return stream.ToArray ();
		}
		/// <summary>
		/// Stamps the page ID on each performer, descending only into designer containers.
		/// </summary>
		private static void OnSetControlsParentID( Control ctrl, int pageID )
		{
			IPerformer obj = ctrl as IPerformer ;
			if ( obj != null )
			{
				obj.ParentID = pageID ;
			}
			IEPUIDesigner p = ctrl as IEPUIDesigner ;
			if ( p != null && p.IsContainer )
			{
				for ( int i = 0 ; i < ctrl.Controls.Count ; i++ )
				{
					EPForm.OnSetControlsParentID( ctrl.Controls[i], pageID ) ;
				}
			}
		}

		/// <summary>
		/// Rebuilds the page and then gives it its template ID, project ID, page ID, instance name
		/// and template name, and finally stamps the page ID on all controls and children.
		/// </summary>
		public static EPForm GetFromMem( byte[] bs, int PageTemplateID, int PrjID, int pageID, string sName, string PageTemplate )
		{
			EPForm ret = EPForm.GetFromMem( bs, pageID ) ;
			if ( ret != null )
			{
				ret.PageTemplateID = PageTemplateID;
				ret.PrjID = PrjID;
				( ret as Iepid ).ID = pageID ;
				( ret as Iepid ).InstanceName = sName ;
				ret.PageTemplateName = PageTemplate ;
				SetControlParentID( ret ) ;
			}
			return ret ;
		
		}
		/// <summary>
		/// The ID must already be set on the page, since it is read first and copied into every
		/// control and child.
		/// </summary>
		public static void SetControlParentID( EPForm frm )
		{
			int pageID = ( frm as Iepid ).ID ;
			for ( int i = 0 ; i < frm.Controls.Count ; i++ )
			{
				EPForm.OnSetControlsParentID( frm.Controls[i], pageID ) ;
			}
			if ( frm.Children != null )
			{
				for ( int i = 0 ; i < frm.Children.Length ; i++ )
				{
					frm.Children[i].ParentID = pageID ;
				}
			}
		}


		
		#region optional

		/// <summary>
		/// Case-sensitive check over controls at any depth, skipping the performer with the given
		/// id; returns false at the first clash.
		/// </summary>
		private bool checkControlNewName( Control.ControlCollection ctrls, int id, string sNewName ) 
		{
			for ( int i = 0 ; i < ctrls.Count ; i++ )
			{
				IPerformer ip = ctrls[i] as IPerformer ;
				if ( ip != null )
				{
					if ( ip.ID != id )
					{
						if ( sNewName .CompareTo( ip.InstanceName ) == 0 )
						{
							return false ;
						}
					}
				}
				bool b = this.checkControlNewName( ctrls[i].Controls, id, sNewName ) ;
				if ( !b )
				{
					return b ;
				}
			}
			return true ;
		}

		/// <summary>
		/// Unlike ControlNameExists, names differing only in case do not clash here. The child
		/// performers are checked after the controls.
		/// </summary>
		public bool CheckNewChildName( IPerformer p, string sNewName ) 
		{
			if ( !this.checkControlNewName( base.Controls, p.ID, sNewName  ) )
			{
				return false ;
			}
			if ( this.Children != null )
			{
				for ( int i = 0 ; i < this.Children.Length ; i++ )
				{
					if ( this.Children[i].ID != p.ID )
					{
						if ( sNewName .CompareTo( this.Children[i].InstanceName ) == 0 )
						{
							return false ;
						}
					}
				}
			}
			return true ;
		}
		#endregion
		/// <summary>
		/// One-shot: the timer is stopped first, the listener gets the previous state, and the
		/// current state becomes the new previous one.
		/// </summary>
		private void tmResize_Tick(object sender, System.EventArgs e)
		{
			this.tmResize.Enabled = false ;
			if ( clsAppGlobals.OnEPFormResize != null )
			{
				clsAppGlobals.OnEPFormResize( this, this.previousState ) ;
			}
			this.previousState = this.WindowState ;
		}
		/// <summary>
		/// The run-mode Resize event and scaling wait until the page is loaded. With Scale on, a
		/// width change from 400 to 600 gives xScale 1.5, and each top-level control is scaled by
		/// that ratio.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if ( clsAppGlobals.RunMode )
			{
				if ( this.bLoaded )
				{
					eResize.epHandler( this, e ) ;
					if ( clsProperty.ToBool( this.propDescs[ ID_Scale ].objProperty.getCoreValue( ) ) )
					{
						float xScale = (float)(this.Width / this.fWidth0) ;
						float yScale = (float) (this.Height / this.fHeight0) ;
						this.fWidth0 = this.Width ;
						this.fHeight0 = this.Height ;
						//scale each control
						for ( int i = 0 ; i < base.Controls.Count ; i++ )
						{
							base.Controls[i].Scale( xScale, yScale ) ;
						}
						//
					}
				}
			}
			else
			{
				// In design mode a Normal-state resize writes the live geometry into the
				// properties and marks the page dirty; a state change is reported later by the
				// tmResize tick.
				if ( this.bLoaded )
				{
					//
					if ( this.WindowState == FormWindowState.Normal && this.InDesignMode( ) )
					{
						this.propDescs[ ID_Left ].objProperty.setProperty( this.Left );
						this.propDescs[ ID_Top ].objProperty.setProperty( this.Top );
						this.propDescs[ ID_Width ].objProperty.setProperty( this.ClientSize.Width );
						this.propDescs[ ID_Height ].objProperty.setProperty( this.ClientSize.Height );
						this.propDescs[ ID_WinStt ].objProperty.setProperty( this.WindowState );
						//
						this.bDirty = true ;
					}
					if ( this.WindowState != this.previousState )
					{
						this.tmResize.Enabled = true ;
					}
				}
			}
		}

		/// <summary>
		/// Reads one control and adds it to the given parent. For a designer container it then
		/// reads the child count written by OnSaveControls and reads that many children below it.
		/// </summary>
		private static void OnDeserializeControls( MemoryStream stream, IFormatter formatter,  Control ctrl )
		{
			try
			{
				object o = null ;
				o = formatter.Deserialize(stream) ;
				IEPUIDesigner p;
				Control c = o as Control ;
				ctrl.Controls.Add( c );
				p = o as IEPUIDesigner ;
				if ( p != null && p.IsContainer )
				{
					int j = (int)formatter.Deserialize(stream) ;
					for ( int i = 0 ; i < j ; i++ )
					{
						EPForm.OnDeserializeControls( stream, formatter, c ) ;
					}
				}
			}
			catch ( Exception ex )
			{
				clsAppGlobals.NotifyException ( ctrl, ex );
			}
		}
		/// <summary>
		/// Returns null for null bytes. The lock keeps other threads away from the shared tmpPage
		/// during loading; after the loader, each remaining object becomes a control, followed by
		/// its subtree for containers, or a child performer. A failure outside the per-object
		/// handling marks a page that was already created as changed.
		/// </summary>
		public static EPForm  GetFromMem( byte[] bs, int id )
		{
			EPForm ret = null ;
			if ( bs != null )
			{
				MemoryStream stream = new MemoryStream( bs );
				IFormatter formatter = new BinaryFormatter();
				try
				{
					lock ( typeof(EPForm) )
					{
						tmpPage = null ;
						try
						{
							clsPageLoader ls = (clsPageLoader)formatter.Deserialize(stream) ;
							ret = ls.LoadPage( id );
						}
						catch ( Exception ex )
						{
							clsAppGlobals.NotifyException ( null, ex ) ;
						}
						if ( ret == null )
						{
							ret = EPForm.tmpPage ;
						}
					}
					//
					object o = null ;
					// The loop stops when one byte or less is left in the stream.
					while ( stream.Position < stream.Length - 1 )
					{
						o = null ;
						try
						{
							o = formatter.Deserialize(stream) ;
						}
						catch ( System.Runtime.Serialization.SerializationException ex )
						{
							clsAppGlobals.NotifyException ( null, ex );
						}
						catch ( Exception ex )
						{
							clsAppGlobals.NotifyException ( null, ex );
						}
						if ( o != null && ret != null )
						{
							IPerformer p = o as IPerformer ;
							if ( p != null )
							{
								try
								{
									p.ParentID = ( ret as Iepid ).ID ;
									Control c = o as Control ;
									if ( c != null )
									{
										ret.Controls.Add( c );
										IEPUIDesigner p0;
										p0 = c as IEPUIDesigner ;
										if ( p0 != null && p0.IsContainer )
										{
											int j = (int)formatter.Deserialize(stream) ;
											for ( int i = 0 ; i < j ; i++ )
											{
												EPForm.OnDeserializeControls( stream, formatter, c ) ;
											}
										}
									}
									else
									{
										ret.AddChildPerformer( p );
									}
								}
								catch ( Exception ex )
								{
									clsAppGlobals.NotifyException ( null, ex );
								}
							}
							else
							{
								clsAppGlobals.NotifyException ( null, new Exception ( "Unknown object:" + o.ToString()));
							}
						}
					}
				}
				catch ( Exception ex )
				{
					clsAppGlobals.NotifyException ( null, ex );
					if ( ret != null )
					{
						( ret as IProperties ).Changed = true;
					}
				}
				stream.Close( );
			}
			return ret;
		}
		/// <summary>
		/// The order here (type, properties, property descriptions, events, event descriptions,
		/// methods, method descriptions) is fixed.
		/// </summary>
		public IUIText[] GetUITexts( )
		{
			IUIText[] ret = new IUIText[7] ;
			ret[0] = EPForm.objUIType ;
			ret[1] = EPForm.objUIProperty ;
			ret[2] = EPForm.objUIPropertyDesc ;
			ret[3] = EPForm.objUIEvent ;
			ret[4] = EPForm.objUIEventDesc ;
			ret[5] = EPForm.objUIMethod ;
			ret[6] = EPForm.objUIMethodDesc ;
			return ret ;
		}
		#endregion
		/// <summary>
		/// Handlers of OnPageWindowStateChange; FireOnPageWindowStateChange calls them with the
		/// visibility flag.
		/// </summary>
		private fnPageWindowStateChange au = null ;
		/// <summary>
		/// In design mode, the designer's non-UI component window is shown only when the page has
		/// child performers and is hidden whenever childVisible is false; the subscribers are
		/// notified in every case.
		/// </summary>
		public void FireOnPageWindowStateChange( bool childVisible ) 
		{
			if ( this.designer != null )
			{
				if ( this.designer.frmNonUIComponents != null )
				{
					if ( !this.designer.frmNonUIComponents.IsDisposed )
					{
						if ( childVisible )
						{
							if ( this.objChildren != null && this.objChildren.Length > 0 )
							{
								this.designer.frmNonUIComponents.Visible = childVisible ;
							}
						}
						else
						{
							this.designer.frmNonUIComponents.Visible = childVisible ;
						}
					}
				}
			}
			if ( this.au != null )
			{
				this.au( this, childVisible ) ;
			}
		}
		public EPForm prevPage = null ;
		public EPForm nextPage = null ;
		/// <summary>
		/// True until OnShow, ShowDialog or the first run-mode activation clears it.
		/// </summary>
		private bool bNeedCallOnShow = true ;
		/// <summary>
		/// Callbacks set by the host: the close callback runs at the end of FormClosing cleanup,
		/// and the activate callback runs in OnActivated.
		/// </summary>
		public NotifyFramework OnEPFormClose = null ;
		public NotifyFramework OnEPFormActivate = null ;
		/// <summary>
		/// Defers OnShow to the tmSecClose tick, so it runs after the current message has been
		/// handled.
		/// </summary>
		public void StartOnShow( )
		{
			this.nTimerCode = 1;
			this.tmSecClose.Enabled = true ;
		}
		public string DistributionFiles( )
		{
			return "" ;
		}
		/// <summary>
		/// dragBoxFromMouseDown is empty when no press is pending. The cursor fields and
		/// UsecustomerCursor are set up for an AllowDrag drag, and bDragEnter records that
		/// DragEnter accepted the data.
		/// </summary>
		private System.Drawing.Rectangle dragBoxFromMouseDown = Rectangle.Empty ;
		private Cursor MyNoDropCursor = null ;
		private Cursor MyNormalCursor = null ;
		private bool UsecustomerCursor = true ;
		private bool bDragEnter = false ;

		#region KeyPress
		private Point screenOffset;

		/// <summary>
		/// 0 makes the next tmSecClose tick close the page and 1 makes it run OnShow.
		/// </summary>
		private int nTimerCode = 0 ;
		/// <summary>
		/// The timer is stopped first, so each enable gives one tick. The interval is set to 100 ms
		/// for later uses, and the code goes back to 0, so a later enable without setting it closes
		/// the page.
		/// </summary>
		private void tmSecClose_Tick(object sender, System.EventArgs e)
		{
			this.tmSecClose.Enabled = false ;
			this.tmSecClose.Interval = 100;

			if ( this.nTimerCode == 0 )
			{
				base.Close( ) ;
			}
			else if ( this.nTimerCode == 1 )
			{
				this.OnShow( ) ;
			}
			this.nTimerCode = 0 ;
		}

		/// <summary>
		/// In run mode the order is KeyDown, then the general KeyPress event, then the event for
		/// that key; CancelKey after either of the first two marks the key handled and skips the
		/// rest. The per-key event gets KeyCode, Alt, Control and Shift as parameters 0 to 3. In
		/// design mode only KeyDown is raised.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown( e ) ;
			if ( clsAppGlobals.RunMode )
			{
				this.eKeyArgs = e ;
                this.bCancelKey = false;
                this.eKeyDown.epKeyHandler(this, e);
				if ( bCancelKey )
				{
					e.Handled = true ;
					return ;
				}
				this.emKeyPress.epHandler( this, e ) ;
				if ( bCancelKey )
				{
					e.Handled = true ;
					return ;
				}
				IEvent ev = this.emKeyPress.GetKeyEventForFiring( e.KeyCode ) ;
				if ( ev != null )
				{
					EPKeyEventArgs pe = new EPKeyEventArgs() ;
					pe.setParameter( 0, e.KeyCode ) ;
					pe.setParameter( 1, e.Alt ) ;
					pe.setParameter( 2, e.Control ) ;
					pe.setParameter( 3, e.Shift ) ;
					pe.e = e ;
					ev.getBaseEvent( ).FireEvent( this, pe ) ;
				}
			}
			else
			{
				eKeyDown.epKeyHandler( this, e) ;
			}
		}
		/// <summary>
		/// Stores the key arguments and raises KeyUp; CancelKey marks the key handled.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if ( clsAppGlobals.RunMode )
			{
				this.eKeyArgs = e ;
				this.bCancelKey = false;
				this.eKeyUp.epKeyHandler( this, e ) ;
				if ( bCancelKey )
				{
					e.Handled = true ;
					return ;
				}
			}
			else
			{
				this.eKeyUp.epKeyHandler( this, e) ;
			}
		}
		/// <summary>
		/// After CancelKey during KeyDown, the character of that key is marked handled too.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if ( this.bCancelKey )
				e.Handled = true ;
		}
		#endregion KeyPress

		/// <summary>
		/// Rebuilds the main menu whenever the menu performer reports a change.
		/// </summary>
		private void mnu_OnMenuChange(object sender, System.EventArgs e)
		{
			IMenu objMenu = sender as IMenu ;
			if ( objMenu != null )
			{
				this.Menu = (MainMenu)objMenu.CreateMenus( MenuType.MainMenu ) ;
			}
		}
	}
}
