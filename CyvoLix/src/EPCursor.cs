/*
 * Stores a cursor by a standard cursor name or a cursor file path and builds the Windows Forms
 * Cursor only when cur is first read. The Cursor object is not serialized and is rebuilt after
 * loading or cloning. clsPropCursor turns any value a user or action sets into an EPCursor. Names,
 * files, Cursor objects and EPCursor values are all accepted. clsPropCursorDesc offers the
 * standard names, read by reflection from the Cursors class, as the selection list.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A cursor kept by name: one of the standard cursors (the names of the Cursors class), or
	/// a cursor file when sFile is set.
	/// </summary>
	[Serializable]
	public class EPCursor : ICloneable
	{
		public string sName = "Default";
		public string sFile = "";
		[NonSerialized]
		private Cursor cursor = null;

		public EPCursor()
		{
		}
		public EPCursor(string name)
		{
			sName = name;
		}
		/// <summary>
		/// The standard cursors' names.
		/// </summary>
		public static string[] StandardNames
		{
			get
			{
				PropertyInfo[] ps = typeof(Cursors).GetProperties(BindingFlags.Public | BindingFlags.Static);
				string[] names = new string[ps.Length];
				for (int i = 0; i < ps.Length; i++)
					names[i] = ps[i].Name;
				Array.Sort(names);
				return names;
			}
		}
		/// <summary>
		/// The EPCursor of a standard cursor, or null when c is not one.
		/// </summary>
		public static EPCursor FromCursor(Cursor c)
		{
			foreach (PropertyInfo p in typeof(Cursors).GetProperties(BindingFlags.Public | BindingFlags.Static))
			{
				// Compares by reference with each standard Cursors property, so a cursor loaded
				// from a file never matches.
				if (p.GetValue(null, null) == c)
				{
					EPCursor e = new EPCursor(p.Name);
					e.cursor = c;
					return e;
				}
			}
			return null;
		}
		public Cursor cur
		{
			get
			{
				if (cursor == null)
				{
					// The file is tried first. If it cannot be loaded, the name is used instead.
					if (!string.IsNullOrEmpty(sFile))
					{
						try
						{
							cursor = new Cursor(clsPropFile.GetFilePath(sFile));
						}
						catch (Exception)
						{
						}
					}
					if (cursor == null)
					{
						// The name lookup ignores case. An unknown name gives Cursors.Default.
						PropertyInfo p = typeof(Cursors).GetProperty(sName, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
						cursor = p == null ? Cursors.Default : (Cursor)p.GetValue(null, null);
					}
				}
				return cursor;
			}
		}
		public object Clone()
		{
			EPCursor e = new EPCursor(sName);
			e.sFile = sFile;
			return e;
		}
		public override bool Equals(object obj)
		{
			EPCursor e = obj as EPCursor;
			// Names compare without case and file paths with case, matching GetHashCode, which
			// lowers the name.
			return e != null && string.Compare(e.sName, sName, true) == 0 && e.sFile == sFile;
		}
		public override int GetHashCode()
		{
			return sName.ToLowerInvariant().GetHashCode() ^ sFile.GetHashCode();
		}
		public override string ToString()
		{
			return string.IsNullOrEmpty(sFile) ? sName : sFile;
		}
	}

	/// <summary>
	/// A cursor property; a standard cursor's name, a cursor file (*.cur, *.ani), a Cursor or an
	/// EPCursor may be set.
	/// </summary>
	[Serializable]
	public class clsPropCursor : clsProperty
	{
		public clsPropCursor() : base(new EPCursor()) { }
		/// <summary>
		/// The base loads the raw value first; it is then converted so oValue always holds an
		/// EPCursor.
		/// </summary>
		protected clsPropCursor(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			oValue = ToEPCursor(oValue);
		}
		public override void setTypeAndValue(object v)
		{
			oValue = ToEPCursor(v);
		}
		public override bool setProperty(object v)
		{
			// A Cursor that is already the one in use counts as no change. Without this check, a
			// cursor loaded from a file would be turned into the Default EPCursor.
			if (v is Cursor && oValue is EPCursor && ((EPCursor)oValue).cur == v)
				return false;
			EPCursor e = ToEPCursor(v);
			if (e.Equals(oValue))
				return false;
			oValue = e;
			return true;
		}
		public override string ToDispString()
		{
			return ToEPCursor(oValue).ToString();
		}
		public static EPCursor ToEPCursor(object v)
		{
			EPCursor e = v as EPCursor;
			if (e != null)
				return e;
			Cursor c = v as Cursor;
			if (c != null)
			{
				e = EPCursor.FromCursor(c);
				// A cursor that is not a standard one becomes the Default cursor.
				return e == null ? new EPCursor() : e;
			}
			string s = v as string;
			if (s != null)
			{
				s = s.Trim();
				e = new EPCursor();
				// Only a .cur or .ani extension makes the text a file. Example: "arrow.ani" sets
				// sFile, "Hand" sets sName, and "" keeps the name Default.
				string ext = System.IO.Path.GetExtension(s).ToLowerInvariant();
				if (ext == ".cur" || ext == ".ani")
					e.sFile = s;
				else if (s.Length > 0)
					e.sName = s;
				return e;
			}
			return new EPCursor();
		}
		public static Cursor ToCursor(object v)
		{
			return ToEPCursor(v).cur;
		}
	}
	public class clsPropCursorDesc : clsPropertyDesc
	{
		public clsPropCursorDesc() { clsInit(); }
		public clsPropCursorDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropCursor();
		}
		public override stPropertySelection[] GetSelectionList()
		{
			string[] names = EPCursor.StandardNames;
			stPropertySelection[] ss = new stPropertySelection[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				ss[i] = new stPropertySelection();
				ss[i].DisplayText = names[i];
				ss[i].Value = names[i];
			}
			return ss;
		}
		public override int SelectIndex()
		{
			// The lookup is exact and case-sensitive, so "hand" gives -1 even though cur accepts
			// it. A file cursor keeps the name Default and so selects Default.
			return Array.IndexOf(EPCursor.StandardNames, clsPropCursor.ToEPCursor(objProperty.getCoreValue()).sName);
		}
	}
}
