/*
 * Builds a scrollable form at run time by reflecting over a settings object. LoadData walks the
 * object's public writable fields and its read-write, non-indexed properties, and goes into
 * non-null class values from the same namespace for up to four levels. For each simple member it
 * adds a label and an editor control, and records a Row. SetEnumChoices, Hide and SetFieldChoice
 * must come first, because LoadData reads their tables once. On OK every row is parsed with
 * invariant culture, and values are written back only when all of them parse; the checked field
 * list is then copied into chosen.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the public fields and read-write properties of a settings object (text, numbers,
	/// true/false, enum values, and points, sizes, rectangles, colors and fonts typed as their
	/// converters write them, e.g. "10, 20" or "Arial, 12pt"), including those of the CyvoLix
	/// objects it holds, which are
	/// shown as "member.submember". Optionally a list of fields may be checked (such as the
	/// columns to transfer). Values are written to the object on OK only.
	/// </summary>
	public class dlgEditFields : Form
	{
		/// <summary>
		/// One edited member: the object that owns it (possibly a nested object rather than the top
		/// target), its field or property, its declared type and the control that edits it.
		/// </summary>
		class Row
		{
			public object target;
			public MemberInfo member;
			public Type type;
			public Control ctrl;
		}
		private Panel pnl = new Panel();
		private CheckedListBox lstFields = null;
		/// <summary>
		/// Rows in display order; btOK_Click indexes its vals array the same way.
		/// </summary>
		private ArrayList rows = new ArrayList();
		private FieldList fieldsAvailable = null;
		private FieldList fieldsChosen = null;
		/// <summary>
		/// Keyed by the full dotted name, e.g. "options.method"; hidden holds dotted names too.
		/// </summary>
		private Hashtable enumChoices = new Hashtable();
		private ArrayList hidden = new ArrayList();
		/// <summary>
		/// Next free vertical position in the panel; each member row moves it down by 26 and the
		/// field list by 108.
		/// </summary>
		private int y = 8;

		public dlgEditFields()
		{
			SuspendLayout();
			pnl.AutoScroll = true;
			pnl.Location = new Point(0, 0);
			pnl.Size = new Size(384, 300);
			pnl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(pnl);
			Button btOK = new Button();
			btOK.Text = "OK";
			btOK.Location = new Point(216, 308);
			btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btOK.Click += new EventHandler(btOK_Click);
			Button btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(297, 308);
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.Add(btOK);
			Controls.Add(btCancel);
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(384, 340);
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
		/// <summary>
		/// Offers only the given values for an enum member (named as in the dialog, e.g.
		/// "method"). Call before LoadData.
		/// </summary>
		public void SetEnumChoices(string memberName, Array values)
		{
			enumChoices[memberName] = values;
		}
		/// <summary>
		/// Members (named as in the dialog) not to show. Call before LoadData.
		/// </summary>
		public void Hide(params string[] memberNames)
		{
			hidden.AddRange(memberNames);
		}
		/// <summary>
		/// Shows the fields of available with those of chosen (by name) checked, all of them when
		/// chosen is empty; on OK chosen holds copies of the checked ones. Call before LoadData.
		/// </summary>
		public void SetFieldChoice(FieldList available, FieldList chosen)
		{
			fieldsAvailable = available;
			fieldsChosen = chosen;
		}
		public void LoadData(string title, object target)
		{
			Text = title;
			addMembers(target, "", 0);
			if (fieldsChosen != null)
			{
				addLabel("Fields");
				lstFields = new CheckedListBox();
				lstFields.CheckOnClick = true;
				lstFields.Location = new Point(140, y);
				lstFields.Size = new Size(220, 100);
				// If available is null or empty, chosen itself is listed, so each of its fields
				// starts checked.
				FieldList src = fieldsAvailable != null && fieldsAvailable.Count > 0 ? fieldsAvailable : fieldsChosen;
				for (int i = 0; i < src.Count; i++)
					lstFields.Items.Add(src[i], fieldsChosen.Count == 0 || fieldsChosen.IndexOf(src[i].Name) >= 0);
				pnl.Controls.Add(lstFields);
				y += 108;
			}
		}
		/// <summary>
		/// Types that get a single editor control; any other member is either expanded or skipped.
		/// </summary>
		static bool isSimple(Type t)
		{
			return t == typeof(string) || t == typeof(bool) || t.IsEnum || t == typeof(int) || t == typeof(short) || t == typeof(long)
				|| t == typeof(double) || t == typeof(float) || t == typeof(decimal) || t == typeof(DateTime) || isConverted(t);
		}
		static bool isConverted(Type t)
		{
			return t == typeof(Point) || t == typeof(Size) || t == typeof(Rectangle) || t == typeof(Color) || t == typeof(Font);
		}
		void addLabel(string text)
		{
			Label lb = new Label();
			lb.Text = text;
			lb.Location = new Point(8, y + 3);
			lb.Size = new Size(130, 18);
			pnl.Controls.Add(lb);
		}
		void addMembers(object target, string prefix, int depth)
		{
			// The depth check stops after four levels of nesting and keeps objects that refer to
			// each other from recursing without end.
			if (target == null || depth > 3)
				return;
			ArrayList members = new ArrayList();
			members.AddRange(target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance));
			foreach (PropertyInfo p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
					members.Add(p);
			}
			foreach (MemberInfo m in members)
			{
				FieldInfo fi = m as FieldInfo;
				PropertyInfo pi = m as PropertyInfo;
				// Readonly and const fields cannot be written back, so they get no row.
				if (fi != null && (fi.IsInitOnly || fi.IsLiteral))
					continue;
				Type t = fi != null ? fi.FieldType : pi.PropertyType;
				// The value only seeds the control; the Row keeps target, so OK writes to this
				// same nested instance.
				object v = fi != null ? fi.GetValue(target) : pi.GetValue(target, null);
				string name = prefix + m.Name;
				if (hidden.Contains(name))
					continue;
				if (isSimple(t))
				{
					Row r = new Row();
					r.target = target;
					r.member = m;
					r.type = t;
					r.ctrl = makeControl(name, t, v);
					addLabel(name);
					r.ctrl.Location = new Point(140, y);
					r.ctrl.Width = 220;
					pnl.Controls.Add(r.ctrl);
					rows.Add(r);
					y += 26;
				}
				else if (v != null && t.IsClass && t.Namespace == typeof(dlgEditFields).Namespace && !(v is FieldList))
					addMembers(v, name + ".", depth + 1);
			}
		}
		Control makeControl(string name, Type t, object v)
		{
			if (t == typeof(bool))
			{
				CheckBox c = new CheckBox();
				c.Checked = (bool)v;
				return c;
			}
			if (t.IsEnum)
			{
				ComboBox cb = new ComboBox();
				cb.DropDownStyle = ComboBoxStyle.DropDownList;
				// Choices are looked up by the full dotted name.
				Array vals = enumChoices.ContainsKey(name) ? (Array)enumChoices[name] : Enum.GetValues(t);
				foreach (object e in vals)
					cb.Items.Add(e);
				cb.SelectedItem = v;
				// If a given choice list lacks the current value, the first choice is selected
				// instead.
				if (cb.SelectedIndex < 0 && cb.Items.Count > 0)
					cb.SelectedIndex = 0;
				return cb;
			}
			TextBox tx = new TextBox();
			if (isConverted(t))
			{
				// Written with the invariant converter so readControl can parse it back, e.g. a
				// Size as "10, 20".
				tx.Text = v == null ? "" : TypeDescriptor.GetConverter(t).ConvertToInvariantString(v);
				return tx;
			}
			// Any member whose dotted name contains "Password", in any case, is masked.
			if (name.IndexOf("Password", StringComparison.OrdinalIgnoreCase) >= 0)
				tx.PasswordChar = '*';
			// Invariant formatting pairs with the invariant parse in readControl; a double 1.5
			// shows "1.5" in every locale.
			tx.Text = v == null ? "" : (v is IFormattable ? ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture) : v.ToString());
			return tx;
		}
		object readControl(Row r)
		{
			if (r.type == typeof(bool))
				return ((CheckBox)r.ctrl).Checked;
			if (r.type.IsEnum)
				return ((ComboBox)r.ctrl).SelectedItem;
			string s = r.ctrl.Text;
			if (r.type == typeof(string))
				return s;
			if (isConverted(r.type))
				return s.Trim().Length == 0 && r.type == typeof(Font) ? null : TypeDescriptor.GetConverter(r.type).ConvertFromInvariantString(s);
			if (r.type == typeof(DateTime))
				return DateTime.Parse(s, CultureInfo.InvariantCulture);
			// Numeric types parse the trimmed text, so " 42 " gives 42 for an int, while "4.2"
			// throws and the caller reports it.
			return Convert.ChangeType(s.Trim(), r.type, CultureInfo.InvariantCulture);
		}
		private void btOK_Click(object sender, EventArgs e)
		{
			// Every row is read before any is written, so one bad value leaves the object
			// unchanged.
			object[] vals = new object[rows.Count];
			for (int i = 0; i < rows.Count; i++)
			{
				Row r = (Row)rows[i];
				try
				{
					vals[i] = readControl(r);
				}
				catch (Exception)
				{
					// The message shows the raw text that failed, and focus moves to its control
					// while the dialog stays open.
					MessageBox.Show(this, "Invalid value: " + r.ctrl.Text, Text);
					r.ctrl.Focus();
					return;
				}
			}
			for (int i = 0; i < rows.Count; i++)
			{
				Row r = (Row)rows[i];
				// A null value (an empty Font, or an enum box with nothing selected) skips the
				// write and keeps the old value.
				if (vals[i] == null)
					continue;
				if (r.member is FieldInfo)
					((FieldInfo)r.member).SetValue(r.target, vals[i]);
				else
					((PropertyInfo)r.member).SetValue(r.target, vals[i], null);
			}
			if (lstFields != null)
			{
				// The caller's own FieldList instance is emptied and refilled with clones of the
				// checked items, in list order.
				fieldsChosen.Clear();
				foreach (EPField f in lstFields.CheckedItems)
					fieldsChosen.Add((EPField)f.Clone());
			}
			// OK has no DialogResult of its own, so only this line closes the form, after all
			// values are stored.
			DialogResult = DialogResult.OK;
		}
	}
}
