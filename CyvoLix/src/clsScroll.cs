using System;
using System.Drawing;

namespace CyvoLix
{
	/// <summary>
	/// The AutoScroll setting of a page: whether scroll bars appear, the margin kept around
	/// performers, and the minimum size of the scrolled area.
	/// </summary>
	[Serializable]
	public class clsScroll
	{
		public bool bEnabled = false;
		public Size Margin = Size.Empty;
		public Size MinSize = Size.Empty;

		public clsScroll()
		{
		}
		public clsScroll Clone2()
		{
			return (clsScroll)MemberwiseClone();
		}
		public override bool Equals(object obj)
		{
			clsScroll s = obj as clsScroll;
			return s != null && s.bEnabled == bEnabled && s.Margin == Margin && s.MinSize == MinSize;
		}
		public override int GetHashCode()
		{
			return (bEnabled ? 1 : 0) ^ Margin.GetHashCode() ^ (MinSize.GetHashCode() << 1);
		}
		public override string ToString()
		{
			if (!bEnabled)
				return "False";
			return "True; margin " + Margin.Width.ToString() + "," + Margin.Height.ToString() + "; min size " + MinSize.Width.ToString() + "," + MinSize.Height.ToString();
		}
	}
}
