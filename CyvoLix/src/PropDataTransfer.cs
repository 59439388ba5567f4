/*
 * Property types and their editor descriptors for the settings of a data transfer: its role,
 * transfer method, destination, data source, the source's parameters and one chosen parameter.
 * Each PropDTObject subclass holds one settings object, and its accepts test decides what
 * setProperty and setTypeAndValue store; a rejected value leaves the old one in place. Each
 * descriptor creates its property in clsInit, opens a dialog, then writes the edited object
 * through setProperty and hands it back in newVal. PropFieldDesc finds its choices through the
 * owner's data-source property, so it has nothing to offer until a data source is set.
 * dlgFieldValues writes the grid's text back into the FieldList it was given.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The role of a data transfer (enumDTType).
	/// </summary>
	[Serializable]
	public class PropDTType : clsPropEnum
	{
		/// <summary>
		/// The role starts as Both, the same value ToDTType falls back to.
		/// </summary>
		public PropDTType() : base(enumDTType.Both) { }
		protected PropDTType(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public static enumDTType ToDTType(object v)
		{
			object e = ToEnum(typeof(enumDTType), v);
			// When ToEnum gives null, the role is taken as Both rather than failing.
			return e == null ? enumDTType.Both : (enumDTType)e;
		}
	}
	public class PropDTTypeDesc : clsPropEnumDesc
	{
		public PropDTTypeDesc() { clsInit(); }
		public PropDTTypeDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new PropDTType();
		}
	}

	/// <summary>
	/// Base of the data-transfer settings properties: the value is an object of one class,
	/// copied when the property is cloned.
	/// </summary>
	[Serializable]
	public class PropDTObject : clsProperty
	{
		public PropDTObject(object v) : base(v) { }
		protected PropDTObject(SerializationInfo info, StreamingContext context) : base(info, context) { }
		/// <summary>
		/// A value is accepted only when it is non-null and an instance of the current value's
		/// class. A property that starts with null therefore accepts nothing unless a subclass
		/// overrides this test. For example, with a TransMethod held, another TransMethod is
		/// accepted and a string is rejected.
		/// </summary>
		protected virtual bool accepts(object v)
		{
			return v != null && oValue != null && oValue.GetType().IsInstanceOfType(v);
		}
		/// <summary>
		/// Rejected values are dropped silently here, while setProperty reports them by returning
		/// false.
		/// </summary>
		public override void setTypeAndValue(object v)
		{
			if (accepts(v))
				oValue = v;
		}
		public override bool setProperty(object v)
		{
			if (!accepts(v))
				return false;
			oValue = v;
			return true;
		}
		public override string ToDispString()
		{
			return oValue == null ? "" : oValue.ToString();
		}
	}

	/// <summary>
	/// The transfer method (a TransMethod).
	/// </summary>
	[Serializable]
	public class PropDTMethod : PropDTObject
	{
		public PropDTMethod() : base(new TransMethod()) { }
		/// <summary>
		/// A deserialized value that is not a TransMethod, null included, is replaced by a default
		/// one. Without this, the base accepts test, which compares against oValue's class, would
		/// reject every later value.
		/// </summary>
		protected PropDTMethod(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (!(oValue is TransMethod))
				oValue = new TransMethod();
		}
		/// <summary>
		/// Never returns null: anything that is not a TransMethod yields a new default method.
		/// </summary>
		public static TransMethod ToDTMethod(object v)
		{
			TransMethod t = v as TransMethod;
			return t == null ? new TransMethod() : t;
		}
	}
	/// <summary>
	/// Edits the transfer method; the methods offered depend on dtType (Direct only for Both).
	/// </summary>
	public class PropDTMethodDesc : clsPropertyDesc
	{
		/// <summary>
		/// Set from outside before the dialog is shown; it decides which methods are offered.
		/// </summary>
		public enumDTType dtType = enumDTType.Both;
		public PropDTMethodDesc() { clsInit(); }
		public PropDTMethodDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new PropDTMethod();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			// The dialog edits the object returned by Clone, so Cancel leaves the stored method as
			// it was.
			TransMethod tm = (TransMethod)PropDTMethod.ToDTMethod(objProperty.getCoreValue()).Clone();
			dlgEditFields dlg = new dlgEditFields();
			// Both offers only Direct; any other role offers LAN, FTP and EMail.
			if (dtType == enumDTType.Both)
				dlg.SetEnumChoices("method", new enumDTMethod[] { enumDTMethod.Direct });
			else
				dlg.SetEnumChoices("method", new enumDTMethod[] { enumDTMethod.LAN, enumDTMethod.FTP, enumDTMethod.EMail });
			dlg.LoadData("Transfer method", tm);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			// The edited copy replaces the stored value only after OK.
			objProperty.setProperty(tm);
			newVal = tm;
			return true;
		}
	}

	/// <summary>
	/// The destination table (a DTDest).
	/// </summary>
	[Serializable]
	public class PropDTDest : PropDTObject
	{
		public PropDTDest() : base(new DTDest()) { }
		/// <summary>
		/// As with the method, a deserialized value that is not a DTDest becomes a default one,
		/// keeping the accepts test working.
		/// </summary>
		protected PropDTDest(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (!(oValue is DTDest))
				oValue = new DTDest();
		}
		public static DTDest ToDTDest(object v)
		{
			DTDest d = v as DTDest;
			return d == null ? new DTDest() : d;
		}
	}
	/// <summary>
	/// Edits the destination: connection, table and the fields to fill, chosen among
	/// sourceFields (the fields of the data source) when they are known.
	/// </summary>
	public class PropDTDestDesc : clsPropertyDesc
	{
		/// <summary>
		/// Stays null when the source's fields are unknown; it is passed to the dialog as the
		/// choice of fields.
		/// </summary>
		public FieldList sourceFields = null;
		public PropDTDestDesc() { clsInit(); }
		public PropDTDestDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new PropDTDest();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			// The clone is edited so Cancel changes nothing. Its fields list is created when
			// missing so the field-choice dialog always has a list to fill.
			DTDest d = (DTDest)PropDTDest.ToDTDest(objProperty.getCoreValue()).Clone();
			if (d.fields == null)
				d.fields = new FieldList();
			dlgEditFields dlg = new dlgEditFields();
			dlg.SetFieldChoice(sourceFields, d.fields);
			dlg.LoadData("Destination", d);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			objProperty.setProperty(d);
			newVal = d;
			return true;
		}
	}

	/// <summary>
	/// The data source (an IEPDataSource; none at first).
	/// </summary>
	[Serializable]
	public class PropDataSource : PropDTObject
	{
		/// <summary>
		/// Starts with no source, so the base accepts test would refuse everything; accepts is
		/// overridden below.
		/// </summary>
		public PropDataSource() : base(null) { }
		protected PropDataSource(SerializationInfo info, StreamingContext context) : base(info, context) { }
		protected override bool accepts(object v)
		{
			// Null is rejected, so setProperty can replace a data source but cannot clear it.
			return v is IEPDataSource;
		}
		public static IEPDataSource ToEPDTS(object v)
		{
			return v as IEPDataSource;
		}
	}
	/// <summary>
	/// Picks the kind of data source (EPDataTransfer.dsList), then edits its settings.
	/// </summary>
	public class PropDataSourceDesc : clsPropertyDesc
	{
		public PropDataSourceDesc() { clsInit(); }
		public PropDataSourceDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new PropDataSource();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			// The first dialog chooses the kind of source; a null objRet counts as a cancel.
			IEPDataSource cur = PropDataSource.ToEPDTS(objProperty.getCoreValue());
			dlgSelectDataSource dlgType = new dlgSelectDataSource();
			dlgType.LoadData(EPDataTransfer.dsList, cur);
			if (clsAppGlobals.ShowModule(dlgType, owner) != DialogResult.OK || dlgType.objRet == null)
				return false;
			IEPDataSource dts;
			// When the chosen kind equals the current source's type and that source can be cloned,
			// a clone is edited so its settings carry over. Otherwise a new source of the chosen
			// kind is created. Either way, Cancel in the second dialog discards it and leaves the
			// stored source unchanged.
			if (cur != null && dlgType.objRet.Equals(cur.GetType()) && cur is ICloneable)
				dts = (IEPDataSource)((ICloneable)cur).Clone();
			else
				dts = dlgType.objRet.CreateDataSource();
			dlgEditFields dlg = new dlgEditFields();
			// The chosen kind's text becomes the dialog title.
			dlg.LoadData(dlgType.objRet.ToString(), dts);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			objProperty.setProperty(dts);
			newVal = dts;
			return true;
		}
	}

	/// <summary>
	/// The parameters of the data source (a FieldList), whose values may be edited.
	/// </summary>
	[Serializable]
	public class PropFields : PropDTObject
	{
		public PropFields() : base(new FieldList()) { }
		/// <summary>
		/// A deserialized value that is not a FieldList becomes an empty one.
		/// </summary>
		protected PropFields(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (!(oValue is FieldList))
				oValue = new FieldList();
		}
		protected override bool accepts(object v)
		{
			// Any FieldList is accepted, but null is not.
			return v is FieldList;
		}
	}
	public class PropFieldsDesc : clsPropertyDesc
	{
		public PropFieldsDesc() { clsInit(); }
		public PropFieldsDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new PropFields();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			// The dialog is offered only when there is at least one parameter; the cast relies on
			// the value always being a FieldList.
			return ((FieldList)objProperty.getValue()).Count > 0;
		}
		/// <summary>
		/// Edits the values of the parameters in place (they are the data source's own).
		/// </summary>
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			// Unlike the other editors, this one edits the stored list itself, without a clone and
			// without setProperty. dlgFieldValues writes values back only when OK is clicked, so
			// Cancel leaves them as they were.
			FieldList fl = (FieldList)objProperty.getValue();
			dlgFieldValues dlg = new dlgFieldValues();
			dlg.LoadData(fl);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			newVal = fl;
			return true;
		}
	}

	/// <summary>
	/// One parameter of the data source of the owner, chosen by name.
	/// </summary>
	[Serializable]
	public class PropField : PropDTObject
	{
		public PropField() : base(new EPField()) { }
		protected PropField(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (!(oValue is EPField))
				oValue = new EPField();
		}
		/// <summary>
		/// Takes an EPField, or the name of one.
		/// </summary>
		protected override bool accepts(object v)
		{
			return v is EPField;
		}
		/// <summary>
		/// A name is turned into an EPField carrying that name, so the names from GetSelectionList
		/// can be stored. setTypeAndValue is not overridden, so a name passed there fails accepts
		/// and is ignored.
		/// </summary>
		public override bool setProperty(object v)
		{
			string s = v as string;
			if (s != null)
			{
				EPField f = new EPField();
				f.Name = s;
				v = f;
			}
			return base.setProperty(v);
		}
	}
	public class PropFieldDesc : clsPropertyDesc
	{
		public PropFieldDesc() { clsInit(); }
		public PropFieldDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new PropField();
		}
		/// <summary>
		/// The parameters of the first data-source property of the owner.
		/// </summary>
		FieldList parameters()
		{
			// Searches the owner's descriptors in index order and uses only the first data-source
			// property it finds. It returns null when there is no owner, no such property, or no
			// source set yet.
			IPerformer p = objProperty.owner;
			if (p == null)
				return null;
			for (int i = 0; i < p.Count; i++)
			{
				clsPropertyDesc d = p.GetDescObject(i);
				if (d != null && d.objProperty is PropDataSource)
				{
					IEPDataSource dts = PropDataSource.ToEPDTS(d.objProperty.getCoreValue());
					return dts == null ? null : dts.Parameters;
				}
			}
			return null;
		}
		public override stPropertySelection[] GetSelectionList()
		{
			// Without parameters there is no list. Each entry shows the parameter name and uses
			// that same name as its value, which setProperty then turns into an EPField.
			FieldList fl = parameters();
			if (fl == null || fl.Count == 0)
				return null;
			stPropertySelection[] ss = new stPropertySelection[fl.Count];
			for (int i = 0; i < fl.Count; i++)
			{
				ss[i] = new stPropertySelection();
				ss[i].DisplayText = fl[i].Name;
				ss[i].Value = fl[i].Name;
			}
			return ss;
		}
		public override int SelectIndex()
		{
			// Returns -1 when there is no parameter list or no field value; otherwise the position
			// FieldList.IndexOf gives for the name.
			FieldList fl = parameters();
			EPField f = objProperty.getValue() as EPField;
			return fl == null || f == null ? -1 : fl.IndexOf(f.Name);
		}
	}

	/// <summary>
	/// Edits the values of a list of fields (name: value).
	/// </summary>
	public class dlgFieldValues : Form
	{
		private DataGridView grid = new DataGridView();
		/// <summary>
		/// The list being edited, set by LoadData; grid rows match it by index.
		/// </summary>
		private FieldList fields = null;

		/// <summary>
		/// Rows cannot be added or deleted, which keeps them aligned with the list, and the Name
		/// column is read-only. OK has no DialogResult of its own, so its click handler copies the
		/// values before the form closes; Cancel closes through CancelButton.
		/// </summary>
		public dlgFieldValues()
		{
			SuspendLayout();
			Text = "Parameters";
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.RowHeadersVisible = false;
			grid.Location = new System.Drawing.Point(8, 8);
			grid.Size = new System.Drawing.Size(344, 220);
			grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grid.Columns.Add("Name", "Name");
			grid.Columns.Add("Value", "Value");
			grid.Columns[0].ReadOnly = true;
			grid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			Controls.Add(grid);
			Button btOK = new Button();
			btOK.Text = "OK";
			btOK.Location = new System.Drawing.Point(196, 236);
			btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btOK.Click += new EventHandler(btOK_Click);
			Button btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new System.Drawing.Point(277, 236);
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.Add(btOK);
			Controls.Add(btCancel);
			CancelButton = btCancel;
			ClientSize = new System.Drawing.Size(360, 268);
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
		/// <summary>
		/// Must be called before the form is shown: btOK_Click writes into this list. It adds one
		/// row per field, in list order, with the value shown as text.
		/// </summary>
		public void LoadData(FieldList fl)
		{
			fields = fl;
			grid.Rows.Clear();
			for (int i = 0; i < fl.Count; i++)
				grid.Rows.Add(fl[i].Name, clsProperty.ToString(fl[i].Value));
		}
		private void btOK_Click(object sender, EventArgs e)
		{
			// EndEdit commits the cell still being edited; without it, the last value typed would
			// be lost.
			grid.EndEdit();
			// Values go back by position, bounded by both counts, and are always stored as
			// strings.
			for (int i = 0; i < fields.Count && i < grid.Rows.Count; i++)
				fields[i].Value = clsProperty.ToString(grid.Rows[i].Cells[1].Value);
			DialogResult = DialogResult.OK;
		}
	}
}
