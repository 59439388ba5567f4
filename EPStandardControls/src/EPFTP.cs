/*
 * Turns a Windows Forms ListView into an FTP browser that a host designer can configure and script
 * through numbered properties, events and methods. Static tables of names, descriptions and method
 * definitions are built once in the static constructor. Each instance owns its own property
 * descriptors in propDescs and its event objects in EPevents. Scripted actions arrive through DO,
 * which switches on the method ID and drives the clsCSFTP client. Connecting, refreshing or
 * changing folder rebuilds the list through reloadFiles, which also feeds any assigned Array
 * performers. Property writes flow through setProperty into OnPropertyChange, which applies them
 * to the control, while the control overrides raise the host's selection, double-click, key and
 * drag/drop events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Data;
using System.IO;

using CyvoLix;

namespace EPStandardControls 
{
	#region FTP
	/// <summary>
	/// Serialization is custom: GetObjectData writes the performer data plus the two column widths,
	/// and the protected serialization constructor reads them back in the same order.
	/// </summary>
	[Serializable]	
	public class EPFTP : ListView, IPerformer, Iepid, IProperties, ISerializable, IUIResource, IControlAttributes
	{
		//Parameters
		protected int nNameSize = 89;
		/// <summary>
		/// These and the field above are the Name and Size column widths in pixels (89 and 78 by
		/// default). They are captured from the live columns when saving and reapplied in
		/// OnDeserialize.
		/// </summary>
		protected int nSizeSize = 78;
		//End of parameters

		const ushort CatID = 46;

		#region IDS
		/// <summary>
		/// Event IDs for the FTP-specific and general events start at IDE_START (100). The first
		/// five events use raw IDs 0 to 4, so EventIDtoIndex maps ID 100 to list index 5 and ID 116
		/// to index 21.
		/// </summary>
		private const int IDE_MouseIn = IDE_START;
		private const int IDE_MouseOut = IDE_START + 1;
		private const int IDE_Click = IDE_START + 2;
		private const int IDE_DblClick = IDE_START + 3;
		private const int IDE_Downloaded = IDE_START + 4;
		private const int IDE_AllDownloaded = IDE_START + 5;
		private const int IDE_Uploaded = IDE_START + 6;
		private const int IDE_AllUploaded = IDE_START + 7;
		private const int IDE_SelectChange = IDE_START + 8;
		private const int IDE_SelectFile = IDE_START + 9;
		private const int IDE_SelectFolder = IDE_START + 10;
		private const int IDE_DragEnter = IDE_START + 11;
		private const int IDE_DragOver = IDE_START + 12;
		private const int IDE_DragLeave = IDE_START + 13;
		private const int IDE_DragDrop = IDE_START + 14;
		private const int IDE_DropMe = IDE_START + 15;
		private const int IDE_KeyPress = IDE_START + 16;

		/// <summary>
		/// Method IDs double as indexes into objMethods and into the method UI text tables.
		/// </summary>
		private const int IDM_START = 1;

		/// <summary>
		/// SetProp and AssignActs take 0 and 1 directly. Because IDM_START is also 1, the FTP
		/// methods begin at 2 (Connect) and run up to 19 (BringToFront).
		/// </summary>
		private const int IDM_SetProp = 0;
		private const int IDM_AssignActs = 1;
		private const int IDM_Connect = IDM_START + 1;
		private const int IDM_Disconnect = IDM_START + 2;
		private const int IDM_ChangDir = IDM_START + 3;
		private const int IDM_Download = IDM_START + 4;
		private const int IDM_DownloadAll = IDM_START + 5;
		private const int IDM_Upload = IDM_START + 6;
		private const int IDM_UploadAll = IDM_START + 7;
		private const int IDM_Delete = IDM_START + 8;
		private const int IDM_Cancel = IDM_START + 9;
		private const int IDM_Refresh = IDM_START + 10;
		private const int IDM_SeledFiles = IDM_START + 11;
		private const int IDM_SeledDirs = IDM_START + 12;
		private const int IDM_AllFiles = IDM_START + 13;
		private const int IDM_AllDirs = IDM_START + 14;
		private const int IDM_GoUp = IDM_START + 15;
		private const int IDM_CreateDir = IDM_START + 16;
		private const int IDM_DelDir = IDM_START + 17;
		private const int IDM_BringUp = IDM_START + 18;
		
		/// <summary>
		/// Evaluates to 20, the length of objMethods and the number of entries the UI method tables
		/// are seeded with.
		/// </summary>
		private	const int MethodCount = IDM_BringUp + 1;

		/// <summary>
		/// Returned by the Version property.
		/// </summary>
		private	const short VERSION = 1;

		/// <summary>
		/// Property IDs double as indexes into propDescs, PROPNames and PROPDescs.
		/// </summary>
		private	const short ID_Name = 0;
		/// <summary>
		/// The first nine property IDs cover position, size, visibility and cursor. The indexer
		/// refreshes several of these from the live control before returning them.
		/// </summary>
		private	const short ID_Left = 1;
		private	const short ID_Top = 2;
		private	const short ID_Width = 3;
		private	const short ID_Height = 4;
		private	const short ID_Visible = 5;
		private	const short ID_Enabled = 6;
		private	const short ID_TabOrder = 7;
		private	const short ID_Cursor = 8;

		/// <summary>
		/// Connection settings. Only Port and Timeout are pushed into the FTP client by
		/// OnPropertyChange; ServerName, UserName, Password and Account are read when the Connect
		/// method runs.
		/// </summary>
		private	const short ID_Port = 9;
		private	const short ID_ServerName = 10;
		private	const short ID_Timeout = 11;
		private	const short ID_UserName = 12;
		private	const short ID_Password = 13;
		private	const short ID_Account = 14;

		/// <summary>
		/// Status values such as ServerFolder, Connected and LastError are marked read-only in
		/// initPropertyTypes and are written only by this class.
		/// </summary>
		private	const short ID_SrvFolder = 15;
		private	const short ID_Connected = 16;
		private	const short ID_LastError = 17;
		private	const short ID_Files = 18;
		private	const short ID_Folders = 19;

		private	const short ID_LocalDir = 20;
		private	const short ID_WorkFile = 21;
		private	const short ID_Working = 22;
		private	const short ID_Succeed = 23;

		private	const short ID_FileCount = 24;
		private	const short ID_DirCount = 25;
		private	const short ID_MultiSel = 26;

		private	const short ID_SelFile = 27;
		private	const short ID_SelFolder = 28;

		private	const short ID_DblAct = 29;
		private	const short ID_ClearItems = 30;

		private	const short ID_AllowDrop = 31;
		private	const short ID_DropTypes = 32;
		private	const short ID_DropData = 33;

		private	const short ID_AllowDrag = 34;
		private	const short ID_DragCursor = 35;
		private	const short ID_NoDropCurs = 36;

		private	const short ID_ZOrder = 37;
		
		/// <summary>
		/// Evaluates to 38, the length of propDescs, PROPNames and PROPDescs.
		/// </summary>
		private	const short PropertyCount = ID_ZOrder + 1;

		#endregion // IDS

		/// <summary>
		/// Loaded from resources in the static constructor. They are added to each instance's
		/// ImageList in this order (folder 0, file 1, up 2), and the code uses those image indexes
		/// to tell folders from files.
		/// </summary>
		static Image imgFolder;
		static Image imgFile;
		static Image imgUp;
        private ImageList imgLstIcons;
		private ColumnHeader colIcon;
		private ColumnHeader colName;
		private ColumnHeader colSize;
		private ColumnHeader colTime;
		//
		/// <summary>
		/// Gets the number of files on the FTP server.
		/// </summary>
		public int FileCount
		{
			// Counts the file names from the last successful listing, or 0 before any listing has
			// succeeded.
			get
			{
				if( sFiles != null )
				{
					return sFiles.Length;
				}
				return 0;
			}
		}
		//
		/// <summary>
		/// Gets the number of folders on the FTP server.
		/// </summary>
		public int FolderCount
		{
			get
			{
				if( sFolders != null )
				{
					return sFolders.Length;
				}
				return 0;
			}
		}
		//
		//private method to DownLoad a file on FTP Server
		private void download( string sFile )
		{
			// Empty names are ignored. Otherwise WorkFile is set first, so handlers of Downloaded
			// can read which file was attempted.
			if( sFile.Length > 0 )
			{
				propDescs[ID_WorkFile].objProperty.setProperty( sFile );
				string sLocalDir = clsProperty.ToString( propDescs[ID_LocalDir].objProperty.getCoreValue() );
				// A single trailing backslash is removed, so "C:\Temp\" becomes "C:\Temp" before
				// it is passed to the client.
				if( sLocalDir.Length > 0 && sLocalDir[sLocalDir.Length-1] == '\\' )
				{
					sLocalDir = sLocalDir.Substring(0, sLocalDir.Length - 1 );
				}
				// Any failure text from the client is stored in LastError, prefixed with a fixed
				// message.
				bool o = objFTP.DownloadFile( sLocalDir, sFile );
				if( !o )
				{
					propDescs[ID_LastError].objProperty.setProperty( "Cannot download file from the FTP server. " 
																	  + objFTP.LastErrorMsg );
				}
				// Succeed records the outcome, and Downloaded fires whether or not the download
				// worked.
				propDescs[ID_Succeed].objProperty.setProperty( o );
				eDownloaded.epHandler( this, new EventArgs() );
			}
		}
		//
		//changing folder on FTP Server
		private void changeFolder( string sDir )
		{
			// An empty folder name does nothing and leaves Succeed and LastError untouched.
			if( sDir.Length > 0 )
			{
				bool o = false;
				// The ".." name, which the "go up" row shows, asks the client for the parent
				// folder instead of a named folder.
				if( sDir == "..")
				{
					o = objFTP.GotoParentFolder();
				}
				else
				{
					o = objFTP.SetFolder( sDir );
				}
				// The list is only rebuilt after a successful change. On failure the old rows stay
				// and LastError holds the client's message.
				if( o )
				{
					reloadFiles();
				}
				propDescs[ID_Succeed].objProperty.setProperty( o );
				if( !o )
				{
					propDescs[ID_LastError].objProperty.setProperty( objFTP.LastErrorMsg );
				}
			}
		}
		//
		private void reloadFiles()
		{
			// The rows are cleared before the listing is requested, so a failed listing leaves the
			// list empty.
			Items.Clear();
			if( objFTP.GetFileList() )
			{
				// These cached arrays back FileCount, FolderCount and the AllFiles/AllFolders
				// methods until the next successful listing.
				sFiles = objFTP.RemoteFiles;
				sFolders = objFTP.RemoteFolders;
				// If an Array performer is assigned to the Files or Folders property, its contents
				// are replaced with the new names; an unassigned or non-array value is skipped.
				clsPerformer p = propDescs[ID_Files].objProperty.getCoreValue() as clsPerformer;
				IEPArray theArr;
				if( p != null )
				{
					theArr = p.Owner as IEPArray;
					if( theArr != null )
					{
						theArr.MakeStringArray( sFiles );
					}
				}
				//
				p = propDescs[ID_Folders].objProperty.getCoreValue() as clsPerformer;
				if( p != null )
				{
					theArr = p.Owner as IEPArray;
					if( theArr != null )
					{
						theArr.MakeStringArray( sFolders );
					}
				}
				//
				ListViewItem lvitem;
				int nImageIndex = 0;
				//add the "Go up" item.
				string[] s = {"", "..", "", ""};
				lvitem = new ListViewItem( s, 2 );
				Items.Add( lvitem );
				//
				FTPFileInfo[] items = objFTP.RemoteItems;
				if( items != null )
				{
					//
					for( int i = 0; i < items.Length; i++ )
					{
						// Folders are added in a first pass and files in a second, so all folders
						// appear above all files whatever order the server returns. The "." and
						// ".." entries from the server are dropped.
						if( items[i].IsFolder )
						{
							if( items[i].Filename != "." && items[i].Filename != ".." )
							{
								// The "u" format writes the time in sortable form, yyyy-MM-dd
								// HH:mm:ssZ. Folders get an empty Size column.
								string[] s1 = {"", items[i].Filename, "", items[i].FileTime.ToString("u")};
								lvitem = new ListViewItem( s1, nImageIndex );
								Items.Add( lvitem );
							}
						}
					}
					// Image index 1 marks file rows. SelectedFiles relies on it to pick files out
					// of the selection.
					nImageIndex = 1;
					for( int i = 0; i < items.Length; i++ )
					{
						if( !items[i].IsFolder )
						{
							string[] s1 = {"", items[i].Filename, items[i].FileSize.ToString(), items[i].FileTime.ToString("u")};
							lvitem = new ListViewItem( s1, nImageIndex );
							Items.Add( lvitem );
						}
					}
				}
			}
			else
			{
				// The list stays empty here (it was cleared above), and the cached arrays keep
				// their previous values.
				propDescs[ID_LastError].objProperty.setProperty( "Cannot get file list from the FTP server. "
																  + objFTP.LastErrorMsg );
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
			// Both selection properties are cleared first, so with nothing selected both read
			// empty and no selection event fires.
			propDescs[ID_SelFile].objProperty.setProperty( "" );
			propDescs[ID_SelFolder].objProperty.setProperty( "" );
			if( SelectedItems != null )
			{
				if( SelectedItems.Count > 0 )
				{
					// Only the last item in the selection decides the result. Image index 0
					// (folder) or 2 (go up) counts as a folder; anything else counts as a file.
					if( SelectedItems[SelectedItems.Count - 1].ImageIndex == 0 || SelectedItems[SelectedItems.Count - 1].ImageIndex == 2 )
					{
						propDescs[ID_SelFolder].objProperty.setProperty( SelectedItems[SelectedItems.Count - 1].SubItems[1].Text );
						propDescs[ID_SelFile].objProperty.setProperty( "" );
						// SelectFolder or SelectFile fires before SelectChange, matching the event
						// descriptions.
						eSelFolder.epHandler( this, e );
					}
					else
					{
						propDescs[ID_SelFolder].objProperty.setProperty( "" );
						propDescs[ID_SelFile].objProperty.setProperty( SelectedItems[SelectedItems.Count - 1].SubItems[1].Text );
						eSelFile.epHandler( this, e );
					}
					// SelectChange fires once per change, after the file or folder specific event.
					eSelChange.epHandler( this, e );
				}
			}
		}
		protected override void OnDoubleClick( EventArgs e )
		{
			base.OnDoubleClick (e);
			// The base call runs first, so the host's DoubleClick event fires before any
			// navigation. Navigation only happens when DoubleClickAct is true and the client
			// reports a connection.
			if( clsProperty.ToBool( propDescs[ID_DblAct].objProperty.getCoreValue() ) && objFTP.Connected )
			{
				if( SelectedItems.Count > 0 )
				{
					// As with selection, the last selected row decides: folders and ".." change
					// folder, file rows download into LocalFolder.
					if( SelectedItems[SelectedItems.Count - 1].ImageIndex == 0 || SelectedItems[SelectedItems.Count - 1].ImageIndex == 2 )
					{
						changeFolder( SelectedItems[SelectedItems.Count - 1].SubItems[1].Text );
					}
					else
					{
						download( SelectedItems[SelectedItems.Count - 1].SubItems[1].Text );
					}
				}
			}
		}

		///<summary>
		///The FTP Client object
		///</summary>
		private clsCSFTP objFTP = new clsCSFTP();

		/// <summary>
		/// The flag to cancel all download/upload operation.
		/// </summary>
		private bool bCancel = false;

		#region Parameters
		/// <summary>
		/// Backs the ParentID property; it is only stored and returned.
		/// </summary>
		private int nParentID = 0;
		#endregion

		#region Performer
		private Image instImg = null;

		private int nID = 0;
		private IEPUIDesigner grpOwner = null;

		/// <summary>
		/// Holds one event object per event list index (22 slots), filled by initEvents and
		/// replaceable through SetEventObject.
		/// </summary>
		private IEvent[] EPevents = new IEvent[eventCount];

		/// <summary>
		/// The mouse and key events use raw IDs 0 to 4, which EventIDtoIndex maps one-to-one to
		/// list indexes 0 to 4.
		/// </summary>
		private clsEPMouseEvent eMouseDown = new clsEPMouseEvent(0);
		private clsEPMouseEvent eMouseMove = new clsEPMouseEvent(1);
		private clsEPMouseEvent eMouseUp = new clsEPMouseEvent(2);
		private clsEPKeyEvent eKeyDown = new clsEPKeyEvent(3);
		private clsEPKeyEvent eKeyUp = new clsEPKeyEvent(4);
		private clsEPEvent eMouseEnter = new clsEPEvent(IDE_MouseIn);
		private clsEPEvent eMouseLeave = new clsEPEvent(IDE_MouseOut);
		private clsEPEvent eMouseClick = new clsEPEvent(IDE_Click);
		private clsEPEvent eMouseDblClick = new clsEPEvent(IDE_DblClick);
		private clsEPEvent eDownloaded = new clsEPEvent(IDE_Downloaded);
		private clsEPEvent eAllDownloaded = new clsEPEvent(IDE_AllDownloaded);
		private clsEPEvent eUploaded = new clsEPEvent(IDE_Uploaded);
		private clsEPEvent eAllUploaded = new clsEPEvent(IDE_AllUploaded);
		private clsEPEvent eSelChange = new clsEPEvent(IDE_SelectChange);
		private clsEPEvent eSelFile = new clsEPEvent(IDE_SelectFile);
		private clsEPEvent eSelFolder = new clsEPEvent(IDE_SelectFolder);
		//New Events For DragDrop
		//
		private clsEPEvent eDragEnter = new clsEPEvent( IDE_DragEnter );
		private clsEPEvent eDragOver = new clsEPEvent( IDE_DragOver );
		private clsEPEvent eDragLeave = new clsEPEvent( IDE_DragLeave );
		private clsEPEvent eDragDrop = new clsEPEvent( IDE_DragDrop );
		//Drag/drop me.
		private clsEPEvent eDropMe = new clsEPEvent( IDE_DropMe );

		//Key press
		private KeyEvents emKeyPress = new KeyEvents( IDE_KeyPress );

		// to make the override method control loadding
		private bool bLoaded = false;

		/// <summary>
		/// IDE_START is a constant, so the IDE_ values above can use it even though it is declared
		/// here.
		/// </summary>
		private const int IDE_START = 100;
		/// <summary>
		/// Dirty flag behind Changed. It only changes outside run mode.
		/// </summary>
		private bool bDirty = false;

		/// <summary>
		/// Shared UI text tables, created once in InitUIRes and returned by GetUITexts. Lookups
		/// pass these tables together with an index to the application's UI text service.
		/// </summary>
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;
		//
		private string[] sFiles;
		/// <summary>
		/// This and the field above hold the file and folder names from the last successful
		/// listing. Both are null until a listing succeeds.
		/// </summary>
		private string[] sFolders;
		//
		//Drag/Drop support
		private Rectangle dragBoxFromMouseDown = Rectangle.Empty;
		/// <summary>
		/// These cursors are loaded from the DragCursor and NoDropCursor files each time a drag
		/// starts. UsecustomerCursor records whether both loaded, and OnGiveFeedback only uses them
		/// when it is true.
		/// </summary>
		private Cursor MyNoDropCursor = null;
		private Cursor MyNormalCursor = null;
		private bool UsecustomerCursor = true;

		/// <summary>
		/// Set when DragEnter accepts the data and cleared on drop or leave. DragLeave is only
		/// raised to the host while it is set.
		/// </summary>
		private bool bDragEnter = false;
		private Point screenOffset;
		//End of Drag/Drop support

		//
		private static string TYPENAME = "FTP";

		private static string sDesc = "Allows using an FTP client to upload/download files and browes folders.";

		/// <summary>
		/// Must match the number of EventNames entries and EPevents slots (0 to 21). It bounds the
		/// UI event tables and EventIDtoIndex.
		/// </summary>
		private static short eventCount = 22;
		
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];

		private static Image DefImg;
		/// <summary>
		/// Method definitions are static and shared by every instance. getMethod rebinds their
		/// owner to the calling instance each time it hands one out.
		/// </summary>
		private static clsMethod[] objMethods = new clsMethod[ MethodCount ];
		/// <summary>
		/// Each instance has its own descriptors, indexed by the ID_ constants. They hold the
		/// stored value of every property.
		/// </summary>
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

		private static string[] PROPNames = new string[ PropertyCount ];
		
		private static string[] PROPDescs = new string[ PropertyCount ];

		//

		static EPFTP()
		{
			// Static field initializers have already allocated the name arrays and objMethods by
			// this point. The calls below fill them and then build the UI tables from them.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EPFTP));
			DefImg = (System.Drawing.Image)(resources.GetObject("DefImg"));
			imgFolder = (System.Drawing.Image)(resources.GetObject("imgFolder"));
			imgFile = (System.Drawing.Image)(resources.GetObject("imgFile"));
			imgUp = (System.Drawing.Image)(resources.GetObject("imgUp"));
			// The order matters: InitUIRes copies names from PROPNames, EventNames and objMethods,
			// so both init methods must run first or it would read nulls.
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		/// <summary>
		/// Both this constructor and the serialization constructor go through Init, so descriptors,
		/// events and columns are built the same way.
		/// </summary>
		public EPFTP()
		{
			Init();
		}
		private void Init()
		{
			// Property descriptors and event objects are created before the columns, because the
			// rest of the class assumes propDescs and EPevents are filled.
			initPropertyTypes();
			initEvents();
			
			// The image order sets the meaning of image indexes 0 (folder), 1 (file) and 2 (up)
			// used throughout the list logic.
			this.imgLstIcons = new System.Windows.Forms.ImageList();
			imgLstIcons.Images.Add( imgFolder );
			imgLstIcons.Images.Add( imgFile );
			imgLstIcons.Images.Add( imgUp );

			this.colIcon = new System.Windows.Forms.ColumnHeader();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colSize = new System.Windows.Forms.ColumnHeader();
			this.colTime = new System.Windows.Forms.ColumnHeader();

			this.colIcon.Text = "";
			this.colIcon.Width = 30;
			this.colName.Text = "Name";
			this.colName.Width = nNameSize;
			this.colSize.Text = "Size";
			this.colSize.Width = nSizeSize;
			this.colTime.Text = "Datetime";
			// The Datetime column takes the width left over after the other columns. For a control
			// 400 pixels wide: 400 - 89 - 78 - 30 = 203. If nothing is left, it falls back to 10.
			int ntmp = this.Width - nNameSize - nSizeSize - colIcon.Width;
			if( ntmp < 1 )
			{
				this.colTime.Width = 10;
			}
			else
			{
				this.colTime.Width = ntmp;
			}
			this.Columns.AddRange( new ColumnHeader[] {
														  this.colIcon,
														  this.colName,
														  this.colSize,
														  this.colTime} );
			// Full-row selection in Details view lets a click anywhere on a row select it.
			// HideSelection false keeps the selection visible when focus moves away.
			this.FullRowSelect = true;
			this.HideSelection = false;
			this.SmallImageList = imgLstIcons;
			this.View = System.Windows.Forms.View.Details;
			
		}
		#region IPerformer Members

		public string StaticParentCategory
		{
			get
			{
				// No parent category is reported for this control type.
				return "";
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

		public string StaticCategory
		{
			get
			{
				// Reads index 1 of the shared control-type text table held by ep.objCtrlTypes.
				return clsAppGlobals.objUIText.GetText( ep.objCtrlTypes, 1 );
			}
		}

		public string StaticTypeName
		{
			get
			{
				// The getter returns text from the objUIType table, which InitUIRes seeded from
				// TYPENAME. The setter changes only the static field.
				return clsAppGlobals.objUIText.GetText( objUIType, 0 );
			}
			set
			{
				EPFTP.TYPENAME = value;
			}
		}

		public Image ImageIcon
		{
			get
			{
				// A per-instance icon, if set, takes priority over the shared default resource
				// image.
				if( instImg != null )
				{
					return instImg;
				}
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		public string StaticDescription
		{
			get
			{
				return clsAppGlobals.objUIText.GetText( objUIType, 1 );
			}
			set
			{
				EPFTP.sDesc = value;
			}
		}

		public string InstanceName
		{
			get
			{
				// The name is stored in the Name property descriptor; a null value reads as an
				// empty string.
				object o = this.propDescs[ID_Name].objProperty.getCoreValue();
				if( o == null )
				{
					return "";
				}
				return o.ToString();
			}
			set
			{
				this.propDescs[ID_Name].objProperty.setProperty( value );
				// Renaming marks the performer dirty, though Changed only records this outside run
				// mode.
				Changed = true;
			}
		}
		private static void InitUIRes()
		{
			// Each table is built from a count, CatID, the type name, a numeric base and a
			// caption. Its defaults are then filled by index, so index i of a table matches ID i.
			objUIType = new clsUIMessages( (ushort)2, CatID, TYPENAME, 0, TYPENAME );
			//
			objUIType.SetDefault( 0, TYPENAME );
			objUIType.SetDefault( 1, sDesc );
			//
			objUIProperty = new clsUIMessages( (ushort)PropertyCount , CatID, TYPENAME, 100, "Properties" );
			objUIPropertyDesc = new clsUIMessages( (ushort)PropertyCount , CatID, TYPENAME, 300, "Property descriptions" );
			// Property names and descriptions are copied for all 38 IDs. Both arrays must be fully
			// filled by initPropertyNames before this runs.
			for( ushort i = 0; i < PropertyCount; i++ )
			{
				objUIProperty.SetDefault( i, PROPNames[i] );
				objUIPropertyDesc.SetDefault( i, PROPDescs[i] );
			}
			//Events
			//
			objUIEvent = new clsUIMessages( (ushort)eventCount, CatID, TYPENAME, 600, "Events" );
			objUIEventDesc = new clsUIMessages( (ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions" );
			//
			for( ushort i = 0; i < eventCount; i++ )
			{
				objUIEvent.SetDefault( i, EventNames[i] );
				objUIEventDesc.SetDefault( i, EventDescs[i] );
			}
			//
			objUIMethod = new clsUIMessages( MethodCount, CatID, TYPENAME, 1000, "Method" );
			objUIMethodDesc = new clsUIMessages( MethodCount, CatID, TYPENAME, 1200, "Method descriptions" );
			//
			for( ushort i = 0; i < MethodCount; i++ )
			{
				// Reads every objMethods slot, so all 20 method definitions must exist by now;
				// initMethodEventNames fills each one.
				objUIMethod.SetDefault( i, objMethods[i].MethodName );
				objUIMethodDesc.SetDefault( i, objMethods[i].MethodDesc );
			}
		}

		public IUIText[] GetUITexts()
		{
			// The seven tables are returned in a fixed order: type, properties, property
			// descriptions, events, event descriptions, methods, method descriptions.
			IUIText[] objects = new IUIText[7];
			objects[0] = objUIType;
			objects[1] = objUIProperty;
			objects[2] = objUIPropertyDesc;
			objects[3] = objUIEvent;
			objects[4] = objUIEventDesc;
			objects[5] = objUIMethod;
			objects[6] = objUIMethodDesc;
			return objects;
		}

		#endregion

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The shared serializer stores the performer data first. Then the current column
			// widths are copied into the fields, so any resizing done by the user is saved as
			// well.
			clsPerformerSerializer CPS = new clsPerformerSerializer(this);
			CPS.Save( info, context );
			// Capturing the widths here keeps nNameSize and nSizeSize in step with the columns at
			// save time.
			nNameSize = this.colName.Width;
			nSizeSize = this.colSize.Width;
			info.AddValue( "NameSize", nNameSize );
			info.AddValue( "SizeSize", nSizeSize );
		}
		protected EPFTP(SerializationInfo info, StreamingContext context)
		{
			// Init runs before loading, so the descriptors exist for the serializer to fill. It
			// lays out the columns with the default widths.
			Init();
			clsPerformerSerializer CPS = new clsPerformerSerializer(this);
			CPS.Load( info, context );
			// The saved widths are only read here. They reach the columns later, in OnDeserialize.
			nNameSize = info.GetInt32( "NameSize" );
			nSizeSize = info.GetInt32( "SizeSize" );
		}

		#endregion

		private static void initMethodEventNames()
		{
			// Event names and descriptions are stored by event list index. The order must match
			// the EPevents slots set in initEvents and the mapping in EventIDtoIndex.
			EventNames[0] ="MouseDown";
			EventDescs[0] = "Mouse key pressed";
			//
			EventNames[1] ="MouseMove";
			EventDescs[1] = "Mouse moving";
			//
			EventNames[2] ="MouseUp";
			EventDescs[2] = "Mouse key released";
			//
			EventNames[3] ="KeyDown";
			EventDescs[3] = "Key pressed";
			//
			EventNames[4] ="KeyUp";
			EventDescs[4] = "Key released";
			//
			EventNames[5] = "MouseEnter";
			EventDescs[5] = "Mouse enters the object";
			//
			EventNames[6] = "MouseLeave";
			EventDescs[6] = "Mouse leaves the object";
			//
			EventNames[7] = "Click";
			EventDescs[7] = "Mouse click";
			//
			EventNames[8] = "DoubleClick";
			EventDescs[8] = "Mouse double click";
			//
			//FTP Events.
			EventNames[9] = "Downloaded";
			EventDescs[9] = "It occurs when a file download is completed.";
			EventNames[10] = "AllDownloaded";
			EventDescs[10] = "It occurs when DownloadAll action is completed.";

			EventNames[11] = "Uploaded";
			EventDescs[11] = "It occurs when a file upload is completed.";
			EventNames[12] = "AllUploaded";
			EventDescs[12] = "It occurs when UploadAll action is completed.";
			
			EventNames[13] = "SelectChange";
			EventDescs[13] = "It occurs when the user selects another item in the list. If a file is selected, the SelectedFile property will give you the file name selected. If a folder is selected, the property SelectedFolder will give you the name of the folder selected.";

			EventNames[14] = "SelectFile";
			EventDescs[14] = "It occurs when the user selects another file in the list. The SelectedFile property will give you the file name selected. It happens before SelectChange event.";

			EventNames[15] = "SelectFolder";
			EventDescs[15] = "It occurs when the user selects another folder in the list. The property SelectedFolder will give you the name of the folder selected. It happens before SelectChange event.";

			EventNames[16] = "DragEnter";
			EventDescs[16] = "Occurs when an object is dragged into the performer's bounds.";
		
			EventNames[17] = "DragOver";
			EventDescs[17] = "Occurs when an object is dragged over the performer's bounds.";

			EventNames[18] = "DragLeave";
			EventDescs[18] = "Occurs when an object is dragged out of the performer's bounds.";

			EventNames[19] = "DragDrop";
			EventDescs[19] = "Occurs when a drag-and-drop operation is completed and data is dropped to the performer.";

			EventNames[20] = "DropMe";
			EventDescs[20] = "Occurs when a drag-and-drop operation is completed and this performer is dropped to somewhere.";

			EventNames[21] = "KeyPress";
			EventDescs[21] = "Occurs when a keyboard key is pressed. Each key is one event. You may assign actions to each key.";
			
			//
			//
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			// Parameter 0 of SetProp picks one of this performer's properties. bRestrictToOwner
			// limits the choice to this owner, and in-place editing is turned off.
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change" );
			// nAttributes is set to 2 on this descriptor; DO expects the chosen value as a
			// clsPerformerProp.
			clsPropPerformerPropDesc PPPDesc = new clsPropPerformerPropDesc();
			PPPDesc.bRestrictToOwner = true;
			PPPDesc.nAttributes = 2;
			PPPDesc.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType( 0, PPPDesc );
			objMethods[IDM_SetProp].setParamDesc( 1, "Value", "The value to set the property to" );
			objMethods[IDM_SetProp].setParameterType( 1, new clsPropertyDesc() );
			//
			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", 
				"Assign actions to an event.", IDM_AssignActs, 2 );
			objMethods[IDM_AssignActs].setParamDesc( 0, 
				"Event", 
				"The event to assign the actions to." );
			// The event parameter starts out pointing at the Downloaded event of a placeholder
			// performer with control and page ID 0.
			clsEventID evtID = new clsEventID();
			clsPerformer tmpPerf = new clsPerformer();
			tmpPerf.ControlID = 0;
			tmpPerf.PageID = 0;
			evtID.EventID = IDE_Downloaded;
			evtID.EventOwner = tmpPerf;
			clsPropEventDesc PED = new clsPropEventDesc( 0, false, evtID );
			PED.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType( 0, PED );
			objMethods[IDM_AssignActs].setParamDesc( 1, "Actions", "The action(s) to be assigned to the event." );
			objMethods[IDM_AssignActs].setParameterType( 1, new clsPropActionsDesc(1, false, null));
			//
			
			objMethods[IDM_Connect] = new clsMethod("Connect", 
				"Connect to the FTP server.", IDM_Connect, 0 );

			objMethods[IDM_Disconnect] = new clsMethod("Disconnect", 
				"Disconnect from the FTP server.", IDM_Disconnect, 0 );

			objMethods[IDM_ChangDir] = new clsMethod("ChangeFolder", 
				"Change to another folder on the FTP server.", IDM_ChangDir, 1 );
			objMethods[IDM_ChangDir].setParamDesc( 0, "Folder", "The folder to change to." );
			// Single string parameters are described with an empty-string default; DO converts
			// each one with clsProperty.ToString.
			objMethods[IDM_ChangDir].setParameterType( 0, new clsPropertyDesc(0, false, "") );

			objMethods[IDM_Download] = new clsMethod("Download", 
				"Start download the specified file from the FTP server.", IDM_Download, 1 );
			objMethods[IDM_Download].setParamDesc( 0, "Filename", "The name of the file to download." );
			objMethods[IDM_Download].setParameterType( 0, new clsPropertyDesc(0, false, "") );

			objMethods[IDM_DownloadAll] = new clsMethod("DownloadAll", 
				"Start download all files from the FTP server.", IDM_DownloadAll, 0 );

			objMethods[IDM_Upload] = new clsMethod("Upload", 
				"Upload a file to the FTP server.", IDM_Upload, 1 );
			objMethods[IDM_Upload].setParamDesc( 0, "Filename", "The name and path of the file to upload." );
			objMethods[IDM_Upload].setParameterType( 0, new clsPropertyDesc(0, false, "") );

			objMethods[IDM_UploadAll] = new clsMethod("UploadAll", 
				"Upload all files in a local folder to the FTP server.", IDM_UploadAll, 2 );
			objMethods[IDM_UploadAll].setParamDesc( 0, "Folder", "The name of the folder all files to upload." );
			objMethods[IDM_UploadAll].setParameterType( 0, new clsPropertyDesc(0, false, "") );
			objMethods[IDM_UploadAll].setParamDesc( 1, "Filter", "The file filter. If it is empty, all files will be uploaded." );
			objMethods[IDM_UploadAll].setParameterType( 1, new clsPropertyDesc(0, false, "") );

			objMethods[IDM_Delete] = new clsMethod("Delete", 
				"Delete the file from the FTP server.", IDM_Delete, 1 );
			objMethods[IDM_Delete].setParamDesc( 0, "Filename", "The name of the file to be deleted from the FTP server." );
			objMethods[IDM_Delete].setParameterType( 0, new clsPropertyDesc(0, false, "") );

			objMethods[IDM_Cancel] = new clsMethod("Cancel", 
				"Cancel all download/upload operations.", IDM_Cancel, 0 );

			objMethods[IDM_Refresh] = new clsMethod("Refresh", 
				"Reload file list from the FTP server.", IDM_Refresh, 0 );

			objMethods[IDM_SeledFiles] = new clsMethod("SelectedFiles", 
				"Get all the selected file names into an Array performer.", IDM_SeledFiles, 1 );
			objMethods[IDM_SeledFiles].setParamDesc( 0, "Array", "The Array performer to hold the selected file names." );
			// The four Array methods take a performer parameter restricted to IEPArray
			// implementations. DO then looks for the array through the performer's Owner.
			clsPropPerformerDesc PPD = new clsPropPerformerDesc( 0, false, null );
			PPD.tpPerformer = typeof( IEPArray );
			objMethods[IDM_SeledFiles].setParameterType( 0, PPD );

			objMethods[IDM_SeledDirs] = new clsMethod("SelectedFolders", 
				"Get all the selected sub-folder names into an Array performer.", IDM_SeledDirs, 1 );
			objMethods[IDM_SeledDirs].setParamDesc( 0, "Array", "The Array performer to hold the selected sub-folder names." );
			PPD = new clsPropPerformerDesc( 0, false, null );
			PPD.tpPerformer = typeof( IEPArray );
			objMethods[IDM_SeledDirs].setParameterType( 0, PPD );

			objMethods[IDM_AllFiles] = new clsMethod("AllFiles", 
				"Get all the file names into an Array performer.", IDM_AllFiles, 1 );
			objMethods[IDM_AllFiles].setParamDesc( 0, "Array", "The Array performer to hold all the file names." );
			PPD = new clsPropPerformerDesc( 0, false, null );
			PPD.tpPerformer = typeof( IEPArray );
			objMethods[IDM_AllFiles].setParameterType( 0, PPD );

			objMethods[IDM_AllDirs] = new clsMethod("AllFolders", 
				"Get all the sub-folder names into an Array performer.", IDM_AllDirs, 1 );
			objMethods[IDM_AllDirs].setParamDesc( 0, "Array", "The Array performer to hold all the sub-folder names." );
			PPD = new clsPropPerformerDesc( 0, false, null );
			PPD.tpPerformer = typeof( IEPArray );
			objMethods[IDM_AllDirs].setParameterType( 0, PPD );

			objMethods[IDM_GoUp] = new clsMethod("Go up", 
				"Go to the parent folder.", IDM_GoUp, 0 );

			objMethods[IDM_CreateDir] = new clsMethod("CreateFolder", 
				"Create a folder on the FTP server.", IDM_CreateDir, 1 );
			objMethods[IDM_CreateDir].setParamDesc(0, "Folder", "The folder to create." );
			objMethods[IDM_CreateDir].setParameterType(0, new clsPropertyDesc( 0, false, "") );

			objMethods[IDM_DelDir] = new clsMethod("RemoveFolder", 
				"Remove a folder from the FTP server.", IDM_DelDir, 1 );
			objMethods[IDM_DelDir].setParamDesc(0, "Folder", "The folder to be removed." );
			objMethods[IDM_DelDir].setParameterType(0, new clsPropertyDesc( 0, false, "") );

			objMethods[IDM_BringUp] = new clsMethod("BringToFront", 
				"Bring this control to the front of all other controls.", IDM_BringUp, 0 );

		}

		public static int EventIDtoIndex(int ID)
		{
			// Maps an event ID to its list index. IDs 0 to 4 map to themselves; IDs 100 and up are
			// offset so that IDE_MouseIn lands on index 5. Anything outside 0 to 21 returns -1.
			int index = -1;
			switch( ID )
			{
				case 0: //MouseDown
					index = 0;
					break;
				case 1: //MouseMove
					index = 1;
					break;
				case 2: //MouseUp
					index = 2;
					break;
				case 3: //KeyDown
					index = 3;
					break;
				case 4: //KeyUp
					index = 4;
					break;
				default:
					// Example: IDE_Downloaded is 104, and 104 - 100 + 5 = 9, which is the
					// "Downloaded" slot. ID 117 gives 22, which is out of range, so it returns -1.
					index = ID - IDE_MouseIn + 5;
					if ( index < 0 || index >= eventCount )
						index = -1;
					break;
			};

			return index;
		}

		private void initEvents()
		{
			//
			
			EPevents[0] = eMouseDown;
			EPevents[1] = eMouseMove;
			EPevents[2] = eMouseUp;
			//
			EPevents[3] = eKeyDown;
			EPevents[4] = eKeyUp;
			EPevents[5] = eMouseEnter;
			EPevents[6] = eMouseLeave;
			EPevents[7] = eMouseClick;
			EPevents[8] = eMouseDblClick;
			//
			
			EPevents[9] = eDownloaded;
			EPevents[10] = eAllDownloaded;
			EPevents[11] = eUploaded;
			EPevents[12] = eAllUploaded;
			EPevents[13] = eSelChange;
			EPevents[14] = eSelFile;
			EPevents[15] = eSelFolder;
			//
			EPevents[16] = eDragEnter;
			EPevents[17] = eDragOver;
			EPevents[18] = eDragLeave;
			EPevents[19] = eDragDrop;
			EPevents[20] = eDropMe;
			EPevents[21] = emKeyPress;
			// Per-key events use IDs from 1000 up: the key code is added to this base.
			// getEventNameByID, getEventDescByID and getEventByID subtract it again.
			emKeyPress.BaseEventID = 1000;
			//
			#region mouse and key event handlers
			this.MouseDown += new MouseEventHandler( eMouseDown.epMouseHandler ); 
			// Mouse and click events are forwarded straight from the control's own events.
			// Keyboard events are raised from the OnKeyDown and OnKeyUp overrides instead.
			this.MouseMove += new MouseEventHandler( eMouseMove.epMouseHandler );
			this.MouseUp += new MouseEventHandler( eMouseUp.epMouseHandler );

			// keyboard events are treated separately in OnKeyDown, OnKeyUp

			this.MouseEnter += new EventHandler( eMouseEnter.epHandler );
			this.MouseLeave += new EventHandler( eMouseLeave.epHandler );
			this.Click += new EventHandler( eMouseClick.epHandler );
			this.DoubleClick += new EventHandler( eMouseDblClick.epHandler );
			#endregion

			//
		}
		#region Key event handling

		protected override void OnKeyDown( KeyEventArgs e )
		{
			// Every key-down raises KeyDown, then the general KeyPress event. If an event has been
			// created for this particular key, that event fires as well.
			base.OnKeyDown (e);
			eKeyDown.epKeyHandler( this, e ); // keydown

			emKeyPress.epHandler( this, e );  // keypress

			// fire a specific key event, too
			IEvent evt = emKeyPress.GetKeyEventForFiring(e.KeyCode);

			// GetKeyEventForFiring returns null when no event exists for the key code, so
			// unassigned keys only raise the two general events.
			if(evt != null)
			{
				// The key-specific event receives the key code and the Alt, Control and Shift
				// states as parameters 0 to 3, plus the original event args.
				EPKeyEventArgs param = new EPKeyEventArgs();
				param.setParameter(0, e.KeyCode);
				param.setParameter(1, e.Alt);
				param.setParameter(2, e.Control);
				param.setParameter(3, e.Shift);
				param.e = e;
				evt.getBaseEvent().FireEvent(this, param);
			}
		}

		protected override void OnKeyUp( KeyEventArgs e )
		{
			base.OnKeyUp (e);
			eKeyUp.epKeyHandler( this, e ); // keyup
		}

		#endregion

		public void SetEventObject( int index, IEvent ev )
		{
			// Replaces the event object in a slot, for example after the host loads saved event
			// bindings.
			EPevents[index] = ev;
			//
		}

		public IEvent getEventByIndex(int Index)
		{
			// Indexes outside 0 to 21 return null rather than throwing.
			if( Index >= 0 && Index < eventCount )
			{
				return EPevents[Index];
			}
			return null;
		}

		public clsMethod getMethod(int index)
		{
			if( index >= 0 && index < MethodCount )
			{
				// The static method object is rebound to this instance, including each parameter
				// type, so whichever instance called last is its owner.
				objMethods[index].owner = this;
				for( int i = 0; i < objMethods[index].ParamCount; i++ )
				{
					objMethods[index].getParameterType(i).SetOwner( this );
				}
				// Name and description are refreshed from the UI text tables on every call, so the
				// current language's text is used.
				objMethods[index].SetDescription( 
					clsAppGlobals.objUIText.GetText( objUIMethod, (ushort)index),
					clsAppGlobals.objUIText.GetText( objUIMethodDesc, (ushort)index) );
				return objMethods[index];
			}
			return null;
		}

		public void OnModeChange(bool bRun)
		{
			
		}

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

		public void OnDeserialize()
		{
			try
			{
				// Replays every stored property except Name (which starts at index 0) into the
				// control. A failure on one property stops the loop, and the exception is
				// swallowed.
				bool o = false;
				//
				for( int i = ID_Left; i < PropertyCount; i++ )
				{
					((IProperties)this).OnPropertyChange( i, null, ref o );
				}
			}
			catch
			{
			
			}
			// bLoaded is set only after the replay, so ZOrder changes during the replay do not ask
			// the form to reorder its controls.
			bLoaded = true;
			//Adjust the listview columns
			try
			{
				// The deserialized widths are applied here, because Init laid the columns out
				// before they were read. The Datetime column is recomputed as in Init.
				colName.Width = nNameSize;
				colSize.Width = nSizeSize;
				int ntmp = this.Width - nNameSize - nSizeSize - colIcon.Width;
				if( ntmp < 1 )
				{
					this.colTime.Width = 10;
				}
				else
				{
					this.colTime.Width = ntmp;
				}
			}
			catch
			{
			}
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

		public string getEventNameByID(int eventID)
		{
			// IDs at or above 1000 are per-key events, named from the key code; for example ID
			// 1000 plus a key's code names that key.
			if ( eventID >= emKeyPress.BaseEventID )
				return KeyEvents.GetKeyNameByKeyCode( eventID - this.emKeyPress.BaseEventID );

			// Other IDs go through EventIDtoIndex. Unknown IDs return an empty string.
			int index = EventIDtoIndex( eventID );

			if ( index >= 0 && index < EventNames.Length)
				return clsAppGlobals.objUIText.GetText( objUIEvent, (ushort)index );

			return "";
		}

		public void OnClosing()
		{
			// When the host closes the performer, an open connection is ended.
			if( this.objFTP.Connected )
			{
				objFTP.Disconnect();
			}
		}

		public void OnLanguageChange()
		{
		}

		public string getEventDescByID(int eventID)
		{
			if ( eventID >= emKeyPress.BaseEventID )
				return KeyEvents.GetKeyDescriptionByKeyCode( eventID - this.emKeyPress.BaseEventID );

			int index = EventIDtoIndex( eventID );

			if ( index >= 0 && index < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText( objUIEventDesc, (ushort)index );

			return "";
		}

		public void OnSetMethodParameter(clsMethod Method)
		{
			
		}

		public object getRunData(string dataName)
		{
			return null;
		}

		public void setDefault()
		{
			// Reads the current name through the Iepid interface and writes it back into the Name
			// descriptor, then marks the performer as loaded.
			string sName = ((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty( sName );
			bLoaded = true;
		}

		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			// Always returns Retry without showing any dialog.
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
			// Per-key IDs are turned into a Keys value and looked up on the KeyPress event; all
			// other IDs go through the index table and may return null.
			if ( eventID >= emKeyPress.BaseEventID && eventID < EP_inst.EPTYPE_LegacyEnd )
				return emKeyPress.GetKeyEvent((Keys)(eventID - this.emKeyPress.BaseEventID));
			else
				return getEventByIndex( EventIDtoIndex( eventID ) );
		}

		public int getMethodCount()
		{
			return MethodCount;
		}

		public void DO(clsAction objAction, object sender, 
			EPSTDEventArgs e)
		{
			// Any exception thrown by an action is passed to the application's exception notifier
			// instead of escaping to the caller.
			try
			{
				switch( objAction.nMethodID )
				{
					case IDM_SetProp: //SetProp
					{
						clsPropPerformerProp PP = objAction.methodParams[0] 
							as clsPropPerformerProp;
						// Parameter 0 must be a clsPropPerformerProp whose value is a
						// clsPerformerProp. The value from parameter 1 is read with the property's
						// AdditionalID, so multi-valued properties get the right key.
						clsPerformerProp PerfProp = objAction.methodParams[0].getValue() 
							as clsPerformerProp;
						if( PerfProp != null && PP != null )
						{
							((IProperties)this).setProperty( PerfProp.PropertyID, PerfProp.AdditionalID, 
								objAction.methodParams[1].getCoreValue( PerfProp.AdditionalID ) );
						}
					}
						break;
					case IDM_AssignActs: //AssignActions
					{
						// Both the event ID and the action list must have the expected types, and
						// the application must provide a task loader. If any of them is missing,
						// nothing is assigned.
						clsEventID EvtID = objAction.methodParams[0].getCoreValue() 
							as clsEventID;
						if( EvtID != null )
						{
							clsPerformerActions Acts = objAction.methodParams[1].getCoreValue() 
								as clsPerformerActions;
							if( Acts != null )
							{
								IEvent evt = this.getEventByID( EvtID.EventID );
								if( evt != null && clsAppGlobals.OnLoadEventHandler != null )
								{
									// The loader is called with the inverted bIsTask flag and the
									// action ID, and the returned task is attached to the target
									// event.
									clsTask objTask = clsAppGlobals.OnLoadEventHandler( !Acts.bIsTask, Acts.ActionID );
									evt.getBaseEvent().setTask( objTask );
								}
							}
						}
					}
						break;
					case IDM_Connect: //Connect
						// Connect does nothing when already connected. While it runs, both the
						// form and the control show the wait cursor.
						if( !this.objFTP.Connected )
						{
							// Every long-running method repeats this pattern: remember the form's
							// cursor, show the wait cursor, do the work, set the control cursor
							// from the Cursor property, then restore the form's cursor or fall
							// back to the default.
							Form frm = this.FindForm();
							Cursor OriginalCursor = null;
							if( frm != null )
							{
								OriginalCursor = frm.Cursor;
								frm.Cursor = Cursors.WaitCursor;
							}
							this.Cursor = Cursors.WaitCursor;
							//
							string sServer = CyvoLix.clsProperty.ToString( propDescs[ID_ServerName].objProperty.getCoreValue() );
							string sUser = CyvoLix.clsProperty.ToString( propDescs[ID_UserName].objProperty.getCoreValue() );
							string sPassword = CyvoLix.clsProperty.ToString( propDescs[ID_Password].objProperty.getCoreValue() );
							string sAccount = CyvoLix.clsProperty.ToString( propDescs[ID_Account].objProperty.getCoreValue() );
							//
							objFTP.Account = sAccount;
							// The account is set on the client before connecting. The fourth
							// argument is passed as an empty string.
							bool o = objFTP.Connect( sServer, sUser, sPassword, "" );
							propDescs[ID_Connected].objProperty.setProperty( o );
							if( o )
							{
								reloadFiles();
							}
							else
							{
								propDescs[ID_LastError].objProperty.setProperty( objFTP.LastErrorMsg );
							}
							// The control cursor comes back from the Cursor property rather than
							// from a saved value, so a null property value gives the default
							// arrow.
							object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
							if( temp == null )
							{
								this.Cursor = Cursors.Default;
							}
							else
							{
								this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
							}
							if( frm != null )
							{
								if( OriginalCursor != null )
								{
									frm.Cursor = OriginalCursor;
								}
								else
								{
									frm.Cursor = Cursors.Default;
								}
							}
						}
						break;
					case IDM_Disconnect: //Disconnect
						if( this.objFTP.Connected )
						{
							objFTP.Disconnect();
							propDescs[ID_Connected].objProperty.setProperty( false );
							// The ClearItems property decides whether the rows are removed. The
							// cached name arrays keep the last listing either way.
							if( clsProperty.ToBool( propDescs[ID_ClearItems].objProperty.getCoreValue() ) )
							{
								this.Items.Clear();
							}
						}
						break;
					case IDM_ChangDir: //Change folder
						if( this.objFTP.Connected )
						{
							Form frm = this.FindForm();
							Cursor OldCursor = null;
							if( frm != null )
							{
								OldCursor = frm.Cursor;
								frm.Cursor = Cursors.WaitCursor;
							}
							this.Cursor = Cursors.WaitCursor;
							//
							string sDir = clsProperty.ToString( objAction.methodParams[0].getCoreValue() );
							// Uses the same path as double-clicking a folder, so ".." also goes to
							// the parent folder.
							changeFolder( sDir );
							//
							object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
							if( temp == null )
							{
								this.Cursor = Cursors.Default;
							}
							else
							{
								this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
							}
							//
							if( frm != null )
							{
								if( OldCursor != null )
								{
									frm.Cursor = OldCursor;
								}
								else
								{
									frm.Cursor = Cursors.Default;
								}
							}
						}
						break;
					case IDM_Download: //Download
						if( this.objFTP.Connected )
						{
							Form frm = this.FindForm();
							Cursor OldCursor = null;
							if( frm != null )
							{
								OldCursor = frm.Cursor;
								frm.Cursor = Cursors.WaitCursor;
							}
							this.Cursor = Cursors.WaitCursor;
							//
							string sFile = clsProperty.ToString( objAction.methodParams[0].getCoreValue() );
							download( sFile );
							//
							object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
							if( temp == null )
							{
								this.Cursor = Cursors.Default;
							}
							else
							{
								this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
							}
							//
							if( frm != null )
							{
								if( OldCursor != null )
								{
									frm.Cursor = OldCursor;
								}
								else
								{
									frm.Cursor = Cursors.Default;
								}
							}
						}
						break;
					case IDM_DownloadAll: //Download all files
						// Downloads every name cached by the last listing into LocalFolder. It
						// needs a successful listing and an open connection.
						if( sFiles != null && this.objFTP.Connected )
						{
							Form frm = this.FindForm();
							Cursor OldCursor = null;
							if( frm != null )
							{
								OldCursor = frm.Cursor;
								frm.Cursor = Cursors.WaitCursor;
							}
							this.Cursor = Cursors.WaitCursor;
							//
							string sDir = clsProperty.ToString( propDescs[ID_LocalDir].objProperty.getCoreValue() );
							// Same trailing-backslash trim as in download, done once for the whole
							// batch.
							if( sDir.Length > 0 && sDir[sDir.Length - 1] == '\\' )
							{
								sDir = sDir.Substring(0, sDir.Length - 1);
							}
							// Working stays true while the loop runs. Cancel is cleared at the
							// start, so a Cancel issued before this call does not stop the batch.
							propDescs[ID_Working].objProperty.setProperty( true );
							//Set bCancel to false. All download operations are allowed.
							bCancel = false;
							//Default Succeed value is true
							propDescs[ID_Succeed].objProperty.setProperty( true );
							for( int i = 0; i < sFiles.Length; i++ )
							{
								propDescs[ID_WorkFile].objProperty.setProperty( sFiles[i] );
								// Succeed starts as true and becomes false on the first failure.
								// It stays false even if later files succeed, and each failure
								// overwrites LastError.
								bool o = objFTP.DownloadFile( sDir, sFiles[i] );
								if( o )
								{
									eDownloaded.epHandler( this, new EventArgs() );
								}
								else
								{
									propDescs[ID_LastError].objProperty.setProperty( "Cannot download file from the FTP server. "
																				+ objFTP.LastErrorMsg );
									propDescs[ID_Succeed].objProperty.setProperty( false );
								}
								// Processing pending messages lets the UI stay responsive and lets
								// a Cancel action set bCancel between files. The check only
								// happens after the current file has finished.
								Application.DoEvents();
								if( bCancel )
								{
									break;
								}
							}
							// AllDownloaded fires even when the loop stopped because of Cancel.
							eAllDownloaded.epHandler( this, new EventArgs() );
							propDescs[ID_Working].objProperty.setProperty( false );
							object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
							if( temp == null )
							{
								this.Cursor = Cursors.Default;
							}
							else
							{
								this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
							}
							//
							if( frm != null )
							{
								if( OldCursor != null )
								{
									frm.Cursor = OldCursor;
								}
								else
								{
									frm.Cursor = Cursors.Default;
								}
							}
						}
						break;
					case IDM_Upload: //Upload file.
						if( this.objFTP.Connected )
						{
							// Uploads one local file named by full path. An empty name does
							// nothing, and no wait cursor is shown.
							string sFile = clsProperty.ToString( objAction.methodParams[0].getCoreValue() );
							if( sFile.Length > 0 )
							{
								Form frm = this.FindForm();
								Cursor OldCursor = null;
								if( frm != null )
								{
									OldCursor = frm.Cursor;
									frm.Cursor = Cursors.WaitCursor;
								}
								this.Cursor = Cursors.WaitCursor;
								//
								propDescs[ID_WorkFile].objProperty.setProperty( sFile );
								// Unlike download, no folder argument is passed; the client's
								// putFile decides where the file goes.
								bool o = objFTP.putFile( sFile );
								propDescs[ID_Succeed].objProperty.setProperty( o );
								if( !o )
								{
									propDescs[ID_LastError].objProperty.setProperty( "Cannot upload the file to the FTP server. "
																				+ objFTP.LastErrorMsg );
								}
								// Uploaded fires after every attempt, successful or not; Succeed
								// tells the two apart.
								eUploaded.epHandler( this, new EventArgs() );
								//
								object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
								if( temp == null )
								{
									this.Cursor = Cursors.Default;
								}
								else
								{
									this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
								}
								//
								if( frm != null )
								{
									if( OldCursor != null )
									{
										frm.Cursor = OldCursor;
									}
									else
									{
										frm.Cursor = Cursors.Default;
									}
								}
							}
						}
						break;
					case IDM_UploadAll: //Upload all files in a folder.
						if( this.objFTP.Connected )
						{
							// Uploads the files in one local folder that match the filter. An
							// empty folder name does nothing.
							string sDir = clsProperty.ToString( objAction.methodParams[0].getCoreValue() );
							if( sDir.Length > 0 )
							{
								Form frm = this.FindForm();
								Cursor OldCursor = null;
								if( frm != null )
								{
									OldCursor = frm.Cursor;
									frm.Cursor = Cursors.WaitCursor;
								}
								this.Cursor = Cursors.WaitCursor;
								//
								string sFilter = clsProperty.ToString( objAction.methodParams[1].getCoreValue() );
								// The folder is known to be non-empty here, so a trailing
								// backslash can be trimmed without an index error.
								if( sDir[ sDir.Length - 1 ] == '\\' )
								{
									sDir = sDir.Substring(0, sDir.Length - 1 );
								}
								//Upload
								{
									// If the folder does not exist, no upload runs and Working,
									// Succeed and the events are left as they were.
									if( System.IO.Directory.Exists( sDir ) )
									{
										if( sFilter.Length == 0 )
										{
										  sFilter = "*.*";
										}
										// Directory.GetFiles returns full paths from the top
										// folder only, not from subfolders. An empty filter
										// becomes "*.*", which matches every file.
										string[] sLocalFiles = System.IO.Directory.GetFiles( sDir, sFilter );
										if( sLocalFiles != null )
										{
											propDescs[ID_Working].objProperty.setProperty( true );
											//Set bCancel to false. All upload operations are allowed.
											bCancel = false;
											//Default Succeed value is true
											propDescs[ID_Succeed].objProperty.setProperty( true );
											//
											for( int i = 0; i < sLocalFiles.Length; i++ )
											{
												propDescs[ID_WorkFile].objProperty.setProperty( sLocalFiles[i] );
												bool o = objFTP.putFile( sLocalFiles[i] );
												if( o )
												{
													eUploaded.epHandler( this, new EventArgs() );
												}
												else
												{
													propDescs[ID_LastError].objProperty.setProperty( 
														"Cannot upload file to the FTP server. "
														+ objFTP.LastErrorMsg );
													propDescs[ID_Succeed].objProperty.setProperty( false );
												}
												Application.DoEvents();
												if( bCancel )
												{
													break;
												}
											}
											// AllUploaded fires after the loop ends, whether it
											// finished or was cancelled.
											eAllUploaded.epHandler( this, new EventArgs() );
											propDescs[ID_Working].objProperty.setProperty( false );
										}
									}
								}
								//
								object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
								if( temp == null )
								{
									this.Cursor = Cursors.Default;
								}
								else
								{
									this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
								}
								if( frm != null )
								{
									if( OldCursor != null )
									{
										frm.Cursor = OldCursor;
									}
									else
									{
										frm.Cursor = Cursors.Default;
									}
								}
							}
						}
						break;
					case IDM_Delete: //Delete
						if( this.objFTP.Connected )
						{
							string sFile = clsProperty.ToString( objAction.methodParams[0].getCoreValue() );
							if( sFile.Length > 0 )
							{
								Form frm = this.FindForm();
								Cursor OldCursor = null;
								if( frm != null )
								{
									OldCursor = frm.Cursor;
									frm.Cursor = Cursors.WaitCursor;
								}
								this.Cursor = Cursors.WaitCursor;
								//
								propDescs[ID_WorkFile].objProperty.setProperty( sFile );
								// WorkFile names the file being deleted. Succeed is set either
								// way; the list is not refreshed, so Refresh is needed to see the
								// change.
								if( objFTP.DeleteFile( sFile ) )
								{
									propDescs[ID_Succeed].objProperty.setProperty( true );
								}
								else
								{
									propDescs[ID_LastError].objProperty.setProperty( "Cannot delete the file from the FTP server. "
																				+ objFTP.LastErrorMsg );
									propDescs[ID_Succeed].objProperty.setProperty( false );
								}
								//
								object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
								if( temp == null )
								{
									this.Cursor = Cursors.Default;
								}
								else
								{
									this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
								}
								//
								if( frm != null )
								{
									if( OldCursor != null )
									{
										frm.Cursor = OldCursor;
									}
									else
									{
										frm.Cursor = Cursors.Default;
									}
								}
							}
						}
						break;
					case IDM_Cancel: //Cancel
						// Only sets the flag. The running DownloadAll or UploadAll loop checks it
						// after each file.
						bCancel = true;
						break;
					case IDM_Refresh: //Refresh
						{
							if( this.objFTP.Connected )
							{
								Form frm = this.FindForm();
								Cursor OldCursor = null;
								if( frm != null )
								{
									OldCursor = frm.Cursor;
									frm.Cursor = Cursors.WaitCursor;
								}
								// Refresh rebuilds the list from the server without changing
								// folder.
								this.Cursor = Cursors.WaitCursor;
								//
								reloadFiles();
								//
								object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
								if( temp == null )
								{
									this.Cursor = Cursors.Default;
								}
								else
								{
									this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
								}
								//
								if( frm != null )
								{
									if( OldCursor != null )
									{
										frm.Cursor = OldCursor;
									}
									else
									{
										frm.Cursor = Cursors.Default;
									}
								}
							}
						}
						break;
					case IDM_SeledFiles: //SelectedFiles
						{
							clsPerformer performer = objAction.methodParams[0].getCoreValue() as clsPerformer;
							if( performer != null )
							{
								IEPArray Theary = performer.Owner as IEPArray;
								if( Theary != null )
								{
									// The array is reset by passing null, then each selected row
									// with image index 1 (a file) is appended in selection order.
									Theary.MakeStringArray( null );
									if( this.SelectedItems != null )
									{
										for( int i = 0; i < this.SelectedItems.Count; i++ )
										{
											if( this.SelectedItems[i].ImageIndex == 1 )
											{
												Theary.AppendItem( this.SelectedItems[i].SubItems[1].Text );
											}
										}
									}
								}
							}
						}
						break;
					case IDM_SeledDirs: //SelectedFolders
						{
							clsPerformer performer = objAction.methodParams[0].getCoreValue() as clsPerformer;
							if( performer != null )
							{
								IEPArray Theary = performer.Owner as IEPArray;
								if( Theary != null )
								{
									Theary.MakeStringArray( null );
									if( this.SelectedItems != null )
									{
										for( int i = 0; i < this.SelectedItems.Count; i++ )
										{
											// Only image index 0 counts as a folder here, so the
											// ".." row (index 2) is never added to
											// SelectedFolders.
											if( this.SelectedItems[i].ImageIndex == 0 )
											{
												Theary.AppendItem( this.SelectedItems[i].SubItems[1].Text );
											}
										}
									}
								}
							}
						}
						break;
					case IDM_AllFiles: //All Files
						{
							clsPerformer performer = objAction.methodParams[0].getCoreValue() as clsPerformer;
							if( performer != null )
							{
								IEPArray Theary = performer.Owner as IEPArray;
								if( Theary != null )
								{
									// Copies the cached names from the last listing without
									// contacting the server. Before any listing this passes null.
									Theary.MakeStringArray( sFiles );
								}
							}
						}
						break;
					case IDM_AllDirs: //All Folders
						{
							clsPerformer performer = objAction.methodParams[0].getCoreValue() as clsPerformer;
							if( performer != null )
							{
								IEPArray Theary = performer.Owner as IEPArray;
								if( Theary != null )
								{
									Theary.MakeStringArray( sFolders );
								}
							}
						}
						break;
					case IDM_GoUp: //Go up
						{
							Form frm = this.FindForm();
							Cursor OldCursor = null;
							if( frm != null )
							{
								OldCursor = frm.Cursor;
								frm.Cursor = Cursors.WaitCursor;
							}
							// Go up does not check the connection itself; it relies on
							// changeFolder and the client to report the result.
							this.Cursor = Cursors.WaitCursor;
                                
							//
							changeFolder( ".." );
                                
							object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
							if( temp == null )
							{
								this.Cursor = Cursors.Default;
							}
							else
							{
								this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
							}
                                
							if( frm != null )
							{
								if( OldCursor != null )
								{
									frm.Cursor = OldCursor;
								}
								else
								{
									frm.Cursor = Cursors.Default;
								}
							}
							break;
						}
					case IDM_CreateDir: //Create folder on the FTP
						if( this.objFTP.Connected )
						{
							Form frm = this.FindForm();
							Cursor OldCursor = null;
							if( frm != null )
							{
								OldCursor = frm.Cursor;
								frm.Cursor = Cursors.WaitCursor;
							}
							this.Cursor = Cursors.WaitCursor;
							//
							string sDir = clsProperty.ToString( objAction.methodParams[0].getCoreValue() );
							// The list is not reloaded after creating or removing a folder; only
							// Succeed and LastError report the outcome.
							bool o = objFTP.CreateFolder( sDir );
							propDescs[ID_Succeed].objProperty.setProperty( o );
							if( !o )
							{
								propDescs[ID_LastError].objProperty.setProperty( "Cannot create the folder on the FTP server. "
																			+ objFTP.LastErrorMsg );
							}

							//
							object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
							if( temp == null )
							{
								this.Cursor = Cursors.Default;
							}
							else
							{
								this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
							}
							//
							if( frm != null )
							{
								if( OldCursor != null )
								{
									frm.Cursor = OldCursor;
								}
								else
								{
									frm.Cursor = Cursors.Default;
								}
							}
						}
						break;
					case IDM_DelDir: //Remove folder from the FTP
						if( this.objFTP.Connected )
						{
							Form frm = this.FindForm();
							Cursor OldCursor = null;
							if( frm != null )
							{
								OldCursor = frm.Cursor;
								frm.Cursor = Cursors.WaitCursor;
							}
							this.Cursor = Cursors.WaitCursor;
							//
							string sDir = clsProperty.ToString( objAction.methodParams[0].getCoreValue() );
							// Failure text goes to LastError with a fixed prefix, as with
							// CreateFolder.
							bool o = objFTP.RemoveFolder( sDir );
							propDescs[ID_Succeed].objProperty.setProperty( o );
							if( !o )
							{
								propDescs[ID_LastError].objProperty.setProperty( "Cannot delete the folder from the FTP server. "
																			+ objFTP.LastErrorMsg );
							}
							//
							object temp = propDescs[ID_Cursor].objProperty.getCoreValue();
							if( temp == null )
							{
								this.Cursor = Cursors.Default;
							}
							else
							{
								this.Cursor = clsPropCursor.ToEPCursor( temp ).cur;
							}
							//
							if( frm != null )
							{
								if( OldCursor != null )
								{
									frm.Cursor = OldCursor;
								}
								else
								{
									frm.Cursor = Cursors.Default;
								}
							}
						}
						break;
					case IDM_BringUp: //Bring me up
						this.BringToFront();
						break;
				}
			}
			catch( Exception exc )
			{
				// Failures from any method, including exceptions thrown by the FTP client, end up
				// here. Cursor restoration in the failing case is skipped.
				clsAppGlobals.NotifyException( this, exc );
			}
		}
        
		private static void initPropertyNames()
		{
			// Fills the default names and descriptions by property ID. InitUIRes copies them into
			// the localizable tables, and GetPropertyName and GetPropertyDesc read them from
			// there.
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";
			//
			PROPNames[ID_Left] = "Left";
			PROPDescs[ID_Left] = "Left side position";
			//
			PROPNames[ID_Top] = "Top";
			PROPDescs[ID_Top] = "Top side position";
			//
			PROPNames[ID_Width] = "Width";
			PROPDescs[ID_Width] = "Width";
			//
			PROPNames[ID_Height] = "Height";
			PROPDescs[ID_Height] = "Height";
			//
			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";
			//
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			//
			PROPNames[ID_TabOrder] = "TabOrder";
			PROPDescs[ID_TabOrder] = "Determines the order it gets focus when the user press TAB key.";
			//
			PROPNames[ID_Cursor] = "Cursor";
			PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the object";

			PROPNames[ID_Port] = "Port";
			PROPDescs[ID_Port] = "Port number for FTP. Usually it is 21.";

			PROPNames[ID_ServerName] = "FTP Server";
			PROPDescs[ID_ServerName] = "FTP Server name.";

			PROPNames[ID_Timeout] = "Timeout";
			PROPDescs[ID_Timeout] = "Timeout value for connecting to the FTP server.";

			PROPNames[ID_UserName] = "UserName";
			PROPDescs[ID_UserName] = "User name for logging into the FTP server.";

			PROPNames[ID_Password] = "Password";
			PROPDescs[ID_Password] = "Password for logging into the FTP server.";

			PROPNames[ID_Account] = "Account";
			PROPDescs[ID_Account] = "Account name for logging into the FTP server.";

			//
			PROPNames[ID_SrvFolder] = "ServerFolder";
			PROPDescs[ID_SrvFolder] = "Current folder name on the FTP server.";

			PROPNames[ID_Connected] = "Connected";
			PROPDescs[ID_Connected] = "Indicates if this performer is currently connected to the FTP server or not.";

			PROPNames[ID_LastError] = "LastError";
			PROPDescs[ID_LastError] = "Error message for the last FTP operation.";

			PROPNames[ID_Files] = "Files";
			PROPDescs[ID_Files] = "File names on the FTP server. To use this property, you need to assign an Array performer to it.";

			PROPNames[ID_Folders] = "Folders";
			PROPDescs[ID_Folders] = "Sub-folder names under the current folder on the FTP server. To use this property, you need to assign an Array performer to it.";

			//
			PROPNames[ID_LocalDir] = "LocalFolder";
			PROPDescs[ID_LocalDir] = "The local folder for saving files when downloading from the FTP server.";

			PROPNames[ID_WorkFile] = "WorkFile";
			PROPDescs[ID_WorkFile] = "The file name of the file being uploaded/downloaded.";

			PROPNames[ID_Working] = "Working";
			PROPDescs[ID_Working] = "If it is True, it indicates that a download/upload operation has not finished yet.";

			PROPNames[ID_Succeed] = "Succeed";
			PROPDescs[ID_Succeed] = "Indicates the last download/upload operation is OK or not.";

			PROPNames[ID_FileCount] = "FileCount";
			PROPDescs[ID_FileCount] = "The number of files in the current folder on the FTP server.";

			PROPNames[ID_DirCount] = "FolderCount";
			PROPDescs[ID_DirCount] = "The number of sub-folders in the current folder on the FTP server.";
			//
			PROPNames[ID_MultiSel] = "MultiSelect";
			PROPDescs[ID_MultiSel] = "Gets or sets a value indicating whether multiple items can be selected.";
			//
			PROPNames[ID_SelFile] = "SelectedFile";
			PROPDescs[ID_SelFile] = "The file name the user just selected in the list.";
			//
			PROPNames[ID_SelFolder] = "SelectedFolder";
			PROPDescs[ID_SelFolder] = "The folder name the user just selected in the list.";
			//
			PROPNames[ID_DblAct] = "DoubleClickAct";
			PROPDescs[ID_DblAct] = "If it is set to True, the user may double-click a folder name to go to that folder, and double-click a file name to download the file.";
			//
			PROPNames[ID_ClearItems] = "ClearItems";
			PROPDescs[ID_ClearItems] = "If it is set to True, the folder names and file names will be cleared from the list on disconnecting from the FTP server.";
			//
			PROPNames[ID_AllowDrop] = "AllowDrop";
			PROPDescs[ID_AllowDrop] = "Determines if the performer will receive drag-drop notifications and generate related events";
			//
			PROPNames[ID_DropTypes] = "DropTypes";
			PROPDescs[ID_DropTypes] = "It includes the data types this performer will accept when the data is dropped to it. A Drop event will be fired when an accepted data is dropped.";
			//
			PROPNames[ID_DropData] = "DropData";
			PROPDescs[ID_DropData] = "This is the data dragged over or dropped to this performer. You may only use this property in drag/drop events.";
			//
			PROPNames[ID_AllowDrag] = "AllowDrag";
			PROPDescs[ID_AllowDrag] = "Determines if the performer can be dragged. If it is true, hold down left mouse button and move the mouse will start dragging this performer.";
			//
			PROPNames[ID_DragCursor] = "DragCursor";
			PROPDescs[ID_DragCursor] = "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			//
			PROPNames[ID_NoDropCurs] = "NoDropCursor";
			PROPDescs[ID_NoDropCurs] = "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			//
			PROPNames[ID_ZOrder] = "Z-Order";
			PROPDescs[ID_ZOrder] = "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";
			//
		}

		private void initPropertyTypes()
		{
			// Name is read-only at run time and has nAttributes set to 1. The position, size,
			// visibility, tab order and cursor descriptors are constructed with true as the second
			// argument, while the FTP-specific descriptors use false.
			this.propDescs[ID_Name] = new clsPropertyDesc( ID_Name, false, "" );
			this.propDescs[ID_Name].bRuntimeReadOnly = true;
			this.propDescs[ID_Name].nAttributes = 1;

			this.propDescs[ID_Left] = new clsPropertyDesc(ID_Left, true, 0);
			this.propDescs[ID_Top] = new clsPropertyDesc(ID_Top, true, 0);
			this.propDescs[ID_Width] = new clsPropertyDesc(ID_Width, true, 0);
			this.propDescs[ID_Height] = new clsPropertyDesc(ID_Height, true, 0);
			this.propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, true, true);
			this.propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, true, true);
			this.propDescs[ID_TabOrder] = new clsPropertyDesc(ID_TabOrder, true, 0);
			this.propDescs[ID_Cursor] = new clsPropCursorDesc(ID_Cursor, true, new EPCursor());

			// Port starts at 21 and Timeout at 5. Both reach the client through OnPropertyChange,
			// for example when OnDeserialize replays the properties.
			this.propDescs[ID_Port] = new clsPropertyDesc(ID_Port, false, 21);
			this.propDescs[ID_ServerName] = new clsPropertyDesc(ID_ServerName, false, "");
			this.propDescs[ID_Timeout] = new clsPropertyDesc(ID_Timeout, false, 5);
			this.propDescs[ID_UserName] = new clsPropertyDesc(ID_UserName, false, "");
			this.propDescs[ID_Password] = new clsPropPasswordDesc(ID_Password, false, "");
			this.propDescs[ID_Account] = new clsPropertyDesc(ID_Account, false, "");

			//
			this.propDescs[ID_SrvFolder] = new clsPropertyDesc(ID_SrvFolder, false, "");
			// Status properties are marked read-only for both design and run time, because only
			// this class writes them.
			this.propDescs[ID_SrvFolder].bReadOnly = true;
			this.propDescs[ID_SrvFolder].bRuntimeReadOnly = true;
			this.propDescs[ID_Connected] = new clsPropBoolDesc(ID_Connected, false, false);
			this.propDescs[ID_Connected].bReadOnly = true;
			this.propDescs[ID_Connected].bRuntimeReadOnly = true;

			this.propDescs[ID_LastError] = new clsPropertyDesc(ID_LastError, false, "");
			this.propDescs[ID_LastError].bReadOnly = true;
			this.propDescs[ID_LastError].bRuntimeReadOnly = true;
			//
			clsPropPerformerDesc PPD = new clsPropPerformerDesc(ID_Files, false, null);
			// Files and Folders accept only performers that implement IEPArray; reloadFiles fills
			// whichever array is assigned.
			PPD.tpPerformer = typeof( IEPArray );
			this.propDescs[ID_Files] = PPD;
			//
			PPD = new clsPropPerformerDesc(ID_Folders, false, null);
			PPD.tpPerformer = typeof( IEPArray );
			this.propDescs[ID_Folders] = PPD;
			//
			this.propDescs[ID_LocalDir] = new clsPropertyDesc(ID_LocalDir, false, "");

			this.propDescs[ID_WorkFile] = new clsPropertyDesc(ID_WorkFile, false, "");
			this.propDescs[ID_WorkFile].bReadOnly = true;
			this.propDescs[ID_WorkFile].bRuntimeReadOnly = true;

			this.propDescs[ID_Working] = new clsPropBoolDesc(ID_Working, false, false);
			this.propDescs[ID_Working].bReadOnly = true;
			this.propDescs[ID_Working].bRuntimeReadOnly = true;

			this.propDescs[ID_Succeed] = new clsPropBoolDesc(ID_Succeed, false, false);
			this.propDescs[ID_Succeed].bReadOnly = true;
			this.propDescs[ID_Succeed].bRuntimeReadOnly = true;

			this.propDescs[ID_FileCount] = new clsPropertyDesc(ID_FileCount, false, 0);
			this.propDescs[ID_FileCount].bReadOnly = true;
			this.propDescs[ID_FileCount].bRuntimeReadOnly = true;

			this.propDescs[ID_DirCount] = new clsPropertyDesc(ID_DirCount, false, 0);
			this.propDescs[ID_DirCount].bReadOnly = true;
			this.propDescs[ID_DirCount].bRuntimeReadOnly = true;
			
			this.propDescs[ID_MultiSel] = new clsPropBoolDesc(ID_MultiSel, false, true);

			// read only.
			this.propDescs[ID_SelFile] = new clsPropertyDesc(ID_SelFile, false, "");
			this.propDescs[ID_SelFile].bReadOnly = true;
			this.propDescs[ID_SelFile].bRuntimeReadOnly = true;
			//
			this.propDescs[ID_SelFolder] = new clsPropertyDesc(ID_SelFolder, false, "");
			this.propDescs[ID_SelFolder].bReadOnly = true;
			this.propDescs[ID_SelFolder].bRuntimeReadOnly = true;
			//
			this.propDescs[ID_DblAct] = new clsPropBoolDesc(ID_DblAct, false, true);
			//
			this.propDescs[ID_ClearItems] = new  clsPropBoolDesc(ID_ClearItems, false, true);
			//
			this.propDescs[ID_AllowDrop] = new clsPropBoolDesc(ID_AllowDrop, false, false);
			//
			this.propDescs[ID_DropTypes] = new PropDropTypesDesc(ID_DropTypes, false, null);
			//
			this.propDescs[ID_DropData] = new PropDropDataDesc(ID_DropData, false, null);
			this.propDescs[ID_DropData].bRuntimeReadOnly = true;
			this.propDescs[ID_DropData].bReadOnly = true;
			//
			this.propDescs[ID_AllowDrag] = new clsPropBoolDesc(ID_AllowDrag, false, false);
			//
			this.propDescs[ID_DragCursor] = new clsPropFileDesc(ID_DragCursor, false, "");
			( (clsPropFileDesc)this.propDescs[ID_DragCursor] ).sTitle = "Select drag cursor";
			( (clsPropFileDesc)this.propDescs[ID_DragCursor] ).sFilter = "Cursor|*.cur";
			//
			this.propDescs[ID_NoDropCurs] = new clsPropFileDesc(ID_NoDropCurs, false, "");
			( (clsPropFileDesc)this.propDescs[ID_NoDropCurs] ).sTitle = "Select no-drop cursor";
			( (clsPropFileDesc)this.propDescs[ID_NoDropCurs] ).sFilter = "Cursor|*.cur";

			//
			this.propDescs[ID_ZOrder] = new clsPropertyDesc(ID_ZOrder, false, 0);

			// Called after all descriptors exist, so the ownership pass can see every descriptor
			// of this performer.
			clsProperty.AssignOwner(this);
		}

		public clsPropertyDesc this[ int index ]
		{
			get
			{
				// Before returning, the indexer copies live values into several descriptors:
				// position and size always, Enabled and Visible in run mode, and the FTP folder,
				// connection state and counts. Other properties return their stored value.
				if( index >= 0 && index < this.propDescs.Length )
				{
					clsPropertyDesc this_prop = this.propDescs[ index ];
					switch( index )
					{
						case ID_Left:
							propDescs[ID_Left].objProperty.setProperty( this.Location.X );
							this_prop = propDescs[ID_Left];
							break;
						case ID_Top:
							propDescs[ID_Top].objProperty.setProperty( this.Location.Y );
							this_prop = propDescs[ID_Top];
							break;
						case ID_Width:
							propDescs[ID_Width].objProperty.setProperty( this.Size.Width );
							this_prop = propDescs[ID_Width];
							break;
						case ID_Height:
							propDescs[ID_Height].objProperty.setProperty( this.Size.Height );
							this_prop = propDescs[ID_Height];
							break;
						case ID_Enabled:
							// In design mode the control is forced enabled (and visible below) so
							// it stays usable in the designer, while the stored value keeps what
							// the user set.
							if( clsAppGlobals.RunMode )
							{
								propDescs[ID_Enabled].objProperty.setProperty( this.Enabled );
							}
							else
							{
								this.Enabled = true;
							}
							this_prop = propDescs[ID_Enabled];
							break;
						case ID_Visible:
							if( clsAppGlobals.RunMode )
							{
								propDescs[ID_Visible].objProperty.setProperty( this.Visible );
							}
							else
							{
								this.Visible = true;
							}
							this_prop = propDescs[ID_Visible];
							break;
						// These four are always read live, from the client or from the cached
						// arrays, so the stored value is refreshed on each read.
						case ID_SrvFolder:
							this_prop.objProperty.setProperty( objFTP.FTPFolder );
							break;
						case ID_Connected:
							this_prop.objProperty.setProperty( objFTP.Connected );
							break;
						case ID_FileCount:
							this_prop.objProperty.setProperty( this.FileCount );
							break;
						case ID_DirCount:
							this_prop.objProperty.setProperty( this.FolderCount );
							break;
						default:
							break;
					}

					return this_prop;
				}

				return null;
			}
		}

		public clsPropertyDesc GetDescObject( int index )
		{
			// Returns the descriptor as stored, without the live refresh the indexer does.
			if( index >= 0 && index < this.propDescs.Length )
			{
				return propDescs[index];
			}

			return null;
		}

		public void setProperty(int index, object key, object oValue)
		{
			if( index >=0 && index < this.propDescs.Length )
			{
				bool o;
				// Multi-valued properties take the key, and single-valued ones ignore it.
				if( this.propDescs[index].objProperty.IsMultipleValued() )
				{
					o = this.propDescs[index].objProperty.setProperty( key, oValue );
				}
				else
				{
					o = this.propDescs[index].objProperty.setProperty( oValue );
				}
				// The control is only updated when the descriptor reports that the value was set.
				if( o )
				{
					bool o1 = false;
					((IProperties)this).OnPropertyChange( index, oValue, ref o1 );
				}
			}
		}

		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}

		public object getProperty(int index, object key)
		{
			// Goes through the indexer, so position, size and FTP status values are refreshed
			// before they are read.
			clsPropertyDesc d = ((IProperties)this)[index];
			if( d != null )
			{
				if( d.objProperty.IsMultipleValued() )
				{
					return d.objProperty.getCoreValue( key );
				}
				else
				{
					return d.objProperty.getCoreValue();
				}
			}
			return null;
		}

		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if( index >= 0 && index < PropertyCount )
			{
				try
				{
					// The stored value is read back from the descriptor, and the rawData argument
					// is not used. This lets OnDeserialize replay properties by passing null.
					object Data = this.propDescs[ index ].objProperty.getCoreValue();

					switch( index )
					{
						case ID_Left: 
							if( Data != null )
							{
								this.Left = clsProperty.ToInt( Data );
							}
							break;
						case ID_Top:
							if( Data != null )
							{
								this.Top =
									clsProperty.ToInt( Data );
							}
							break;
						case ID_Width:
							if( Data != null )
							{
								int nW = clsProperty.ToInt( Data );
								// Widths and heights of zero or less are ignored, so the control
								// keeps its current size.
								if( nW > 0 )
								{
									this.Width = nW;
								}
							}
							break;
						case ID_Height:
							if( Data != null )
							{
								int nH = clsProperty.ToInt( Data );
								if( nH > 0 )
								{
									this.Height = nH;
								}
							}
							break;
						case ID_Visible:
							// Visible, Enabled and Cursor only affect the control in run mode. In
							// design mode the control stays visible, enabled and with its designer
							// cursor.
							if( clsAppGlobals.RunMode && Data != null )
							{
								this.Visible = clsProperty.ToBool( Data );
							}
							break;
						case ID_Enabled:
							if( clsAppGlobals.RunMode && Data != null )
							{
								this.Enabled = clsProperty.ToBool( Data );
							}
							break;
						case ID_TabOrder:
							if( Data != null )
							{
								this.TabIndex = clsProperty.ToInt( Data );
							}
							break;
						case ID_Cursor:
							if( Data != null && clsAppGlobals.RunMode )
							{
								this.Cursor = 
									clsPropCursor.ToEPCursor( Data ).cur;
							}
							break;
						case ID_Port:
							{
								objFTP.Port = clsProperty.ToInt( Data );
							}
							break;
						case ID_Timeout:
							{
								objFTP.Timeout = clsProperty.ToInt( Data );
							}
							break;
						case ID_MultiSel:
							{
								this.MultiSelect = clsProperty.ToBool( Data );
							}
							break;
						// In design mode AllowDrop is always true on the control, whatever the
						// property says. In run mode it follows the stored value.
						case ID_AllowDrop:
							if( clsAppGlobals.RunMode )
							{
								this.AllowDrop = clsProperty.ToBool( propDescs[ID_AllowDrop].objProperty.getValue() );
							}
							else
							{
								this.AllowDrop = true;
							}
							break;
						// The accepted drop types are copied onto the DropData descriptor, so it
						// knows which kinds of data it may hold.
						case ID_DropTypes:
							((PropDropDataDesc)propDescs[ID_DropData]).dataTypes = PropDropTypes.ToDropTypes( propDescs[index].objProperty.getCoreValue() );
							break;
						case ID_ZOrder:
						{
							ZOrder = clsProperty.ToInt( propDescs[ID_ZOrder].objProperty.getCoreValue() );
							// The form is asked to re-sort its controls only after loading has
							// finished, so the per-property replay in OnDeserialize does not
							// trigger it.
							if(bLoaded)
							{
								EPForm pf = FindForm() as EPForm;           
								if( pf != null && !pf.IsDisposed )
								{
									pf.SetZOrders();
								}
							}
							break;
						}
					}
					// Every change within range marks the performer dirty, including properties
					// that need no control update. Exceptions raised while applying a value are
					// ignored.
					Changed = true;
				}
				catch
				{
					//Any exception will be ignored.
				}
			}
		}

		public string GetPropertyName(int index)
		{
			if( index >= 0 && index < PROPNames.Length )
			{
				// The range check uses the default name array, but the returned text comes from
				// the localizable table.
				return clsAppGlobals.objUIText.GetText( objUIProperty, (ushort)index );
			}
			return "";
		}

		public string GetPropertyDesc(int index)
		{
			if( index >= 0 && index < PROPDescs.Length )
			{
				return clsAppGlobals.objUIText.GetText( objUIPropertyDesc, (ushort)index );
			}
			return "";
		}

		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				// In run mode changes are never recorded, so the dirty flag reflects design-time
				// edits only.
				if( !clsAppGlobals.RunMode )
				{
					bDirty = value;
				}
			}
		}
		#endregion

		#region Drag/Drop support

		#region Drag/Drop methods

		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			
			// With custom cursors loaded, a Move effect shows the drag cursor and any other effect
			// shows the no-drop cursor; otherwise the system cursors are used.
			if ( this.UsecustomerCursor )
			{
				e.UseDefaultCursors = false;    
                            
				if ( ( e.Effect & DragDropEffects.Move )  == DragDropEffects.Move)    
				{    
					Cursor.Current = this.MyNormalCursor;    
				}
				else
				{
					Cursor.Current = this.MyNoDropCursor;    
				}    
			}
		}

		#endregion
		
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			//Check if dragging data.
			if( clsAppGlobals.RunMode && 
				clsProperty.ToBool( propDescs[ID_AllowDrag].objProperty.getCoreValue() ) )
			{
				// A drag starts only in run mode with AllowDrag on, the left button held, and the
				// pointer outside a non-empty drag box.
				if( ( e.Button & MouseButtons.Left) == MouseButtons.Left && 
					dragBoxFromMouseDown != Rectangle.Empty && 
					!dragBoxFromMouseDown.Contains( e.X, e.Y ) )
				{
					try
					{
						try
						{
							// The cursors are built from file paths in the DragCursor and
							// NoDropCursor properties. If either cannot be loaded, the custom
							// cursors are turned off for this drag.
							MyNormalCursor = new Cursor( clsProperty.ToString( propDescs[ID_DragCursor].objProperty.getCoreValue() ) );    
							MyNoDropCursor = new Cursor( clsProperty.ToString( propDescs[ID_NoDropCurs].objProperty.getCoreValue() ) );    
							UsecustomerCursor = true;
						}
						catch
						{
							UsecustomerCursor = false;
						}
					}
					finally
					{
						screenOffset = SystemInformation.WorkingArea.Location;
						// The performer itself travels under the "performer" data format, which
						// GotDragData on a target performer recognizes.
						DataObject theData = new DataObject();
						theData.SetData( "performer", this );
						DragDropEffects dropEffect = DoDragDrop( theData, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll );
						// DoDragDrop blocks until the drag ends. Any effect other than None means
						// a target accepted it, so DropMe fires.
						if( dropEffect != DragDropEffects.None )
						{
							this.eDropMe.epHandler( this, new EventArgs() );
						}
						// The cursors are disposed once the drag ends; the next drag loads them
						// again.
						if( MyNormalCursor != null )
						{
							MyNormalCursor.Dispose();
						}
                                    
						if( MyNoDropCursor != null )
						{
							MyNoDropCursor.Dispose();
						}    
					}
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			// Releasing the button clears the drag box, so moving the mouse afterwards cannot
			// start a drag.
			dragBoxFromMouseDown = Rectangle.Empty;
		}

		//
		protected bool GotDragData( DragEventArgs e, bool drop )
		{
			// Returns whether the dragged data matches one of the configured DropTypes. When drop
			// is true, it also records the drop type and raises DragDrop. With no types
			// configured, nothing is accepted.
			bool ret = false;
			//Get the DropTypes
			DropTypes theTypes = PropDropTypes.ToDropTypes( propDescs[ID_DropTypes].objProperty.getCoreValue() );
			// Formats are checked in the order the data object lists them, and the first
			// "FileDrop" format ends the search.
			if( theTypes.Count > 0 )
			{
				string[] theFormats = e.Data.GetFormats();
				if( theFormats != null )
				{
					object dropData = null;
					for( int i = 0; i < theFormats.Length; i++ )
					{
						// For file drops, each path is checked on disk to learn whether the set
						// holds any existing file and any existing folder.
						if( theFormats[i] == "FileDrop" )
						{
							bool bGotFile = false;
							bool bGotDir = false;
							dropData = e.Data.GetData( theFormats[i] );
							if( dropData != null )
							{
								string[] strarr = dropData as string[];
								if( strarr != null )
								{
									if( strarr.Length > 0 )
									{
										for( int j = 0; j < strarr.Length; j++ )
										{
											// Each flag is set once. For example, a drop holding
											// one file and one folder sets both flags.
											if( !bGotFile && File.Exists( strarr[j] ) )
											{
												bGotFile = true;
											}
											if( !bGotDir && Directory.Exists( strarr[j] ) )
											{
												bGotDir = true;
											}
										}
									}
								}
							}
							// DropData is filled before matching, so the DragEnter and DragOver
							// handlers can read the data too; the drop type is only set on an
							// actual drop.
							DropData thedata = new DropData();
							thedata.dropType = new DropType();
							thedata.data = dropData;
							propDescs[ID_DropData].objProperty.setProperty( thedata );

							// The first configured type that matches wins. With types [FOLDER,
							// FILE] and a drop holding both a file and a folder, the drop is
							// reported as FOLDER.
							for( int j = 0; j < theTypes.Count; j ++)
							{
								if( theTypes[j] == enumDroptype.FILE )
								{
									//Allow to drop a file.
									//If got any file in the collection.
									if( bGotFile )
									{
										if( drop )
										{
											thedata.dropType.droptype = enumDroptype.FILE;
											eDragDrop.epHandler( this, new EventArgs() );
										}
										//Drop a file.
										return true;
									}
								}
								if( theTypes[j] == enumDroptype.FOLDER )
								{
									//Allow to drop a directory.
									//If got any directory in the collection.
									if( bGotDir )
									{
										if( drop )
										{
											thedata.dropType.droptype = enumDroptype.FOLDER;
											eDragDrop.epHandler( this, new EventArgs() );
										}
										//Drop a directory.
										return true;
									}
								}
								if( theTypes[j] == enumDroptype.FILES )
								{
									//Allow to drop files.
									//If got any file in the collection.
									if( bGotFile )
									{
										if( drop )
										{
											thedata.dropType.droptype = enumDroptype.FILES;
											eDragDrop.epHandler( this, new EventArgs() );
										}
										//Drop files.
										return true;
									}
								}
								if( theTypes[j] == enumDroptype.FOLDERS )
								{
									//Allow to drop directories.
									//If got any directory in the collection.
									if( bGotDir )
									{
										if( drop )
										{
											thedata.dropType.droptype = enumDroptype.FOLDERS;
											eDragDrop.epHandler( this, new EventArgs() );
										}
										//Drop directories.
										return true;
									}
								}
							}
							// A file drop that matches no configured type is rejected outright;
							// later formats are not examined.
							return false;
						}
						else
						{
							// A dragged performer is accepted only when PERFORMER is among the
							// drop types. If it is not, the search goes on to the remaining
							// formats.
							if( theFormats[i] == "performer" )
							{
								IPerformer p = e.Data.GetData( theFormats[i] ) as IPerformer;
								DropData thedata = new DropData();
								thedata.dropType = new DropType();
								thedata.data = p;
								propDescs[ID_DropData].objProperty.setProperty( thedata );
								if( p != null )
								{
									for( int j = 0; j < theTypes.Count; j++ )
									{
										if( theTypes[j] == enumDroptype.PERFORMER )
										{
											if( drop )
											{
												thedata.dropType.droptype = enumDroptype.PERFORMER;
												eDragDrop.epHandler( this, new EventArgs() );
											}
											return true;
										}
									}
								}
							}
						}
					}
				}
			}
			return ret;
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// Outside run mode, or with AllowDrop off, the base handling runs. When the data is
			// accepted, DragDrop has already been raised inside GotDragData.
			if( clsAppGlobals.RunMode )
			{
				if( clsProperty.ToBool( propDescs[ID_AllowDrop].objProperty.getCoreValue() ) )
				{
					// On an accepted drop the enter flag is cleared, so no DragLeave follows the
					// drop.
					if( GotDragData( drgevent, true ) )
					{
						//DragDrop event handled.
						bDragEnter = false;
						return;
					}
				}
				else
				{
					base.OnDragDrop (drgevent);
					return;
				}
			}
			else
			{
				base.OnDragDrop (drgevent);
			}
		}
		
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if( clsAppGlobals.RunMode )
			{
				if( clsProperty.ToBool( propDescs[ID_AllowDrop].objProperty.getCoreValue() ) )
				{
					// Accepted data gets the Move, Copy and Scroll effects, and the flag is set so
					// a later leave raises DragLeave. Data that is not accepted leaves the effect
					// unchanged.
					if( GotDragData( drgevent, false ) )
					{
						//DragEnter event handled.
						bDragEnter = true;
						drgevent.Effect = DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll;
						eDragEnter.epHandler( this, new EventArgs() );
						return;
					}
				}
				else
				{
					base.OnDragEnter (drgevent);
					return;
				}
			}
			else
			{
				base.OnDragEnter (drgevent);
			}
		}
		
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave (e);
			// DragLeave reaches the host only if DragEnter accepted the data first.
			if( bDragEnter )
			{
				bDragEnter = false;
				eDragLeave.epHandler( this, e );
			}
		}
		
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if( clsAppGlobals.RunMode )
			{
				if( clsProperty.ToBool( propDescs[ID_AllowDrop].objProperty.getCoreValue() ) )
				{
					// Each accepted move over the control sets the effects again and raises
					// DragOver.
					if( GotDragData( drgevent, false ) )
					{
						//DragOver event handled.
						drgevent.Effect = DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Scroll;
						eDragOver.epHandler( this, new EventArgs() );
						return;
					}
				}
				else
				{
					base.OnDragOver (drgevent);
					return;
				}
			}
			else
			{
				base.OnDragOver (drgevent);
			}
		}
		#endregion

		#region Z-Order support
		//
		int zorder = 0;
		public int ZOrder
		{
			get 
			{
				return zorder;
			}
			set
			{
				// Stores the value only. OnPropertyChange asks the form to re-sort its controls.
				zorder = value;
			}
		}
		#endregion

		public string DistributionFiles()
		{
			// Returns a fixed comma-separated list of two library file names.
			return "UtilFTP.dll,CSFTPL32.DLL";
		}
	}
	#endregion
}
