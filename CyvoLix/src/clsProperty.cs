/*
 * Holds one property value in oValue and converts values set into the type already held. Several
 * subclasses override setProperty, setTypeAndValue, Clone2 and ToDispString to keep a fixed value
 * type. The static To* helpers convert loosely: null, DBNull and unreadable input give a zero-like
 * default rather than an exception, and text is read with the invariant culture. The value is
 * serialized under the key "v".
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// The value of one performer property. setProperty keeps the type of the value already held
	/// (a long stays a long when an int is set); setTypeAndValue replaces both.
	/// </summary>
	[Serializable]
	public class clsProperty : ISerializable
	{
		/// <summary>
		/// The runtime type of this value drives conversion in setProperty; while it is null,
		/// values are stored unconverted.
		/// </summary>
		protected object oValue = null;
		/// <summary>
		/// Not serialized, so it must be set again after loading, for example through AssignOwner.
		/// </summary>
		[NonSerialized]
		public IPerformer owner = null;

		public clsProperty()
		{
		}
		public clsProperty(object v)
		{
			oValue = v;
		}
		protected clsProperty(SerializationInfo info, StreamingContext context)
		{
			oValue = info.GetValue("v", typeof(object));
		}
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			object v = oValue;
			// A value whose type is not serializable is written as null, so serializing does not
			// throw, and it is read back as null.
			if (v != null && !v.GetType().IsSerializable)
				v = null;
			info.AddValue("v", v, typeof(object));
		}

		/// <summary>
		/// Sets the value, converted to the type of the value held; returns true when the value
		/// changed.
		/// </summary>
		public virtual bool setProperty(object v)
		{
			// Example: with a long 5 held, setting the int 7 stores a long 7, and the change
			// returns true.
			object n = ConvertTo(v, oValue == null ? null : oValue.GetType());
			// The static object.Equals handles nulls and compares boxed values by value.
			if (Equals(n, oValue))
				return false;
			oValue = n;
			return true;
		}
		public virtual bool setProperty(object key, object v)
		{
			// A single-valued property ignores the key.
			return setProperty(v);
		}
		public virtual void setTypeAndValue(object v)
		{
			oValue = v;
		}
		/// <summary>
		/// Sets the value from the text typed in the property window.
		/// </summary>
		public virtual bool FromString(string s)
		{
			return setProperty(s);
		}
		public virtual object getValue()
		{
			return oValue;
		}
		public virtual object getCoreValue()
		{
			return oValue;
		}
		public virtual object getCoreValue(object key)
		{
			return getCoreValue();
		}
		public virtual bool IsMultipleValued()
		{
			return false;
		}
		public virtual int SelectIndex()
		{
			return 0;
		}
		public virtual string getRTPI()
		{
			return null;
		}
		public virtual string ToDispString()
		{
			return ToString();
		}
		public override string ToString()
		{
			return ToString(getCoreValue());
		}
		/// <summary>
		/// A copy whose value is cloned where the value can be.
		/// </summary>
		public virtual clsProperty Clone2()
		{
			// MemberwiseClone shares owner; strings are skipped because they are immutable.
			clsProperty p = (clsProperty)MemberwiseClone();
			ICloneable c = oValue as ICloneable;
			if (c != null && !(oValue is string))
				p.oValue = c.Clone();
			return p;
		}

		/// <summary>
		/// Makes every property value of the performer know its owner. It takes the stored
		/// descriptors, as the indexer of a performer may first read its live control.
		/// </summary>
		public static void AssignOwner(IPerformer obj)
		{
			// Null descriptors are skipped.
			for (int i = 0; i < obj.Count; i++)
			{
				clsPropertyDesc d = obj.GetDescObject(i);
				if (d != null)
					d.SetOwner(obj);
			}
		}

		static object ConvertTo(object v, Type t)
		{
			// No conversion when the value is null, the target type is unknown or the value
			// already fits.
			if (v == null || t == null || t.IsInstanceOfType(v))
				return v;
			try
			{
				if (t.IsEnum)
				{
					// Enum names are matched ignoring case; numbers map through Enum.ToObject.
					if (v is string)
						return Enum.Parse(t, (string)v, true);
					return Enum.ToObject(t, v);
				}
				if (t == typeof(bool))
					return ToBool(v);
				if (t == typeof(Color))
					return ToColor(v);
				// Example: "1.5" into a double gives 1.5 with a period in every locale.
				if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t))
					return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
			}
			// A failed or unsupported conversion returns v unchanged, so "abc" set on an int
			// property stores the string.
			return v;
		}

		public static bool ToBool(object v)
		{
			if (v == null || v == DBNull.Value)
				return false;
			if (v is bool)
				return (bool)v;
			if (v is string)
			{
				string s = ((string)v).Trim();
				// "true", "yes" and "on" are matched ignoring case after trimming; numeric text is
				// true when nonzero, so "0.0" is false; other text is false.
				if (string.Compare(s, "true", true) == 0 || string.Compare(s, "yes", true) == 0 || string.Compare(s, "on", true) == 0)
					return true;
				double d;
				if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
					return d != 0;
				return false;
			}
			try
			{
				// Other types count as true when nonzero; a value that cannot convert gives false.
				return Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0;
			}
			catch (Exception)
			{
				return false;
			}
		}
		static double ToNumber(object v)
		{
			if (v == null || v == DBNull.Value)
				return 0;
			if (v is bool)
				return (bool)v ? 1 : 0;
			if (v is string)
			{
				double d;
				if (double.TryParse(((string)v).Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d))
					return d;
				return 0;
			}
			if (v is char)
				return (char)v;
			// A DateTime becomes its OLE Automation date number.
			if (v is DateTime)
				return ((DateTime)v).ToOADate();
			try
			{
				return Convert.ToDouble(v, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return 0;
			}
		}
		/// <summary>
		/// Clamped, then Math.Round (half to even), then cast: "2.5" gives 2, "3.5" gives 4, 1e12
		/// gives int.MaxValue.
		/// </summary>
		public static int ToInt(object v) { return (int)Math.Round(Math.Max(int.MinValue, Math.Min(int.MaxValue, ToNumber(v)))); }
		public static short ToInt16(object v) { return (short)Math.Round(Math.Max(short.MinValue, Math.Min(short.MaxValue, ToNumber(v)))); }
		/// <summary>
		/// A long is returned directly, because passing it through double loses precision above
		/// 2^53.
		/// </summary>
		public static long ToLong(object v) { if (v is long) return (long)v; return (long)Math.Round(Math.Max(long.MinValue, Math.Min(long.MaxValue, ToNumber(v)))); }
		public static ushort ToU16(object v) { return (ushort)Math.Round(Math.Max(0, Math.Min(ushort.MaxValue, ToNumber(v)))); }
		public static uint ToU32(object v) { return (uint)Math.Round(Math.Max(0, Math.Min(uint.MaxValue, ToNumber(v)))); }
		public static ulong ToU64(object v) { if (v is ulong) return (ulong)v; return (ulong)Math.Round(Math.Max(0, Math.Min(ulong.MaxValue, ToNumber(v)))); }
		public static byte ToByte(object v) { return (byte)Math.Round(Math.Max(0, Math.Min(byte.MaxValue, ToNumber(v)))); }
		public static sbyte ToSByte(object v) { return (sbyte)Math.Round(Math.Max(sbyte.MinValue, Math.Min(sbyte.MaxValue, ToNumber(v)))); }
		public static float ToFloat(object v) { return (float)ToNumber(v); }
		public static double ToDouble(object v) { return ToNumber(v); }
		public static char ToChar(object v)
		{
			string s = v as string;
			if (s != null)
				return s.Length > 0 ? s[0] : '\0';
			// A number gives the character of that code, e.g. 65 gives 'A'; an empty string gives
			// '\0'.
			return (char)ToU16(v);
		}
		public static string ToString(object v)
		{
			if (v == null || v == DBNull.Value)
				return "";
			// Formatted with the invariant culture, so 1.5 gives "1.5".
			if (v is IFormattable)
				return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
			return v.ToString();
		}
		public static DateTime ToDateTime(object v)
		{
			if (v is DateTime)
				return (DateTime)v;
			if (v is string)
			{
				DateTime d;
				if (DateTime.TryParse((string)v, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
					return d;
				return DateTime.MinValue;
			}
			if (v == null || v == DBNull.Value)
				return DateTime.MinValue;
			return DateTime.FromOADate(ToNumber(v));
		}
		public static Color ToColor(object v)
		{
			if (v is Color)
				return (Color)v;
			string s = v as string;
			if (s != null)
			{
				int n;
				// Integer text is read as ARGB, e.g. "-16777216" gives opaque black; other text is
				// taken as a color name.
				if (!int.TryParse(s, out n))
					return Color.FromName(s);
				return Color.FromArgb(n);
			}
			if (v == null || v == DBNull.Value)
				return Color.Empty;
			return Color.FromArgb(ToInt(v));
		}
		public static byte[] ToBytes(object v)
		{
			if (v is byte[])
				return (byte[])v;
			if (v == null || v == DBNull.Value)
				return new byte[0];
			// Other values become the UTF-8 bytes of their ToString text.
			return System.Text.Encoding.UTF8.GetBytes(ToString(v));
		}
	}
}
