/*
 * Supplies editors that give a property grid either a "..." button or a combo box for picking a
 * value. The button editors open a date or file dialog on click and pass a confirmed choice to
 * FirePickValue. The lookup editors fill a combo box from a fixed list of name/value pairs or from
 * a database query. Each type clones by building a fresh instance, copying only its own list or
 * connection and query, and serialises through ISerializable under short keys. MakeButton must run
 * before any click, because it stores the owner form that the dialogs are shown against.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	[Serializable]
	public class DataEditorButton : DataEditor, ICloneable , ISerializable
	{
		public DataEditorButton()
		{
		}

		/// <summary>
		/// Stores owner in form so that the dialogs opened by subclasses have a parent; subclasses
		/// call this first and then attach their click handlers.
		/// </summary>
		public virtual Button MakeButton(Form owner)
		{
            form = owner;
			Button b = new Button();
			b.BackColor = Color.FromArgb(255,236,233,216);
			b.Text = "...";
			return b;
		}

		#region ICloneable Members

		/// <summary>
		/// Returns a blank instance; form is not carried over, so MakeButton must be called on the
		/// clone before its dialogs can use an owner.
		/// </summary>
		public override object Clone()
		{
			return new DataEditorButton();
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Writes nothing, and the matching constructor reads nothing, so a round trip yields an
		/// instance with default state.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		protected DataEditorButton(SerializationInfo info, StreamingContext context)
		{
		}

		#endregion
	}

	[Serializable]
	public class DataEditorDatetime : DataEditorButton, ISerializable , ICloneable 
	{
		public DataEditorDatetime()
		{
		}

		public override Button MakeButton(Form owner)
		{
			Button b = base.MakeButton (owner);
			b.Click += new System.EventHandler(this.onButtonClick);
			return b;
		}

		/// <summary>
		/// Preloads the dialog with currentValue converted by clsProperty.ToDateTime; FirePickValue
		/// runs only when the user confirms with OK, so cancelling fires nothing.
		/// </summary>
		private void onButtonClick(object sender, EventArgs e)
		{
			dlgSelectDateTime diag = new dlgSelectDateTime();
			diag.LoadData(clsProperty.ToDateTime(currentValue));
            if (clsAppGlobals.ShowModule(diag,form) == DialogResult.OK)
			{
				FirePickValue(diag.dRet);
			}
		}

		#region ICloneable Members

		public override object Clone()
		{
			return new DataEditorDatetime();
		}

		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		protected DataEditorDatetime(SerializationInfo info, StreamingContext context)
		{
		}

		#endregion
	}

	[Serializable]
	public class DataEditorFile : DataEditorButton, ISerializable, ICloneable 
	{
		public DataEditorFile()
		{
		}

		public override Button MakeButton(Form owner)
		{
			Button b = base.MakeButton (owner);
			b.Click += new System.EventHandler(this.onButtonClick);
			return b;
		}

		private void onButtonClick(object sender, EventArgs e)
		{
			OpenFileDialog diag = new OpenFileDialog();
			// Preselects the current value only when it names an existing file; any error from
			// converting or checking it is swallowed, so the dialog still opens with no file name.
			if(currentValue != null)
			{
				try
				{
					string sfile = currentValue.ToString();
					if(System.IO.File.Exists(sfile))
					{
						diag.FileName = sfile;
					}
				}
				catch
				{}
			}
			if (clsAppGlobals.ShowModule(diag,form) == DialogResult.OK)
			{
				FirePickValue(diag.FileName);
			}
		}

		#region ICloneable Members

		public override object Clone()
		{
			return new DataEditorFile();
		}

		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		protected DataEditorFile(SerializationInfo info, StreamingContext context)
		{
		}

		#endregion
	}


	[Serializable]
	public class DataEditorLookupYesNo : DataEditor, ISerializable, ICloneable
	{
		public DataEditorLookupYesNo()
		{
		}

		/// <summary>
		/// Returns a plain ComboLook; subclasses override this to return a list-backed or
		/// query-backed combo.
		/// </summary>
		public virtual ComboBox MakeComboBox()
		{
			return new ComboLook();
		}

		#region ICloneable Members

		public override object Clone()
		{
			return new DataEditorLookupYesNo();
		}

		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		protected DataEditorLookupYesNo(SerializationInfo info, StreamingContext context)
		{
		}

		#endregion
	}

	[Serializable]
	public class LookupConst : ISerializable
	{
		public string sName = "";
		public object val = null;

		public LookupConst()
		{
		}

		#region ISerializable Members

		/// <summary>
		/// A null val is replaced by the string "void" before it is written, and this also sets the
		/// field on this instance, so a deserialised copy holds "void" rather than null.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("n",sName);
			if(val == null)
				val = "void";
			info.AddValue("v",new clsProperty(val), typeof(clsProperty));
		}

		/// <summary>
		/// Unwraps the clsProperty written under "v" back to its core value.
		/// </summary>
		protected LookupConst(SerializationInfo info, StreamingContext context)
		{
			sName = info.GetString("n");
			clsProperty prop = (clsProperty)info.GetValue("v",typeof(clsProperty));
			val = prop.getCoreValue();
		}

		#endregion
	}

	[Serializable]
	public class DataEditorLookup : DataEditorLookupYesNo, ISerializable, ICloneable
	{
		public LookupConst[] values = null;

		public DataEditorLookup()
		{
		}

		/// <summary>
		/// Adds each LookupConst object itself as an item; a null list gives an empty combo.
		/// </summary>
		public override ComboBox  MakeComboBox()
		{
			ComboLookupConsts c = new ComboLookupConsts();
			if(values != null)
			{
				for(int i=0;i<values.Length;i++)
				{
					c.Items.Add(values[i]);
				}
			}
			return c;
		}

		#region ICloneable Members

		public override object Clone()
		{
			// Each entry is rebuilt as a new LookupConst, so the clone's array is independent; val
			// is assigned rather than cloned.
			DataEditorLookup d = new DataEditorLookup();
			if(values != null)
			{
				d.values = new LookupConst[values.Length];
				for(int i=0;i<values.Length;i++)
				{
					d.values[i] = new LookupConst();
					d.values[i].sName = values[i].sName;
					d.values[i].val = values[i].val;
				}
			}
			return d;
		}

		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writes the count under "n" and then one entry per key; for example, three values
			// give n=3, v0, v1 and v2, and a null list writes n=0.
			int ncnt = 0;
			if(values != null)
				ncnt = values.Length;
			info.AddValue("n",ncnt);
			for(int i=0;i<ncnt;i++)
			{
				info.AddValue("v" + i.ToString(),values[i],typeof(LookupConst));
			}
		}

		protected DataEditorLookup(SerializationInfo info, StreamingContext context)
		{
			// A stored count of zero leaves values null rather than creating an empty array.
			int ncnt = info.GetInt32("n");
			if(ncnt > 0)
			{
				values = new LookupConst[ncnt];
				for(int i=0;i<ncnt;i++)
				{
					values[i] = (LookupConst)info.GetValue("v" + i.ToString(),typeof(LookupConst));
				}
			}
		}

		#endregion

		public override string ToString()
		{
			if(values == null)
				return "Options:0";
			else return "Options:" + values.Length.ToString();
		}
	}

	[Serializable]
	public class DataEditorLookupDB : DataEditorLookupYesNo, ISerializable, ICloneable
	{
		public EPConnectionString connect = null;
		public EPQuery qry = null;

		public DataEditorLookupDB()
		{
		}


		/// <summary>
		/// Returns null when the connection or query is missing, when either string is empty, or
		/// when LoadData fails, so callers must handle a null combo.
		/// </summary>
		public override ComboBox  MakeComboBox()
		{
			if(connect != null && qry != null)
			{
				string sqry = connect.ConnectionString;
				string select = qry.SelectQuery((EPParentTable)null);
				if(sqry.Length > 0 && select.Length > 0)
				{
					ComboLookupData c = new ComboLookupData();
					System.Data.OleDb.OleDbConnection con = new System.Data.OleDb.OleDbConnection(sqry);
					if(c.LoadData(select,con))
						return c;
				}
			}
			return null;
		}


		#region ICloneable Members

		public override object Clone()
		{
			DataEditorLookupDB d = new DataEditorLookupDB();
			if(connect != null)
				d.connect = (EPConnectionString)connect.Clone();
			if(qry != null)
				d.qry = (EPQuery)qry.Clone();
			return d;
		}

		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Missing objects are replaced with new empty ones so that both keys are always
			// written; this also assigns them on this instance.
			if(connect == null)
				connect = new EPConnectionString();
			if(qry == null)
				qry = new EPQuery();
			info.AddValue("c",connect,typeof(EPConnectionString));
			info.AddValue("q",qry,typeof(EPQuery));
		}

		protected DataEditorLookupDB(SerializationInfo info, StreamingContext context)
		{
			connect = (EPConnectionString) info.GetValue("c",typeof(EPConnectionString));
			qry = (EPQuery) info.GetValue("q",typeof(EPQuery));
		}

		#endregion

		public override string ToString()
		{
			return "Query";
		}
	}

}
