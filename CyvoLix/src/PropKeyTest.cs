using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Tests whether given keys were down at the last keyboard event (eArgs). The keys tested
	/// are the key given when the property is read (a Keys value, its number, or text such as
	/// "Control, A" or "Ctrl+Shift+F1"), else the keys this property holds. The result is true
	/// when the key code matches (if one is given) and all given modifier keys were down.
	/// </summary>
	[Serializable]
	public class PropKeyTest : clsProperty
	{
		[NonSerialized]
		public KeyEventArgs eArgs = null;

		public PropKeyTest() : base(Keys.None) { }
		protected PropKeyTest(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			oValue = ToKeys(oValue);
		}
		public static Keys ToKeys(object v)
		{
			if (v is Keys)
				return (Keys)v;
			string s = v as string;
			if (s != null)
			{
				s = s.Trim();
				if (s.Length == 0)
					return Keys.None;
				int n;
				if (int.TryParse(s, out n))
					return (Keys)n;
				Keys k = Keys.None;
				foreach (string p0 in s.Split('+', ',', '|'))
				{
					string p = p0.Trim();
					if (p.Length == 0)
						continue;
					if (string.Compare(p, "Ctrl", true) == 0)
						p = "Control";
					try
					{
						k |= (Keys)Enum.Parse(typeof(Keys), p, true);
					}
					catch (ArgumentException)
					{
					}
				}
				return k;
			}
			if (v == null || v == DBNull.Value)
				return Keys.None;
			return (Keys)ToInt(v);
		}
		public bool Test(Keys keys)
		{
			if (eArgs == null || keys == Keys.None)
				return false;
			Keys code = keys & Keys.KeyCode;
			Keys mods = keys & Keys.Modifiers;
			if (code != Keys.None && eArgs.KeyCode != code)
				return false;
			return (eArgs.Modifiers & mods) == mods;
		}
		public override void setTypeAndValue(object v)
		{
			oValue = ToKeys(v);
		}
		public override bool setProperty(object v)
		{
			Keys k = ToKeys(v);
			if (oValue is Keys && (Keys)oValue == k)
				return false;
			oValue = k;
			return true;
		}
		public override bool IsMultipleValued()
		{
			return true;
		}
		public override object getCoreValue()
		{
			return Test(ToKeys(oValue));
		}
		public override object getCoreValue(object key)
		{
			if (key == null)
				return getCoreValue();
			return Test(ToKeys(key));
		}
		public override string ToDispString()
		{
			return ToKeys(oValue).ToString();
		}
	}
	public class PropKeyTestDesc : clsPropertyDesc
	{
		public PropKeyTestDesc() { clsInit(); }
		public PropKeyTestDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new PropKeyTest();
		}
	}
}
