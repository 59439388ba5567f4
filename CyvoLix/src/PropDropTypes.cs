/*
 * Properties for drag and drop. PropDropTypes holds the set of data kinds a performer accepts, and
 * PropDropTypesDesc edits it through a checked list it builds itself. PropDropData holds the
 * DropData of a drag or drop and exposes only the data it carries through getCoreValue. Both
 * properties coerce or reject values in setProperty and setTypeAndValue.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The kinds of data a performer accepts in a drop (a DropTypes). Text such as
	/// "STRING,FILES" may be set too.
	/// </summary>
	[Serializable]
	public class PropDropTypes : clsProperty
	{
		public PropDropTypes() : base(new DropTypes()) { }
		protected PropDropTypes(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// A deserialized value is normalized to a DropTypes: text is parsed, and anything
			// else, null included, becomes an empty set.
			oValue = ToDropTypes(oValue);
		}
		/// <summary>
		/// A DropTypes is returned as it is. Text is split on commas, semicolons and bars, and each
		/// part is passed to ToEnum; parts it does not recognize are skipped. For example,
		/// "STRING;XYZ" gives just STRING. Any other value gives an empty set.
		/// </summary>
		public static DropTypes ToDropTypes(object v)
		{
			DropTypes d = v as DropTypes;
			if (d != null)
				return d;
			d = new DropTypes();
			string s = v as string;
			if (s != null)
			{
				foreach (string p in s.Split(',', ';', '|'))
				{
					object e = clsPropEnum.ToEnum(typeof(enumDroptype), p);
					if (e != null)
						d.Add((enumDroptype)e);
				}
			}
			return d;
		}
		public override void setTypeAndValue(object v)
		{
			// Only a DropTypes or text is taken; other values are ignored here and make
			// setProperty return false.
			if (v is DropTypes || v is string)
				oValue = ToDropTypes(v);
		}
		public override bool setProperty(object v)
		{
			if (!(v is DropTypes || v is string))
				return false;
			oValue = ToDropTypes(v);
			return true;
		}
		public override string ToDispString()
		{
			// Every path that sets oValue stores a DropTypes, so it is never null here.
			return oValue.ToString();
		}
	}
	/// <summary>
	/// The kinds are checked in a list.
	/// </summary>
	public class PropDropTypesDesc : clsPropertyDesc
	{
		public PropDropTypesDesc() { clsInit(); }
		public PropDropTypesDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new PropDropTypes();
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		/// <summary>
		/// Lists every kind except NONE, checked where the current set contains it. On OK a new set
		/// is built from the checked items; Cancel leaves the stored set unchanged.
		/// </summary>
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			DropTypes cur = PropDropTypes.ToDropTypes(objProperty.getCoreValue());
			Form dlg = new Form();
			dlg.Text = "Drop types";
			CheckedListBox lst = new CheckedListBox();
			lst.CheckOnClick = true;
			lst.Location = new Point(8, 8);
			lst.Size = new Size(200, 120);
			foreach (enumDroptype t in Enum.GetValues(typeof(enumDroptype)))
			{
				if (t != enumDroptype.NONE)
					lst.Items.Add(t, cur.Contains(t));
			}
			Button btOK = new Button();
			btOK.Text = "OK";
			btOK.DialogResult = DialogResult.OK;
			btOK.Location = new Point(52, 136);
			Button btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(133, 136);
			dlg.Controls.Add(lst);
			dlg.Controls.Add(btOK);
			dlg.Controls.Add(btCancel);
			dlg.AcceptButton = btOK;
			dlg.CancelButton = btCancel;
			dlg.ClientSize = new Size(216, 168);
			dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
			dlg.MaximizeBox = false;
			dlg.MinimizeBox = false;
			dlg.ShowInTaskbar = false;
			dlg.StartPosition = FormStartPosition.CenterParent;
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			DropTypes d = new DropTypes();
			foreach (enumDroptype t in lst.CheckedItems)
				d.Add(t);
			objProperty.setProperty(d);
			newVal = d;
			return true;
		}
	}

	/// <summary>
	/// The data dragged over or dropped on a performer: getValue gives the DropData, getCoreValue
	/// the data itself.
	/// </summary>
	[Serializable]
	public class PropDropData : clsProperty
	{
		public PropDropData() : base(null) { }
		protected PropDropData(SerializationInfo info, StreamingContext context) : base(info, context) { }
		/// <summary>
		/// Null is allowed, so the drop data can be cleared.
		/// </summary>
		public override void setTypeAndValue(object v)
		{
			if (v == null || v is DropData)
				oValue = v;
		}
		public override bool setProperty(object v)
		{
			if (!(v == null || v is DropData))
				return false;
			oValue = v;
			return true;
		}
		public override object getCoreValue()
		{
			DropData d = oValue as DropData;
			// Gives the carried data, or null when no DropData is held.
			return d == null ? null : d.data;
		}
		public override string ToDispString()
		{
			return oValue == null ? "" : oValue.ToString();
		}
	}
	/// <summary>
	/// dataTypes: the kinds of data the performer accepts (its DropTypes property).
	/// </summary>
	public class PropDropDataDesc : clsPropertyDesc
	{
		public DropTypes dataTypes = new DropTypes();
		public PropDropDataDesc() { clsInit(); }
		public PropDropDataDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new PropDropData();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
	}
}
