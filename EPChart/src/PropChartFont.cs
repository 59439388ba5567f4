using System;
using CyvoLix;
using System.Windows.Forms;
using System.Drawing;

/* Serialized objects are compatible from release to release, but not from build to build.
 For instance, a serialize/deserialize session performed with the debug build (if not customized with the [NonSerializable] attribute) would not be 
 compatible with one performed using the release build. The assembly version should ideally be a new value each time a new feature set is released  
 */
namespace EPChart
{
	/// <summary>
	/// Font set for Charts
	/// </summary>
	[Serializable]
	public class ChartFont : System.Runtime.Serialization.ISerializable, ICloneable
	{
		public bool Bold = false;
		public short Charset = 0;
		public bool Italic = false;
		public string Name = "";
		/// <summary>
		/// Size is decimal to match StdFont.Size, which GetFont assigns directly.
		/// </summary>
		public decimal Size = 12;
		public bool Strikethrough = false;
		public bool Underline = false;
		public short Weight = 1;

		public ChartFont()
		{
		}
		
		/// <summary>
		/// Builds a new OLE font on every call; later changes to this object do not reach fonts
		/// already returned.
		/// </summary>
		public stdole.StdFontClass GetFont()
		{
			stdole.StdFontClass retval = new stdole.StdFontClass();
			retval.Bold = Bold;
			retval.Charset = Charset;
			retval.Italic = Italic;
			retval.Name = Name;
			retval.Size = Size;
			retval.Strikethrough = Strikethrough;
			retval.Underline = Underline;
			retval.Weight = Weight;
			return retval;
		}

		public override string ToString()
		{
			return Name;
		}

		#region serialize functions
		/// <summary>
		/// Serialization: Store current data
		/// </summary>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("Bold", Bold);
			info.AddValue("Charset", Charset);
			info.AddValue("Italic", Italic);
			info.AddValue("Name", Name);
			info.AddValue("Size", Size);
			info.AddValue("Strikethrough", Strikethrough);
			info.AddValue("Underline", Underline );
			info.AddValue("Weight", Weight );
		}
		/// <summary>
		/// Serialization: Restore
		/// </summary>
		protected ChartFont(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Bold = info.GetBoolean("Bold");
			Charset = info.GetInt16("Charset");
			Italic = info.GetBoolean("Italic");
			Name = info.GetString("Name");
			Size = info.GetDecimal("Size");
			Strikethrough = info.GetBoolean("Strikethrough");
			Underline = info.GetBoolean("Underline");
			Weight = info.GetInt16("Weight");
		}
		#endregion
		#region ICloneable Members

		public object Clone()
		{
			ChartFont retval = new ChartFont();
			retval.Bold = Bold;
			retval.Charset = Charset;
			retval.Italic = Italic;
			retval.Name = Name;
			retval.Size = Size;
			retval.Strikethrough = Strikethrough;
			retval.Underline = Underline;
			retval.Weight = Weight;
			return retval;
		}
		#endregion
	}
	/// <summary>
	/// Chart font
	/// </summary>
	[Serializable]
	public class PropChartFont : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		/// <summary>
		/// helper function, convert any object to this type, return the default if conversion is not valid
		/// </summary>
		/// <param name="p">object to convert</param>
		/// <returns>converted object</returns>
		public static ChartFont ToChartFont( object p )
		{	
			if( p==null )
				return new ChartFont();
			else if( p is ChartFont )
				return (ChartFont)p;
			return new ChartFont();
		}
		/// <summary>
		/// constructor
		/// </summary>
		public PropChartFont():base()
		{
			oValue = new ChartFont();
		}
		/// <summary>
		/// constructor with initial value
		/// </summary>
		/// <param name="p">initial field value</param>
		public PropChartFont(object p):base()
		{
			oValue = ToChartFont(p);
		}

		// from clsProperty
		public override bool setProperty(object oVal)
		{
			if( PropChartFontDesc.IsValidValue( oVal ) )
			{
				oValue=oVal;
				return true;
			}
			return false;
		}

		#region serialize functions
		/// <summary>
		/// Serialization: Store current data
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData( info, context );
			ChartFont f = ToChartFont( oValue );
			info.AddValue( "c", f, typeof(ChartFont) );
		}
		/// <summary>
		/// Serialization: Restore
		/// </summary>
		protected PropChartFont(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			oValue = info.GetValue( "c", typeof(ChartFont) );
		}
		#endregion

		#region ICloneable Members

		public new object Clone()
		{
			return Clone2();
		}
		#endregion

		// from object
		public override string ToString()
		{
			ChartFont f = ToChartFont( oValue );
			return f.ToString();
		}

		public override string ToDispString()
		{
			return ToString();
		}
	} // PropChartFont class

	/// <summary>
	/// Description of PropertyChartFont, implements selction dialog
	/// </summary>
	public class PropChartFontDesc : clsPropertyDesc, System.ICloneable
	{
		/// <summary>
		/// called by field constructor
		/// </summary>
		protected override void clsInit()
		{
			objProperty = new PropChartFont();
		}
        
		/// <summary>
		/// generic contructor
		/// </summary>
		public PropChartFontDesc()
		{
		}

		/// <summary>
		/// Contructor
		/// </summary>
		/// <param name="idx">logical index into type table</param>
		/// <param name="common">discribes whether instances share this property</param>
		/// <param name="sample">sample instance if not common, used to read out name</param>
		public PropChartFontDesc(int idx, bool common, Object sample) : base( idx, common, sample )
		{
		}

		#region ICloneable Members
		object System.ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion

				#region static members

		public static bool IsValidValue(object v)
		{
			if( v!=null && v is ChartFont)
				return true;
			return false;
		}
		#endregion

		/// <summary>
		/// show dialog, set variable
		/// </summary>
		/// <param name="frmOwner">parent form</param>
		/// <param name="retValue">receives selected value (an object)</param>
		public override bool showSelectionDialog(Form frmOwner, ref object retValue )
		{
			// cur may be the stored font itself, so the assignments below change it in place even
			// before setProperty.
			ChartFont cur = PropChartFont.ToChartFont( objProperty.getCoreValue() );
			FontDialog dlg = new FontDialog();
			dlg.ShowApply = false;
			dlg.ShowColor = false;

			// Strikeout and Underline map onto the StdFont Strikethrough and Underline flags.
			FontStyle st = 0;
			if(cur.Bold)			st |= FontStyle.Bold;
			if(cur.Italic)			st |= FontStyle.Italic;
			if(cur.Strikethrough)	st |= FontStyle.Strikeout;
			if(cur.Underline)		st |= FontStyle.Underline;

			// With the default empty Name, the Font constructor falls back to a default family.
			Font f = new Font( cur.Name, (float)cur.Size, st );
			dlg.Font = f;
			if(clsAppGlobals.ShowModule( dlg, frmOwner ) == DialogResult.OK)
			{
				// Charset and Weight are not set from the dialog and keep their earlier values.
				cur.Name = dlg.Font.FontFamily.Name;
				cur.Size = (decimal)dlg.Font.Size;
				cur.Bold = dlg.Font.Bold;
				cur.Italic = dlg.Font.Italic;
				cur.Strikethrough = dlg.Font.Strikeout;
				cur.Underline = dlg.Font.Underline;
				retValue = cur;
				objProperty.setProperty( retValue );
				return true;
			}
			return false;
		}
		/// <summary>
		/// in place editing not allowed for this property
		/// </summary>
		/// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		/// <summary>
		/// property has no combobox
		/// </summary>
		/// <returns></returns>
		public override bool useSelectionDialog()
		{
			return true;
		}
	} // PropChartFontDesc class
} // EPChart namespace
