/*
 * Holds a point, a size or a rectangle as the System.Drawing value itself. Every value set or
 * shown passes through the static ToPoint, ToSize or ToRect, which accept the value type, its
 * float form (rounded), a related type, or text. Text is read by the shared ParseInts. setProperty
 * stores the converted value and returns false when it equals the one held. Each descriptor's
 * clsInit gives it a fresh default property.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// A point, typed as "x, y".
	/// </summary>
	[Serializable]
	public class clsPropPoint : clsProperty
	{
		public clsPropPoint() : base(Point.Empty) { }
		protected clsPropPoint(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public override void setTypeAndValue(object v)
		{
			// Converting here keeps the held value a Point whatever is passed; an unrecognized
			// value gives Point.Empty.
			oValue = ToPoint(v);
		}
		public override bool setProperty(object v)
		{
			Point p = ToPoint(v);
			// The type test covers a held value of another type, such as one read back by
			// deserialization.
			if (oValue is Point && (Point)oValue == p)
				return false;
			oValue = p;
			return true;
		}
		public override string ToDispString()
		{
			Point p = ToPoint(oValue);
			// Gives the "x, y" form that ParseInts reads back, e.g. (10, -5) gives "10, -5".
			return p.X.ToString() + ", " + p.Y.ToString();
		}
		public static Point ToPoint(object v)
		{
			if (v is Point)
				return (Point)v;
			if (v is PointF)
				return Point.Round((PointF)v);
			if (v is Size)
				return new Point((Size)v);
			string s = v as string;
			if (s != null)
			{
				// Text with one number, such as "10", gives (10, 0), because missing integers stay
				// 0.
				int[] n = ParseInts(s, 2);
				return new Point(n[0], n[1]);
			}
			return Point.Empty;
		}
		/// <summary>
		/// The first count integers of a text such as "10, 20" or "{X=10,Y=20}"; missing ones are 0.
		/// </summary>
		internal static int[] ParseInts(string s, int count)
		{
			int[] ret = new int[count];
			int k = 0, i = 0;
			// Each pass skips to the next digit or minus sign, then takes an optional minus and
			// the digits after it.
			while (i < s.Length && k < count)
			{
				while (i < s.Length && !char.IsDigit(s[i]) && s[i] != '-')
					i++;
				int st = i;
				if (i < s.Length && s[i] == '-')
					i++;
				while (i < s.Length && char.IsDigit(s[i]))
					i++;
				int n;
				// Trace of "{X=10,Y=-20}": the first pass reads "10" and the second reads "-20". A
				// lone "-", or a run too large for an int, fails to parse and is dropped without
				// using a slot.
				if (i > st && int.TryParse(s.Substring(st, i - st), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
					ret[k++] = n;
				else if (i == st)
					i++;
			}
			return ret;
		}
	}
	public class clsPropPointDesc : clsPropertyDesc
	{
		public clsPropPointDesc() { clsInit(); }
		public clsPropPointDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			// The default held value is Point.Empty.
			objProperty = new clsPropPoint();
		}
	}

	/// <summary>
	/// A size, typed as "width, height".
	/// </summary>
	[Serializable]
	public class clsPropSize : clsProperty
	{
		public clsPropSize() : base(Size.Empty) { }
		protected clsPropSize(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public override void setTypeAndValue(object v)
		{
			oValue = ToSize(v);
		}
		public override bool setProperty(object v)
		{
			Size s = ToSize(v);
			if (oValue is Size && (Size)oValue == s)
				return false;
			oValue = s;
			return true;
		}
		public override string ToDispString()
		{
			Size s = ToSize(oValue);
			return s.Width.ToString() + ", " + s.Height.ToString();
		}
		public static Size ToSize(object v)
		{
			if (v is Size)
				return (Size)v;
			if (v is SizeF)
				return Size.Round((SizeF)v);
			// Width is taken from X and height from Y.
			if (v is Point)
				return new Size((Point)v);
			string s = v as string;
			if (s != null)
			{
				int[] n = clsPropPoint.ParseInts(s, 2);
				return new Size(n[0], n[1]);
			}
			return Size.Empty;
		}
	}
	public class clsPropSizeDesc : clsPropertyDesc
	{
		public clsPropSizeDesc() { clsInit(); }
		public clsPropSizeDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropSize();
		}
	}

	/// <summary>
	/// A rectangle, typed as "x, y, width, height".
	/// </summary>
	[Serializable]
	public class clsPropRect : clsProperty
	{
		/// <summary>
		/// The default is 0, 0, 10, 10, although ToRect falls back to Rectangle.Empty.
		/// </summary>
		public clsPropRect() : base(new Rectangle(0, 0, 10, 10)) { }
		protected clsPropRect(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public override void setTypeAndValue(object v)
		{
			oValue = ToRect(v);
		}
		public override bool setProperty(object v)
		{
			Rectangle r = ToRect(v);
			if (oValue is Rectangle && (Rectangle)oValue == r)
				return false;
			oValue = r;
			return true;
		}
		public override string ToDispString()
		{
			Rectangle r = ToRect(oValue);
			return r.X.ToString() + ", " + r.Y.ToString() + ", " + r.Width.ToString() + ", " + r.Height.ToString();
		}
		public static Rectangle ToRect(object v)
		{
			if (v is Rectangle)
				return (Rectangle)v;
			if (v is RectangleF)
				return Rectangle.Round((RectangleF)v);
			string s = v as string;
			if (s != null)
			{
				// Four integers are read in the order x, y, width, height; "5, 5, 20" gives height
				// 0.
				int[] n = clsPropPoint.ParseInts(s, 4);
				return new Rectangle(n[0], n[1], n[2], n[3]);
			}
			return Rectangle.Empty;
		}
	}
	public class clsPropRectDesc : clsPropertyDesc
	{
		public clsPropRectDesc() { clsInit(); }
		public clsPropRectDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropRect();
		}
	}
}
