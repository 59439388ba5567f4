using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// How a picture is placed (an enumPicSizeMode): the modes of a PictureBox, and FitToSize, which
	/// a PictureBox does not have (an extended mode).
	/// </summary>
	[Serializable]
	public class clsPropSizeMode : clsPropEnum
	{
		public clsPropSizeMode() : base(enumPicSizeMode.Normal) { }
		protected clsPropSizeMode(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public static enumPicSizeMode ToExtPictureBoxSizeMode(object v)
		{
			object e = ToEnum(typeof(enumPicSizeMode), v);
			return e == null ? enumPicSizeMode.Normal : (enumPicSizeMode)e;
		}
		public static bool IsExtendedMode(enumPicSizeMode m)
		{
			return !Enum.IsDefined(typeof(PictureBoxSizeMode), m.ToString());
		}
		/// <summary>
		/// The PictureBox mode of the same name; Normal for an extended mode.
		/// </summary>
		public static PictureBoxSizeMode ToPictureBoxSizeMode(enumPicSizeMode m)
		{
			if (IsExtendedMode(m))
				return PictureBoxSizeMode.Normal;
			return (PictureBoxSizeMode)Enum.Parse(typeof(PictureBoxSizeMode), m.ToString());
		}
	}
	public class clsPropSizeModeDesc : clsPropEnumDesc
	{
		public clsPropSizeModeDesc() { clsInit(); }
		public clsPropSizeModeDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropSizeMode();
		}
	}
}
