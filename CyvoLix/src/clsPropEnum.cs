/*
 * Provides a generic enum property whose enum type is the runtime type of its current value, and a
 * descriptor that lists that enum's names in a drop-down. Both setters convert through ToEnum.
 * ToEnum maps strings, numbers and other enums into the target type, and its null result means the
 * value stays unchanged. The remaining classes only choose the starting value, and with it the
 * enum type, for particular settings.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A property holding a value of one enum type, given by the value it starts with. Names,
	/// numbers and values of the enum are accepted; anything that is not one of its values
	/// leaves the property unchanged.
	/// </summary>
	[Serializable]
	public class clsPropEnum : clsProperty
	{
		public clsPropEnum(Enum def) : base(def) { }
		protected clsPropEnum(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public Type EnumType
		{
			// The type comes from the stored value, so oValue must hold an enum. The setters store
			// only ToEnum results, which keep it one.
			get { return oValue.GetType(); }
		}
		/// <summary>
		/// The value of enum type t that v stands for, or null.
		/// </summary>
		public static object ToEnum(Type t, object v)
		{
			// DBNull counts as no value, like null.
			if (v == null || v == DBNull.Value)
				return null;
			if (v.GetType() == t)
				return v;
			object e = null;
			try
			{
				string s = v as string;
				if (s != null)
				{
					s = s.Trim();
					double d;
					// Numeric text is tried before names and is truncated toward zero, so "2.9"
					// becomes 2. Other text is matched to a member name, ignoring case.
					if (double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d))
						e = Enum.ToObject(t, (long)d);
					else
						e = Enum.Parse(t, s, true);
				}
				else if (v is Enum || v is IConvertible)
					e = Enum.ToObject(t, ToLong(v));
			}
			catch (Exception)
			{
				// Parse failures and out-of-range conversions end as null instead of propagating.
				return null;
			}
			if (e == null)
				return null;
			// A number that names no member is refused unless the enum has FlagsAttribute, where
			// combined values pass. For an enum with members 0 to 3, 99 gives null.
			if (Enum.IsDefined(t, e) || t.IsDefined(typeof(FlagsAttribute), false))
				return e;
			return null;
		}
		public override void setTypeAndValue(object v)
		{
			object e = ToEnum(EnumType, v);
			if (e != null)
				oValue = e;
		}
		public override bool setProperty(object v)
		{
			object e = ToEnum(EnumType, v);
			// False covers both an unconvertible value and an unchanged one, so true means the
			// stored value really changed.
			if (e == null || e.Equals(oValue))
				return false;
			oValue = e;
			return true;
		}
		public override int SelectIndex()
		{
			// Position of the value in GetValues order, or -1 if absent, such as a combined Flags
			// value. GetNames in GetSelectionList uses the same order, so the index matches the
			// drop-down.
			return Array.IndexOf(Enum.GetValues(EnumType), oValue);
		}
		public override string ToDispString()
		{
			return oValue.ToString();
		}
	}

	/// <summary>
	/// Describes an enum property: its values are chosen from a drop-down list.
	/// </summary>
	public class clsPropEnumDesc : clsPropertyDesc
	{
		public clsPropEnumDesc() { }
		public clsPropEnumDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		public override stPropertySelection[] GetSelectionList()
		{
			Type t = ((clsPropEnum)objProperty).EnumType;
			string[] names = Enum.GetNames(t);
			stPropertySelection[] ss = new stPropertySelection[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				ss[i] = new stPropertySelection();
				ss[i].DisplayText = names[i];
				// The value offered is the member name, a string that ToEnum accepts through
				// Enum.Parse.
				ss[i].Value = names[i];
			}
			return ss;
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
	}

	[Serializable]
	public class clsPropPrintOption : clsPropEnum
	{
		public clsPropPrintOption() : base(enumPrintOption.BestFit) { }
		protected clsPropPrintOption(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public static enumPrintOption ToPrintOption(object v)
		{
			object e = ToEnum(typeof(enumPrintOption), v);
			// Unknown input falls back to BestFit, the same as the default value.
			return e == null ? enumPrintOption.BestFit : (enumPrintOption)e;
		}
	}
	public class clsPropPrintOptionDesc : clsPropEnumDesc
	{
		public clsPropPrintOptionDesc() { clsInit(); }
		public clsPropPrintOptionDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropPrintOption();
		}
	}

	/// <summary>
	/// The security of a page template: who may open it (see clsAppGlobals.CheckPagePermission).
	/// </summary>
	public class clsPropSecurityDesc : clsPropEnumDesc
	{
		public clsPropSecurityDesc() { clsInit(); }
		public clsPropSecurityDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			// A plain clsPropEnum is enough here: this starting value alone fixes the enum type
			// the descriptor lists.
			objProperty = new clsPropEnum(enumSecurityTypes.NotProtected);
		}
	}

	public class clsPropPageBorderDesc : clsPropEnumDesc
	{
		public clsPropPageBorderDesc() { clsInit(); }
		public clsPropPageBorderDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropEnum(FormBorderStyle.Sizable);
		}
	}

	public class clsPropWinStateDesc : clsPropEnumDesc
	{
		public clsPropWinStateDesc() { clsInit(); }
		public clsPropWinStateDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropEnum(FormWindowState.Normal);
		}
	}

	public class clsPropRightToLeftDesc : clsPropEnumDesc
	{
		public clsPropRightToLeftDesc() { clsInit(); }
		public clsPropRightToLeftDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropEnum(RightToLeft.No);
		}
	}
}
