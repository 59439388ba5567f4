using System;
using CyvoLix;
using VBDialogs;
using System.Runtime.Serialization;

/* Serialized objects are compatible from release to release, but not from build to build.
 For instance, a serialize/deserialize session performed with the debug build (if not customized with the [NonSerializable] attribute) would not be 
 compatible with one performed using the release build. The assembly version should ideally be a new value each time a new feature set is released  
 */
namespace EPChart
{
	/// <summary>
	/// Chart data source
	/// </summary>
	[Serializable]
	public class PropChartDataSource : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// helper function, convert any object to this type, return the default if conversion is not valid
		/// </summary>
		/// <param name="p">object to convert</param>
		/// <returns>converted object</returns>
		public static ChartDS ToChartDS( object p )
		{	
			// Null and unrecognised values fall back to a fresh query source, so callers never get
			// null.
			if( p==null )
				return new ChartDSQuery();
			else if( p.GetType().IsSubclassOf( typeof( ChartDS ) ) )
				return (ChartDS)p;
			return new ChartDSQuery();
		}
		/// <summary>
		/// constructor
		/// </summary>
		public PropChartDataSource():base()
		{
			oValue = new ChartDSQuery();
		}
		/// <summary>
		/// constructor with initial value
		/// </summary>
		/// <param name="p">initial field value</param>
		public PropChartDataSource(object p):base()
		{
			oValue = ToChartDS(p);
		}

		// from clsProperty
		public override bool setProperty(object oVal)
		{
			if( PropChartDataSourceDesc.IsValidValue( oVal ) )
			{
				// Unlike the draw mode property, the validated object itself is stored, not a
				// converted copy.
				oValue=oVal;
				return true;
			}
			return false;
		}

		#region serialize functions
		/// <summary>
		/// Serialization: Store current data
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData( info, context );
			// A non-ChartDS value is written as a default query source, so restoring always yields
			// a ChartDS.
			ChartDS ds = ToChartDS( oValue );
			info.AddValue( "ds", ds, typeof(ChartDS) );
		}
		/// <summary>
		/// Serialization: Restore
		/// </summary>
		protected PropChartDataSource(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			oValue = info.GetValue( "ds", typeof(ChartDS) );
		}
		#endregion

		#region ICloneable Members
		// from clsProperty
		public new object Clone()
		{
			return Clone2();
		}
		#endregion
		// from object
		public override string ToString()
		{
			if( oValue == null )
				return "";
			return oValue.ToString();
		}
	} // PropChartDataSource

	/// <summary>
	/// Description of a PropChartDataSource, implements selection dialog 
	/// </summary>
	public class PropChartDataSourceDesc : clsPropertyDesc, System.ICloneable
	{               
		/// <summary>
		/// called by field constructor
		/// </summary>
		protected override void clsInit()
		{
			objProperty = new PropChartDataSource();
		}
        
		/// <summary>
		/// generic contructor
		/// </summary>
		public PropChartDataSourceDesc()
		{
		}

		/// <summary>
		/// Contructor
		/// </summary>
		/// <param name="idx">logical index into type table</param>
		/// <param name="common">discribes whether instances share this property</param>
		/// <param name="sample">sample instance if not common, used to read out name</param>
		public PropChartDataSourceDesc(int idx, bool common, Object sample) : base( idx, common, sample )
		{
		}

		#region static members
		public static bool IsValidValue( object v )
		{
			// IsSubclassOf is false for ChartDS itself, so only derived source types are accepted.
			if( v!=null && v.GetType().IsSubclassOf( typeof( ChartDS ) ) )
				return true;
			return false;
		}

		#endregion

		object System.ICloneable.Clone()
		{
			return Clone2();
		}

		/// <summary>
		/// show dialog, set variable
		/// </summary>
		/// <param name="frmOwner">parent form</param>
		/// <param name="retValue">receives selected value (an object)</param>
		public override bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue )
		{
			// use  ChartDS selection dialog
			dlgPropChartDS dlgProp = new dlgPropChartDS();
			dlgProp.PropOwner = objProperty.owner;
			// The order of these calls sets the order of the source types offered in the dialog.
			dlgProp.AddType( new ChartDSQuery() );
			dlgProp.AddType( new ChartDSGrid() );
			dlgProp.AddType( new ChartDSFile() );
			// An unset or invalid value opens the dialog on a default query source.
			dlgProp.LoadData( PropChartDataSource.ToChartDS( objProperty.getCoreValue() ) );
			if( CyvoLix.clsAppGlobals.ShowModule( dlgProp, frmOwner ) == System.Windows.Forms.DialogResult.OK)
			{
				// The result goes straight into objProperty; retValue is left unchanged.
				objProperty.setTypeAndValue( dlgProp.objRet );
				return true;
			}
			return false;
		}
		/// <summary>
		/// in place editing not allowed
		/// </summary>
		/// <returns></returns>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		/// <summary>
		/// no combobox
		/// </summary>
		/// <returns></returns>
		public override bool useSelectionDialog()
		{
			return true;
		}
	} // PropChartDataSourceDesc class
} // namespace EPChart
