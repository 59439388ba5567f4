using System;
using Microsoft.Win32;

namespace CyvoLix
{
	/// <summary>
	/// Values of one section of the program's settings, kept in the registry under
	/// HKEY_CURRENT_USER, in the program's key (KEY_Base)\&lt;section&gt;. A value that is missing or
	/// cannot be read gives "" or 0.
	/// </summary>
	public class EPAppReg
	{
		public const string KEY_Base = "Software\\Ixnorel\\Limnor";
		private string sSection = "";

		protected EPAppReg()
		{
		}
		public EPAppReg(string section)
		{
			sSection = section;
		}
		/// <summary>
		/// The name of the section (the subkey under the program's key).
		/// </summary>
		public virtual string MainRegistryKey
		{
			get { return sSection; }
		}
		string keyPath
		{
			get
			{
				string s = MainRegistryKey;
				return string.IsNullOrEmpty(s) ? KEY_Base : KEY_Base + "\\" + s;
			}
		}

		public object GetRegValue(string name)
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, false))
				{
					if (key != null)
						return key.GetValue(name);
				}
			}
			catch (Exception)
			{
			}
			return null;
		}
		public bool HasValue(string name)
		{
			return GetRegValue(name) != null;
		}
		public string GetRegValueString(string name)
		{
			return clsProperty.ToString(GetRegValue(name));
		}
		public int GetRegValueInt(string name)
		{
			return clsProperty.ToInt(GetRegValue(name));
		}
		public short GetRegValueShort(string name)
		{
			return clsProperty.ToInt16(GetRegValue(name));
		}
		public long GetRegValueLong(string name)
		{
			return clsProperty.ToLong(GetRegValue(name));
		}
		public double GetRegValueDouble(string name)
		{
			return clsProperty.ToDouble(GetRegValue(name));
		}
		/// <summary>
		/// Integers are stored as DWORD/QWORD values, anything else as its invariant text.
		/// </summary>
		public void SetRegValue(string name, object val)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
			{
				if (val is int || val is short || val is byte || val is bool)
					key.SetValue(name, clsProperty.ToInt(val), RegistryValueKind.DWord);
				else if (val is long)
					key.SetValue(name, (long)val, RegistryValueKind.QWord);
				else
					key.SetValue(name, clsProperty.ToString(val), RegistryValueKind.String);
			}
		}
	}
}
