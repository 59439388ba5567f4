using System;
using CyvoLix;

/* Serialized objects are compatible from release to release, but not from build to build.
 For instance, a serialize/deserialize session performed with the debug build (if not customized with the [NonSerializable] attribute) would not be 
 compatible with one performed using the release build. The assembly version should ideally be a new value each time a new feature set is released  
 */
namespace EPChart
{
	/// <summary>
	/// Chart Draw Mode
	/// </summary>
	[Serializable]
	public class PropChartDrawMode : clsProperty, System.Runtime.Serialization.ISerializable, ICloneable
	{
		/// <summary>
		/// helper function, convert any object to this type, return the default if conversion is not valid
		/// </summary>
		/// <param name="p">object to convert</param>
		/// <returns>converted object</returns>
		public static MSChart20Lib.VtChDrawMode ToChartDrawMode( object p )
		{	
			if( PropChartDrawModeDesc.IsValidValue( p ) )
				return (MSChart20Lib.VtChDrawMode)p;
			return MSChart20Lib.VtChDrawMode.VtChDrawModeDraw;
		}
		/// <summary>
		/// constructor
		/// </summary>
		public PropChartDrawMode():base()
		{
            oValue = MSChart20Lib.VtChDrawMode.VtChDrawModeDraw;
		}
		/// <summary>
		/// constructor with initial value
		/// </summary>
		/// <param name="p">initial field value</param>
		public PropChartDrawMode(object p) : base()
		{
			oValue = ToChartDrawMode(p);
		}

		#region ICloneable Members
		object System.ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion

		#region serialize functions
		/// <summary>
		/// Serialization: Store current data
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Stored as an int, so the restoring constructor reads it back with GetInt32.
			int v = (int)ToChartDrawMode( oValue );
			info.AddValue( "d", v );
		}
		/// <summary>
		/// Serialization: Restore
		/// </summary>
		protected PropChartDrawMode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int v = info.GetInt32("d");
			oValue = ToChartDrawMode(v);
		}
		#endregion

		#region from clsProperty
		public override bool setProperty(object oVal)
		{
			if( PropChartDrawModeDesc.IsValidValue( oVal ) )
			{
				oValue=ToChartDrawMode(oVal);
				return true;
			}
			return false;
		}

		public override object getCoreValue()
		{
			return oValue;
		}
		#endregion
		#region from object
		public override string ToString()
		{
			return ToDispString();
		}
		#endregion

		public override string ToDispString()
		{
			return PropChartDrawModeDesc.ToString( oValue );
		}
	} // PropChartDrawMode class

	/// <summary>
	/// Description of PropChartDrawMode, implements combo box
	/// </summary>
	public  class PropChartDrawModeDesc : clsPropertyDesc, System.ICloneable
	{    
        /// <summary>
        /// This array is the single list of allowed draw modes; ToString, IsValidValue and
        /// SelectIndex all search it.
        /// </summary>
        private static stPropertySelection[] selects = new stPropertySelection[2];
		static PropChartDrawModeDesc()
		{
			selects[0].sName = "Draw";
			selects[0].Value = MSChart20Lib.VtChDrawMode.VtChDrawModeDraw;
			selects[1].sName = "Blit";
			selects[1].Value = MSChart20Lib.VtChDrawMode.VtChDrawModeBlit;
        }
		public static string ToString( object v ) // translate enum value into user friendly string
		{
			string retval = "";
			try
			{
				MSChart20Lib.VtChDrawMode mod =(MSChart20Lib.VtChDrawMode)v;
				for (int i=0; i<selects.Length; i++)
				{
					if( mod == (MSChart20Lib.VtChDrawMode)selects[i].Value)
					{
						retval = selects[i].sName;
						break;
					}
				}
			}
			catch(Exception ex)
			{
				// A value of another type shows the exception message as the display text instead
				// of throwing.
				retval = ex.Message;
			}
			return retval;
		}
        
		#region ICloneable Members
		object System.ICloneable.Clone()
		{
			return Clone2();
		}
		#endregion
		/// <summary>
		/// Sets up the property implementation
		/// </summary>
		protected override void clsInit()
		{
			objProperty = new PropChartDrawMode();// it takes one numaric enum as parameter
		}
        
		/// <summary>
		/// generic contructor
		/// </summary>
		public PropChartDrawModeDesc()
		{
		}

		/// <summary>
		/// Contructor
		/// </summary>
		/// <param name="idx">logical index into type table</param>
		/// <param name="common">discribes whether instances share this property</param>
		/// <param name="sample">sample instance if not common, used to read out name</param>
		public PropChartDrawModeDesc(int idx, bool common, Object sample) : base( idx, common, sample )
		{
		}

		#region static members
		public static bool IsValidValue(object x)
		{
			if (x==null) 
				return false;
            
			bool	retval = false;
			try
			{
				// A cast failure, such as a boxed value of another type, leaves retval false.
				MSChart20Lib.VtChDrawMode mod =(MSChart20Lib.VtChDrawMode)x;
				for (int i=0; i< selects.Length; i++)
				{
					if ((MSChart20Lib.VtChDrawMode)selects[i].Value == mod)
					{
						retval = true;
						break;
					}
				}
			}
			catch {}
			return retval;
        }
		#endregion

		#region property interface
		/// <summary>
		/// get index of selecteded value
		/// </summary>
		/// <returns>value, -1 for none</returns>
		public override int SelectIndex()
		{
            // The cast throws if the stored value is not a boxed VtChDrawMode.
            MSChart20Lib.VtChDrawMode v = (MSChart20Lib.VtChDrawMode)objProperty.getValue();
			for (int i=0; i < selects.Length; i++)
			{
				if ( (MSChart20Lib.VtChDrawMode)selects[i].Value == v)
					return i;
			}
			// Returns -1 when the value is not in the selection list, meaning no combo box entry
			// is selected.
			return -1;
		}

		/// <summary>
		/// array of available selection values
		/// </summary>
		/// <returns></returns>
		public override stPropertySelection[] GetSelectionList()
		{
			return selects;
		}
		/// <summary>
		/// allow in place editing: no, use combobox
		/// </summary>
		/// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		#endregion

		public override string ToDispString()
		{
			return ToString(objProperty.getCoreValue() );
		}
	} // PropChartDrawMode Desc class
} // namespace EPChart
