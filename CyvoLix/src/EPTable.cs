/*
 * Reads the rows of a data source into a private DataSet copy, shows them in the grid and keeps
 * one current row that other performers can follow. Query copies the source table, builds one text
 * column per data column, binds the grid, fills the Fields and RowCount properties, raises
 * OnRequery and then calls setRow. setRow is the one place that moves the current row: it keeps
 * nRow, the RowIndex property and the grid's own row in step and raises OnRowIndexChange. Designer
 * edits and Set property actions go through setProperty to OnPropertyChange, which applies the
 * stored value to the control, while clicks in the grid reach setRow through OnCurrentCellChanged.
 * Property names, methods and UI text tables are static and built once by the static constructor;
 * each instance has its own property descriptors, built by Init before anything is loaded into
 * them.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The data table performer: a grid of the rows its DataSource gives (the Query method), with a
	/// current row (RowIndex) that bound performers follow (DataBind, OnRowIndexChange) and that
	/// others read (DS, CurrentRow, Fields).
	/// </summary>
	[Serializable]
	public class EPTable : DataGrid, IPerformer, ISerializable, IUIResource
	{
		const short VERSION = 1;
		/// <summary>
		/// Method IDs index objMethods and the method text tables, and DO compares them with
		/// clsAction.nMethodID; MethodCount sizes those arrays.
		/// </summary>
		const int IDM_SetProp = 0;
		const int IDM_Query = 1;
		const int MethodCount = 2;

		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the property text tables, so they
		/// must keep the order of the names in initPropertyNames.
		/// </summary>
		public const short ID_Name = 0;
		public const short ID_Left = 1;
		public const short ID_Top = 2;
		public const short ID_Width = 3;
		public const short ID_Height = 4;
		public const short ID_Visible = 5;
		public const short ID_Enabled = 6;
		public const short ID_TabOrder = 7;
		public const short ID_Cursor = 8;
		public const short ID_DataSource = 9;
		public const short ID_RowIndex = 10;
		public const short ID_RowCount = 11;
		public const short ID_ReadOnly = 12;
		public const short ID_Caption = 13;
		/// <summary>
		/// The columns of the rows read (a FieldList); callers read it by this index.
		/// </summary>
		public const short ID_Fields = 14;
		/// <summary>
		/// Must stay one more than the highest property ID (ID_Fields = 14), since every range
		/// check and array size uses it.
		/// </summary>
		const short PropertyCount = 15;
		const ushort CatID = 12;

		/// <summary>
		/// Static, so the StaticTypeName and StaticDescription setters change them for every
		/// instance; the UI text defaults were already copied from them when the static constructor
		/// ran.
		/// </summary>
		static string TYPENAME = "Data table";
		static string sDesc = "Shows the rows of a data source and keeps a current row.";
		static Image DefImg;
		/// <summary>
		/// Zero: the table has no events of its own, its event text tables are empty and every
		/// event lookup returns null.
		/// </summary>
		static short eventCount = 0;
		static string[] PROPNames = new string[PropertyCount];
		static string[] PROPDescs = new string[PropertyCount];
		/// <summary>
		/// Shared by all instances; getMethod rewrites the owner on each call, so a returned method
		/// belongs to the last performer that asked for it.
		/// </summary>
		static clsMethod[] objMethods = new clsMethod[MethodCount];
		static clsUIMessages objUIType, objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc, objUIMethod, objUIMethodDesc;

		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		IEPUIDesigner grpOwner = null;
		Image instImg = null;
		int nParentID = 0;
		int nID = 0;
		bool bDirty = false;
		/// <summary>
		/// A copy owned by this grid; Query replaces it as a whole.
		/// </summary>
		DataSet ds = null;
		/// <summary>
		/// -1 when there is no current row; setRow keeps it equal to the stored RowIndex property.
		/// </summary>
		int nRow = -1;

		/// <summary>
		/// Raised after Query has read the rows.
		/// </summary>
		public event EventHandler OnRequery;
		/// <summary>
		/// Raised with each new current row.
		/// </summary>
		public event fnOnRowIndexChange OnRowIndexChange;

		static EPTable()
		{
			// The default icon is shared by every instance that has no image of its own (see
			// ImageIcon).
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (Image)resources.GetObject("picDBTR.Image");
			initPropertyNames();
			// Must run before InitUIRes, which reads the method names and descriptions from
			// objMethods.
			initMethodEventNames();
			InitUIRes();
		}
		public EPTable()
		{
			Init();
		}
		protected EPTable(SerializationInfo info, StreamingContext context)
		{
			// Init must come first so the descriptors exist for the serializer to load values
			// into.
			Init();
			new clsPerformerSerializer(this).Load(info, context);
		}
		void Init()
		{
			initPropertyTypes();
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			new clsPerformerSerializer(this).Save(info, context);
		}

		static void initPropertyNames()
		{
			string[] n = { "Name", "Left", "Top", "Width", "Height", "Visible", "Enabled", "TabOrder", "Cursor",
				"DataSource", "RowIndex", "RowCount", "ReadOnly", "Caption", "Fields" };
			string[] d = { "Name", "Left side position", "Top side position", "Width", "Height",
				"Determines whether it is visible or hidden", "Indicates whether it is enabled.",
				"Determines the order it gets focus when the user press TAB key.",
				"The cursor that appears when the mouse passes over the object",
				"Where the rows come from; the Query method reads them.",
				"The current row, counted from 0; -1 when there are no rows.", "The number of rows read.",
				"Indicates whether the rows may be edited in the grid.", "The text above the grid.",
				"The columns of the rows read." };
			// Copied into the fixed-size static arrays; both lists must have PropertyCount entries
			// in ID order.
			n.CopyTo(PROPNames, 0);
			d.CopyTo(PROPDescs, 0);
		}
		static void initMethodEventNames()
		{
			// Two parameters: a property of this performer (restricted to the owner) and the value
			// to give it.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc pp = new clsPropPerformerPropDesc();
			pp.bRestrictToOwner = true;
			pp.nAttributes = clsPropertyDesc.ATT_NeedValue;
			pp.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, pp);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());
			objMethods[IDM_Query] = new clsMethod("Query", "Read the rows of the data source; the first row becomes the current row.", IDM_Query, 0);
		}
		static void InitUIRes()
		{
			// Each table gets its own text range under CatID (0, 100, 300, 600, 800, 1000, 1200),
			// so the ranges must not overlap.
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for (int i = 0; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			objUIEvent = new clsUIMessages(eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages(eventCount, CatID, TYPENAME, 800, "Event descriptions");
			objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for (int i = 0; i < MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}
		void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "Table0");
			propDescs[ID_Name].nAttributes = clsPropertyDesc.ATT_InformationOnly;
			propDescs[ID_Left] = new clsPropertyDesc(ID_Left, true, 0);
			propDescs[ID_Top] = new clsPropertyDesc(ID_Top, true, 0);
			propDescs[ID_Width] = new clsPropertyDesc(ID_Width, true, 200);
			propDescs[ID_Height] = new clsPropertyDesc(ID_Height, true, 100);
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, true, true);
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, true, true);
			propDescs[ID_TabOrder] = new clsPropertyDesc(ID_TabOrder, true, 0);
			propDescs[ID_Cursor] = new clsPropCursorDesc(ID_Cursor, true, new EPCursor());
			propDescs[ID_DataSource] = new PropDataSourceDesc(ID_DataSource, false, null);
			propDescs[ID_RowIndex] = new clsPropertyDesc(ID_RowIndex, false, -1);
			propDescs[ID_RowCount] = new clsPropertyDesc(ID_RowCount, false, 0);
			// RowCount and, below, Fields are read-only at design and run time because only Query
			// fills them.
			propDescs[ID_RowCount].bReadOnly = true;
			propDescs[ID_RowCount].bRuntimeReadOnly = true;
			propDescs[ID_ReadOnly] = new clsPropBoolDesc(ID_ReadOnly, false, false);
			propDescs[ID_Caption] = new clsPropertyDesc(ID_Caption, false, "");
			propDescs[ID_Fields] = new PropFieldsDesc(ID_Fields, false, new FieldList());
			propDescs[ID_Fields].bReadOnly = true;
			propDescs[ID_Fields].bRuntimeReadOnly = true;
			// Called after every descriptor exists so that each one gets this performer as owner.
			clsProperty.AssignOwner(this);
		}

		/// <summary>
		/// The rows read by Query; null before.
		/// </summary>
		public DataSet DS
		{
			get { return ds; }
		}
		/// <summary>
		/// The row at RowIndex; null when there is none.
		/// </summary>
		public DataRow CurrentRow
		{
			get
			{
				// Each case that could make the index fail returns null instead of throwing, e.g.
				// nRow = -1 after an empty Query.
				if (ds == null || ds.Tables.Count == 0 || nRow < 0 || nRow >= ds.Tables[0].Rows.Count)
					return null;
				return ds.Tables[0].Rows[nRow];
			}
		}
		/// <summary>
		/// Writes a value into field number index of the current row.
		/// </summary>
		public void SaveField(int index, object value)
		{
			// With no current row the value is dropped without notice; index is the column
			// ordinal.
			DataRow r = CurrentRow;
			if (r != null)
				r[index] = value;
		}
		readonly System.Collections.Generic.List<string> fileFields = new System.Collections.Generic.List<string>();
		/// <summary>
		/// Marks a field whose values are file names.
		/// </summary>
		public void SetFieldAsFile(string field)
		{
			// Kept once per name; Contains compares names with exact, case-sensitive equality.
			if (!fileFields.Contains(field))
				fileFields.Add(field);
		}
		public bool IsFileField(string field)
		{
			return fileFields.Contains(field);
		}
		/// <summary>
		/// Reads the rows of the DataSource anew into DS, shows them with a column for each field and
		/// makes the first row current.
		/// </summary>
		public void Query()
		{
			IEPDataSource src = PropDataSource.ToEPDTS(propDescs[ID_DataSource].objProperty.getCoreValue());
			// With no data source nothing changes, so DS, RowCount and the current row keep their
			// old values.
			if (src == null)
				return;
			src.ClearData();
			src.Timestamp = DateTime.MinValue;
			DataTable t = src.DataSource;
			DataSet d = new DataSet();
			// Copied, so grid edits and SaveField change only this copy, never the source's table.
			if (t != null)
				d.Tables.Add(t.Copy());
			else
				d.Tables.Add(new DataTable("Data"));
			t = d.Tables[0];
			TableStyles.Clear();
			DataGridTableStyle ts = new DataGridTableStyle();
			// The style applies only while its MappingName equals the bound table's name.
			ts.MappingName = t.TableName;
			foreach (DataColumn c in t.Columns)
			{
				DataGridTextBoxColumn col = new DataGridTextBoxColumn();
				col.MappingName = c.ColumnName;
				col.HeaderText = c.ColumnName;
				ts.GridColumnStyles.Add(col);
			}
			TableStyles.Add(ts);
			// Set before binding so that a current-cell change raised by SetDataBinding is already
			// handled as a row change; setRow below fixes the row either way.
			ds = d;
			SetDataBinding(ds, t.TableName);
			propDescs[ID_Fields].objProperty.setProperty(new FieldList(t));
			propDescs[ID_RowCount].objProperty.setProperty(t.Rows.Count);
			// Handlers run before setRow, so nRow still holds the previous index and CurrentRow
			// reads it against the new rows.
			if (OnRequery != null)
				OnRequery(this, EventArgs.Empty);
			// Five rows give row 0; no rows give -1.
			setRow(t.Rows.Count > 0 ? 0 : -1);
		}
		void setRow(int n)
		{
			nRow = n;
			// Written straight into the store, not through OnPropertyChange, so it does not loop
			// back here.
			propDescs[ID_RowIndex].objProperty.setProperty(n);
			try
			{
				// Setting CurrentRowIndex raises OnCurrentCellChanged, which finds CurrentRowIndex
				// == nRow and does not call setRow again; a grid error here is swallowed so the
				// event below still fires.
				if (n >= 0 && CurrentRowIndex != n)
					CurrentRowIndex = n;
			}
			catch
			{
			}
			// Raised on every setRow, including -1, when the row passed is null.
			if (OnRowIndexChange != null)
				OnRowIndexChange(this, CurrentRow, null);
		}
		/// <summary>
		/// A row chosen in the grid becomes the current row.
		/// </summary>
		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			// The inequality stops re-entry when setRow itself has moved the grid.
			if (ds != null && CurrentRowIndex != nRow)
				setRow(CurrentRowIndex);
		}
		/// <summary>
		/// Mono's DataGrid ends the edit of its list as it loses the focus, and a grid with no
		/// DataSource has no list: it then has nothing to end.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			if (ListManager != null)
				base.OnLeave(e);
		}

		#region IProperties
		public int Count
		{
			get { return PropertyCount; }
		}
		public bool Changed
		{
			get { return bDirty; }
			set
			{
				// In run mode the flag is never set or cleared.
				if (!clsAppGlobals.RunMode)
					bDirty = value;
			}
		}
		public clsPropertyDesc this[int index]
		{
			get
			{
				if (index < 0 || index >= PropertyCount)
					return null;
				// Position and size are read back from the live control first, so a drag in the
				// designer shows up in the returned descriptor.
				switch (index)
				{
					case ID_Left:
						propDescs[index].objProperty.setProperty(Left);
						break;
					case ID_Top:
						propDescs[index].objProperty.setProperty(Top);
						break;
					case ID_Width:
						propDescs[index].objProperty.setProperty(Width);
						break;
					case ID_Height:
						propDescs[index].objProperty.setProperty(Height);
						break;
				}
				return propDescs[index];
			}
		}
		public string GetPropertyName(int index)
		{
			if (index >= 0 && index < PropertyCount)
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PropertyCount)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}
		public clsPropertyDesc GetDescObject(int index)
		{
			if (index >= 0 && index < PropertyCount)
				return propDescs[index];
			return null;
		}
		public void setProperty(int index, object key, object oValue)
		{
			if (index >= 0 && index < PropertyCount)
			{
				// Multi-valued properties are set by key; OnPropertyChange runs only when the
				// store reports a change.
				bool b = propDescs[index].objProperty.IsMultipleValued() ? propDescs[index].objProperty.setProperty(key, oValue) : propDescs[index].objProperty.setProperty(oValue);
				if (b)
				{
					bool bReload = false;
					OnPropertyChange(index, oValue, ref bReload);
				}
			}
		}
		public object getProperty(int index, object key)
		{
			// Goes through the indexer, so Left, Top, Width and Height are refreshed before being
			// read.
			clsPropertyDesc pd = this[index];
			if (pd == null)
				return null;
			return pd.objProperty.IsMultipleValued() ? pd.objProperty.getCoreValue(key) : pd.objProperty.getCoreValue();
		}
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if (index < 0 || index >= PropertyCount)
				return;
			object v = propDescs[index].objProperty.getCoreValue();
			try
			{
				switch (index)
				{
					case ID_Left:
						Left = clsProperty.ToInt(v);
						break;
					case ID_Top:
						Top = clsProperty.ToInt(v);
						break;
					case ID_Width:
						// Zero or negative sizes are ignored and the control keeps its size.
						if (clsProperty.ToInt(v) > 0)
							Width = clsProperty.ToInt(v);
						break;
					case ID_Height:
						if (clsProperty.ToInt(v) > 0)
							Height = clsProperty.ToInt(v);
						break;
					case ID_Visible:
						// Visible and Enabled take effect only in run mode, so the designer always
						// shows an editable control.
						if (clsAppGlobals.RunMode)
							Visible = clsProperty.ToBool(v);
						break;
					case ID_Enabled:
						if (clsAppGlobals.RunMode)
							Enabled = clsProperty.ToBool(v);
						break;
					case ID_TabOrder:
						TabIndex = clsProperty.ToInt(v);
						break;
					case ID_Cursor:
						if (v != null && clsAppGlobals.RunMode)
							Cursor = clsPropCursor.ToEPCursor(v).cur;
						break;
					case ID_RowIndex:
						int n = clsProperty.ToInt(v);
						// A valid, different index moves the row; anything else writes nRow back,
						// e.g. 3 rows and 7 asked for leaves RowIndex at the current row.
						// Tables[0] exists whenever ds is set, since Query always adds one table.
						if (ds != null && n >= 0 && n < ds.Tables[0].Rows.Count && n != nRow)
							setRow(n);
						else
							propDescs[ID_RowIndex].objProperty.setProperty(nRow);
						break;
					case ID_ReadOnly:
						ReadOnly = clsProperty.ToBool(v);
						break;
					case ID_Caption:
						CaptionText = clsProperty.ToString(v);
						break;
				}
			}
			catch (Exception e)
			{
				// Setter errors are reported, not thrown, and the performer is still marked
				// changed in design mode.
				clsAppGlobals.NotifyException(this, e);
			}
			if (!clsAppGlobals.RunMode)
				bDirty = true;
		}
		#endregion

		#region IPerformer
		public short Version
		{
			get { return VERSION; }
		}
		public int ParentID
		{
			get { return nParentID; }
			set { nParentID = value; }
		}
		public IEPUIDesigner GroupOwner
		{
			get { return grpOwner; }
			set { grpOwner = value; }
		}
		public void OnLanguageChange()
		{
		}
		public void setDefault()
		{
			propDescs[ID_Name].objProperty.setProperty(InstanceName);
		}
		public void OnDeserialize()
		{
			bool b = false;
			// Replays every loaded property except Name onto the control; with no rows read yet, a
			// loaded RowIndex is written back as -1.
			for (int i = 1; i < PropertyCount; i++)
				OnPropertyChange(i, null, ref b);
		}
		public void OnModeChange(bool bRun)
		{
		}
		public void OnClosing()
		{
		}
		public void OnRebindData()
		{
		}
		public void setRunData(string dataName, object data)
		{
		}
		public object getRunData(string dataName)
		{
			return null;
		}
		public int getMethodCount()
		{
			return MethodCount;
		}
		public clsMethod getMethod(int index)
		{
			if (index < 0 || index >= MethodCount)
				return null;
			// Sets the owner on the shared static method and its parameter types, so the parameter
			// editors list this performer's properties.
			objMethods[index].owner = this;
			for (int i = 0; i < objMethods[index].ParamCount; i++)
				objMethods[index].getParameterType(i).SetOwner(this);
			objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index),
				clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
			return objMethods[index];
		}
		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}
		public void OnSetMethodParameter(clsMethod Method)
		{
		}
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch (objAction.nMethodID)
				{
					case IDM_SetProp:
						clsPropPerformerProp pp = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp pv = objAction.methodParams[0].getValue() as clsPerformerProp;
						// The property parameter must hold a clsPerformerProp; the value is read
						// with the same AdditionalID key that setProperty uses.
						if (pp != null && pv != null)
							setProperty(pv.PropertyID, pv.AdditionalID, objAction.methodParams[1].getCoreValue(pv.AdditionalID));
						break;
					case IDM_Query:
						// Errors thrown while reading rows are reported through NotifyException
						// instead of reaching the caller.
						Query();
						break;
				}
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}
		public int getEventCount()
		{
			return eventCount;
		}
		public IEvent getEventByIndex(int index)
		{
			return null;
		}
		public IEvent getEventByID(int eventID)
		{
			return null;
		}
		public string getEventNameByID(int eventID)
		{
			return null;
		}
		public string getEventDescByID(int eventID)
		{
			return null;
		}
		public string DistributionFiles()
		{
			return "";
		}
		#endregion

		#region Iepid
		public string StaticTypeName
		{
			get { return clsAppGlobals.objUIText.GetText(objUIType, 0); }
			// The getter reads the UI text, so a new TYPENAME shows only where TYPENAME itself is
			// read.
			set { TYPENAME = value; }
		}
		public string StaticCategory
		{
			get { return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 2); }
		}
		public string StaticParentCategory
		{
			get { return ""; }
		}
		public string StaticDescription
		{
			get { return clsAppGlobals.objUIText.GetText(objUIType, 1); }
			set { sDesc = value; }
		}
		public Image ImageIcon
		{
			// An instance image, when set, takes the place of the shared default.
			get { return instImg != null ? instImg : DefImg; }
			set { instImg = value; }
		}
		public string InstanceName
		{
			get
			{
				object o = propDescs[ID_Name].objProperty.getCoreValue();
				return o == null ? "" : o.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				// Only takes effect in design mode, as the Changed setter ignores run mode.
				Changed = true;
			}
		}
		public int ID
		{
			get { return nID; }
			set { nID = value; }
		}
		#endregion

		public IUIText[] GetUITexts()
		{
			// Same seven tables, in the order InitUIRes built them.
			return new IUIText[] { objUIType, objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc, objUIMethod, objUIMethodDesc };
		}
	}
}
