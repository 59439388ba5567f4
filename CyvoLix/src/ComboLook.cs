using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A drop-down cell editor that shows names and stands for values. Its items are LookupConst
	/// (sName shown, val the value); this one offers Yes (true) and No (false).
	/// </summary>
	public class ComboLook : ComboBox
	{
		public ComboLook()
			: this(true)
		{
		}
		protected ComboLook(bool yesNo)
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			FormattingEnabled = true;
			Format += new ListControlConvertEventHandler(onFormat);
			if (yesNo)
			{
				AddItem("Yes", true);
				AddItem("No", false);
			}
		}

		void onFormat(object sender, ListControlConvertEventArgs e)
		{
			LookupConst c = e.ListItem as LookupConst;
			if (c != null)
				e.Value = c.sName;
		}

		public void AddItem(string name, object value)
		{
			LookupConst c = new LookupConst();
			c.sName = name;
			c.val = value;
			Items.Add(c);
		}

		/// <summary>
		/// The value of the selected item (null with none); setting it selects the item of that
		/// value.
		/// </summary>
		public object LookupValue
		{
			get
			{
				LookupConst c = SelectedItem as LookupConst;
				return c == null ? null : c.val;
			}
			set
			{
				SelectedIndex = -1;
				for (int i = 0; i < Items.Count; i++)
				{
					LookupConst c = Items[i] as LookupConst;
					if (c != null && sameValue(c.val, value))
					{
						SelectedIndex = i;
						break;
					}
				}
			}
		}

		static bool sameValue(object a, object b)
		{
			if (Equals(a, b))
				return true;
			if (a is bool)
				return b != null && b != DBNull.Value && (bool)a == clsProperty.ToBool(b);
			return a != null && b != null && clsProperty.ToString(a) == clsProperty.ToString(b);
		}
	}

	/// <summary>
	/// A drop-down of fixed options; the caller adds them as LookupConst items.
	/// </summary>
	public class ComboLookupConsts : ComboLook
	{
		public ComboLookupConsts()
			: base(false)
		{
		}
	}

	/// <summary>
	/// A drop-down whose options come from a query: the first column is the value and the second,
	/// where there is one, the name shown.
	/// </summary>
	public class ComboLookupData : ComboLook
	{
		public ComboLookupData()
			: base(false)
		{
		}

		/// <summary>
		/// Fills the options from the query; false, with no options, when it fails or returns no
		/// column.
		/// </summary>
		public bool LoadData(string select, DbConnection con)
		{
			Items.Clear();
			try
			{
				DataTable tbl = new DataTable();
				con.Open();
				try
				{
					DbCommand cmd = con.CreateCommand();
					cmd.CommandText = select;
					using (DbDataReader r = cmd.ExecuteReader())
						tbl.Load(r);
				}
				finally
				{
					con.Close();
				}
				if (tbl.Columns.Count == 0)
					return false;
				int nameCol = tbl.Columns.Count > 1 ? 1 : 0;
				foreach (DataRow row in tbl.Rows)
					AddItem(clsProperty.ToString(row[nameCol]), row[0]);
				return true;
			}
			catch (Exception)
			{
				Items.Clear();
				return false;
			}
		}
	}
}
