/*
 * Bundles the scan settings chosen for a scanner: colors, resolution on each axis, brightness and
 * contrast with their modes, a four-value image layout and a scan mode. The defaults are 24
 * colors, a resolution of 300 by 300, and 100 for brightness and contrast. Clone gives an
 * independent copy, and the ISerializable pair writes and reads each field under a short key.
 */
using System;
using System.Runtime.Serialization;
using System.Data;
using System.Windows.Forms;
using CyvoLix;

namespace EPScanner
{
	/// <summary>
	/// Summary description for ScannerAttributes.
	/// </summary>
	[Serializable()]
	public class ScannerAttributes:ICloneable, System.Runtime.Serialization.ISerializable
	{
		public int Colors=24;
		public long ResolutionX=300;
		public long ResolutionY=300;
		public int BrightnessMode=1;
		public long Brightness=100;
		public int ContrastMode=1;
		public long Contrast=100;
		/// <summary>
		/// Holds four elements, set to 0, 0, 100, 100 by the constructor; Clone and serialization
		/// index elements 0 to 3 directly.
		/// </summary>
		public float[] ImageLayout = new float[4];
		public short ScanMode=1;

		public ScannerAttributes()
		{
			ImageLayout[0]=0f;
			ImageLayout[1]=0f;
			ImageLayout[2]=100f;
			ImageLayout[3]=100f;
		}

		/// <summary>
		/// Copies the layout values into the new object's own array rather than sharing this one.
		/// </summary>
		public Object Clone()
		{
			ScannerAttributes d =	 new ScannerAttributes();
			d.Colors = this.Colors;
			d.ResolutionX = this.ResolutionX;
			d.ResolutionY = this.ResolutionY;
			d.BrightnessMode = this.BrightnessMode;
			d.Brightness = this.Brightness;
			d.ContrastMode =this.ContrastMode;
			d.Contrast = this.Contrast;
			d.ImageLayout[0]=this.ImageLayout[0];
			d.ImageLayout[1]=this.ImageLayout[1];
			d.ImageLayout[2]=this.ImageLayout[2];
			d.ImageLayout[3]=this.ImageLayout[3];
			d.ScanMode=this.ScanMode;
			return d;
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("c", Colors);
			info.AddValue("rX", ResolutionX);
			info.AddValue("rY", ResolutionY);
			info.AddValue("bm", BrightnessMode);
			info.AddValue("b", Brightness);
			info.AddValue("cm", ContrastMode);
			info.AddValue("ct", Contrast);
			info.AddValue("lx",ImageLayout[0]);
			info.AddValue("ly",ImageLayout[1]);
			info.AddValue("lw",ImageLayout[2]);
			info.AddValue("lh",ImageLayout[3]);
			info.AddValue("sc",ScanMode);
		}

		/// <summary>
		/// Field initializers run before this body, so ImageLayout already exists when its elements
		/// are filled. Each Get call must match the type written, e.g. GetInt64 for the long fields
		/// and GetInt16 for ScanMode.
		/// </summary>
		protected ScannerAttributes(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Colors = info.GetInt32("c");
			ResolutionX = info.GetInt64("rX");
			ResolutionY = info.GetInt64("rY");
			BrightnessMode = info.GetInt32("bm");
			Brightness = info.GetInt64("b");
			ContrastMode = info.GetInt32("cm");
			Contrast = info.GetInt64("ct");
			ImageLayout[0]= info.GetSingle("lx");
			ImageLayout[1]= info.GetSingle("ly");
			ImageLayout[2]= info.GetSingle("lw");
			ImageLayout[3]= info.GetSingle("lh");
			ScanMode = info.GetInt16("sc");
		}
	}
}
