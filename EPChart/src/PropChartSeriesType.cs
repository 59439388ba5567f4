using System;
using CyvoLix;
using System.Runtime.Serialization;
/* Serialized objects are compatible from release to release, but not from build to build.
 For instance, a serialize/deserialize session performed with the debug build (if not customized with the [NonSerializable] attribute) would not be 
 compatible with one performed using the release build. The assembly version should ideally be a new value each time a new feature set is released  
 */
namespace EPChart
{
	/// <summary>
	/// Data Source type
	/// </summary>
	[Serializable]
	public class PropChartSeriesType : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// helper function, convert any object to this type, return the default if conversion is not valid
		/// </summary>
		/// <param name="p">object to convert</param>
		/// <returns>converted object</returns>
		public static MSChart20Lib.VtChSeriesType ToChSeriesType( object p )
		{	
			if( PropChartSeriesTypeDesc.IsValidValue( p ) )
				return (MSChart20Lib.VtChSeriesType)p;
			// 3D bar is the default series type, here and in the parameterless constructor.
			return MSChart20Lib.VtChSeriesType.VtChSeriesType3dBar;
		}
		/// <summary>
		/// constructor
		/// </summary>
		public PropChartSeriesType():base()
		{
            oValue = MSChart20Lib.VtChSeriesType.VtChSeriesType3dBar;
		}
		/// <summary>
		/// constructor with initial value
		/// </summary>
		/// <param name="p">initial field value</param>
		public PropChartSeriesType(object p) : base()
		{
			oValue = ToChSeriesType(p);
		}

		// from ICloneable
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
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			int v = (int)ToChSeriesType( oValue );
			info.AddValue( "d", v );
		}
		/// <summary>
		/// Serialization: Restore
		/// </summary>
		protected PropChartSeriesType(SerializationInfo info, StreamingContext context)
		{
			int v = info.GetInt32("d");
			oValue = ToChSeriesType(v);
		}
		#endregion
		#region from clsProperty
		public override bool setProperty(object oVal)
		{
			if( PropChartSeriesTypeDesc.IsValidValue( oVal ) )
			{
				// The value is converted before storing, so oValue always holds a VtChSeriesType.
				oValue=ToChSeriesType(oVal);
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
			return PropChartSeriesTypeDesc.ToString( oValue );
		}
	} // PropChartSeriesType class
} // namespace EPChart
