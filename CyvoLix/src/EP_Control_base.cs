/*
 * Declares shared types with no logic of their own: an interface of descriptive properties, a
 * class that ties a screen rectangle to input handlers, a set of enums used as mode and option
 * selectors, and delegate signatures for callbacks passed between components. Nothing here holds
 * state beyond public fields, and nothing imposes an order of calls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace CyvoLix
{
	#region Iepid
	/// <summary>
	/// An implementer must provide setters for every property except StaticCategory and
	/// StaticParentCategory, which the interface makes read-only.
	/// </summary>
	public interface Iepid
	{
		string StaticTypeName { get; set; }
		string StaticCategory { get; }
		string StaticParentCategory { get; }
		string StaticDescription { get; set; }
		Image ImageIcon { get; set; }
		string InstanceName { get; set; }
		int ID { get; set; }
	}
	#endregion

	#region UIArea
	/// <summary>
	/// All fields are public and uninitialized, so each handler stays null until assigned and
	/// callers must check before invoking. The mouse handlers take only MouseEventArgs with no
	/// sender, while the key handlers use the standard KeyEventHandler, which does pass a sender.
	/// </summary>
	public class UIArea
	{
		public int ID;
		public Rectangle rc;
		public fnMouseEventHandler onMouseDown;
		public fnMouseEventHandler onMouseMove;
		public fnMouseEventHandler onMouseUp;
		public KeyEventHandler onKeyDown;
		public KeyEventHandler onKeyUp;
	}
	#endregion

	#region MenuType
	public enum MenuType
	{
		MainMenu,
		ContextMenu
	}
	#endregion

	#region MessageBeepType
	/// <summary>
	/// The values are explicit and not consecutive, so casting an int to this enum only yields a
	/// named member for exactly these numbers. Default is the only negative value.
	/// </summary>
	public enum MessageBeepType
	{
		Default = -1,
		Ok = 0,
		Error = 16,
		Question = 32,
		Warning = 48,
		Information = 64
	}
	#endregion

	#region RegChangeNotifyFilter
	/// <summary>
	/// Each member is a distinct power of two so values combine with bitwise OR, for example Key |
	/// Value gives 5 and can be tested member by member with HasFlag or a mask.
	/// </summary>
	[Flags]
	public enum RegChangeNotifyFilter
	{
		Key = 1,
		Attribute = 2,
		Value = 4,
		Security = 8
	}
	#endregion

	#region enumMoveType
	public enum enumMoveType
	{
		Activator,
		Follower,
		ResetActivator,
		ResetFollower
	}
	#endregion

	#region enumTaskSelect
	public enum enumTaskSelect
	{
		NONE,
		TASK,
		ACTION,
		TASK_ACTION
	}
	#endregion

	#region enumDesignSelectionType
	public enum enumDesignSelectionType
	{
		None,
		Single,
		MultiPleStart,
		Multiple,
		MultipleEnd
	}
	#endregion

	#region enumLogicType
	public enum enumLogicType
	{
		Equal,
		NotEqual,
		Contains,
		Included,    // the ctrol is in to target.
		BeginWith,
		EndWith,
		Larger,
		Smaller,
		LargerEqual,
		SmallerEqual
	}
	/// <summary>
	/// The first ten members keep the order of enumLogicType, so their underlying values 0 to 9
	/// match and a cast by value maps them one to one. BeginOf is 10, EndOf is 11, and the _NoCase
	/// members run from 12 (Equal_NoCase) to 19 (EndOf_NoCase).
	/// </summary>
	public enum enumLogicType2
	{
		Equal,
		NotEqual,
		Contains,
		Included,    // the ctrol is in to target.
		BeginWith,
		EndWith,
		Larger,
		Smaller,
		LargerEqual,
		SmallerEqual,
		BeginOf,
		EndOf,
		Equal_NoCase,
		NotEqual_NoCase,
		Contains_NoCase,
		Included_NoCase,
		BeginWith_NoCase,
		EndWith_NoCase,
		BeginOf_NoCase,
		EndOf_NoCase
	}
	#endregion

	#region enumDTMethod
	public enum enumDTMethod
	{
		Direct,
		LAN,
		FTP,
		EMail
	}
	#endregion

	#region enumSourceTextDelimiter
	public enum enumSourceTextDelimiter
	{
		TAB,
		Comma
	}
	#endregion

	#region enumPrintOption
	public enum enumPrintOption
	{
		/// <summary>
		/// Numbering starts at 1, so StretchToPage is 2 and Scale is 3. A zeroed or default value
		/// is 0 and matches no member.
		/// </summary>
		BestFit = 1,
		StretchToPage,
		Scale
	}
	#endregion

	#region enumDroptype
	public enum enumDroptype
	{
		NONE,
		STRING,
		FILE,
		FOLDER,
		FILES,
		FOLDERS,
		PERFORMER
	}
	#endregion

	#region enumRecSource
	public enum enumRecSource
	{
		Table,
		View,
		StoredProcedure
	}
	#endregion

	#region enumdbType
	public enum enumDBType
	{
		SQLServer,
		OleDB
	}
	#endregion

	#region enumSecurityTypes
	public enum enumSecurityTypes
	{
		/// <summary>
		/// Numbering starts at 1, giving Protected 2 and Restricted 3, so a default value of 0 is
		/// not a named member.
		/// </summary>
		NotProtected = 1,
		Protected,
		Restricted
	}
	#endregion

	#region enmTailCallStatus
	public enum enmTailCallStatus
	{
		START,
		STEP,
		FINISH
	}
	#endregion

	#region enmTableRelation, enmQueryType, enmNonQueryType 
	/// <summary>
	/// NONE is last with value 3, so the default value of this enum is INNER rather than NONE.
	/// </summary>
	public enum enmTableRelation
	{
		INNER,
		LEFT,
		RIGHT,
		NONE
	}

	public enum enmQueryType
	{
		SELECT_QUERY,
		FROM_QUERY,
		WHERE_QUERY,
		GROUPBY_QUERY,
		ORDERBY_QUERY
	}

	public enum enmNonQueryType
	{
		Insert,
		Update,
		Delete
	}
	#endregion

	#region enmSchedule
	/// <summary>
	/// None is first, so a default value of this enum is None.
	/// </summary>
	public enum enumSchedule
	{
		None,
		Hourly,
		Daily
	}
	#endregion
	#region enumWinState
	public enum  enumWinState
	{
		None,
		Show,
		TopMost
	}
	#endregion
	#region enumPicSizeMode
	public enum enumPicSizeMode
	{
		Normal,
		AutoSize,
		CenterImage,
		StretchImage,
		FitToSize
	}
	#endregion

	#region enumPerformerType
	public enum enumPerformerType
	{
		PAGE,
		CONTROL,
		OTHER
	}
	#endregion


	#region enumAddFileResult
	/// <summary>
	/// Declared without an access modifier, so unlike the other enums here it is internal and
	/// cannot be used outside this assembly.
	/// </summary>
	enum enumAddFileResult
	{
		OK,
		SYS,
		ADDED,
		CANCEL,
		NOTYPES
	}
	#endregion

	#region enumLicRegStatus
	public enum enumLicRegStatus
	{
		NONE,
		REG,
		LIC,
		UNREG
	}
	#endregion

	#region delegates
	/// <summary>
	/// Signatures only; each names the parameters a target method must accept and the value it must
	/// return.
	/// </summary>
	public delegate void MoveBox(object sender, EventArgsMoving e);
	public delegate void MoveSizeFinish(object sender, EventArgsSizing e);
	public delegate bool NotifyFramework(object sender);
	public delegate void NotifyFrameworkControlChange(IPerformer sender, int nAssembylIndex, int nTypeIndex, bool bAdding);
	public delegate void NotifyInfo(object sender, string sInfo, string sMsgUser);
	public delegate bool SelectHandler(IPerformer sender, IEvent e);
	public delegate void SizeBox(object sender, EventArgsReSizing e);
	public delegate void ToolSelectChangeEvent(object sender, ToolSelectChangeEventArgs e);
	public delegate void fnAddPageMenus(ContextMenu menu);
	public delegate void fnBeforeNamechange(object sender, NameEventArgs e, Form dlgOwner);
	public delegate void fnBoolNotify(bool bInfo);
	public delegate string[] fnCheckAssemblyUsed(clsTypeAssembly objFile, dlgDelType dlg);
	public delegate ContextMenu fnCreateMenu(ContextMenu menu);
	public delegate void fnCreateObjectsFromLib(clsEPFormDesigner designer, LibItemData data, int x, int y);
	public delegate string fnDBgetActionTaskname(int ID, bool IsTask);
	public delegate void fnExecuteTask(clsTask task, object sender, EPSTDEventArgs e, int nEventID);
	public delegate clsTask fnFillTask(int ID);
	public delegate object fnFindData(clsProperty objProp);
	public delegate EPForm fnFindPageByHandle(IntPtr hWnd);
	public delegate IPerformer fnFindPerformer(int PageID, int ctrlID, bool bCreate, bool bShow);
	/// <summary>
	/// Both IDs come back through out parameters, so every target method must assign PageID and
	/// ctrlID before it returns.
	/// </summary>
	public delegate void fnFindPerformerID(IPerformer p, out int PageID, out int ctrlID);
	public delegate clsAction fnGetAction(Form caller, clsAction action);
	public delegate clsPerformerActions[] fnGetActions(Form caller);
	public delegate stPropertySelection[] fnGetLanuagesInUse();
	public delegate EPForm fnGetPageByID(int PageID);
	public delegate clsPerformer[] fnGetPerformers(Form caller);
	public delegate Form fnGetSpecialFormByID(int ID);
	public delegate string[] fnGetSubFolders(string sParentFolder);
	public delegate void fnGetWindowsStates(DesignWindowsStates stt);
	public delegate string fnGetnameByID(int ID);
	public delegate void fnIntNotify(int nInfo);
	public delegate void fnLoadConnectionString(EPConnectionString cnn);
	public delegate clsTask fnLoadEventHandler(bool IsAction, int ID);
	/// <summary>
	/// Unlike the usual event pattern, this delegate passes no sender, so a target that needs the
	/// source must capture it some other way.
	/// </summary>
	public delegate void fnMouseEventHandler(MouseEventArgs e);
	public delegate void fnNotifyFramework(EPForm frm, IPerformer item);
	public delegate void fnNotifySelection(clsEPDesigner designer, enumDesignSelectionType tp);
	public delegate void fnOnAdjustControlID(int newID, int oldID);
	public delegate void fnOnAssemblyUsed(Type tp);
	public delegate void fnOnEPFormResize(EPForm page, FormWindowState previousState);
	public delegate void fnOnPickValue(object Sender, object Value);
	public delegate void fnOnRowIndexChange(object sender, DataRow row, BLOBRow blobRow);
	public delegate void fnOnSaveAssemblies(clsTypeAssembly[] objAssemblies);
	public delegate void fnPageWindowStateChange(Form frmOwner, bool ChildVisible);
	public delegate void fnPageWork(EPForm page);
	public delegate int fnRegistertypes(clsTypes objTypes);
	public delegate void fnRemoveAssembly(int AssemblyID);
	/// <summary>
	/// These request delegates return a bool and also pass retValue by reference, so a handler can
	/// report a result flag and hand back a value in one call; callers must initialize retValue
	/// before passing it.
	/// </summary>
	public delegate bool fnRequestActions(Form frmOwner, clsPropActionsDesc prop, ref object retValue);
	public delegate bool fnRequestPage(Form frmOwner, clsPropPageDesc prop, ref object retValue);
	public delegate bool fnRequestPerformer(Form frmOwner, clsPropPerformerDesc prop, Type requestType, ref object retValue);
	/// <summary>
	/// objProperty is also by reference, so the handler may replace the property object the caller
	/// holds, not just change its members.
	/// </summary>
	public delegate bool fnRequestProperty(Form frmOwner, IPerformer owner, ref clsPropPerformerProp objProperty, ref object retValue);
	public delegate void fnSaveClientSetting(PropClientSettingsDesc settings);
	public delegate bool fnSelectProperty(Form frmOwner, IPerformer owner, ref clsPerformerProp objProperty);
	public delegate bool fnShowDialogConnectionString(Form frmOwner, ref object retValue);
	public delegate bool fnShowSelectionDialog(Form frmOwner, ref object retValue);
	public delegate void fnSimpleNotify();
	public delegate void fnSingString(string sListFile);
	public delegate void fnTranslate(clsUIMenuitem menuItem);
	#endregion
};
