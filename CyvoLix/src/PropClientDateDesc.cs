/*
 * Describes a client-date setting that can only be edited through a modal date-time dialog.
 * clsInit binds it to a PropClientDate, and showSelectionDialog reads that property's ClientDate,
 * lets the user pick a new time, then stores and returns it; serialization goes through the base
 * class.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	[Serializable()]
	public class PropClientDateDesc : PropClientSettingsDesc, System.ICloneable, System.Runtime.Serialization.ISerializable
	{
		protected override void clsInit()
		{
			objProperty = new PropClientDate();
		}
		
		/// <summary>
		/// Create a new instance of class PropClientDateDesc
		/// </summary>
		public PropClientDateDesc() {}
		
		/// <summary>
		/// Create a new instance of PropClientDateDesc
		/// </summary>
		/// <param name="idx">Unique identifier</param>
		/// <param name="common">Common property</param>
		/// <param name="sample">Sample data object</param>
		public PropClientDateDesc(int idx, System.Boolean common, System.Object sample) :
				base(idx, common, sample) {}

		
		#region ICloneable
		
		object System.ICloneable.Clone()
		{
			return Clone2();
		}

		#endregion
		
		#region "Custom Display"
		
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			// The cast assumes the core value is a ClientDate, and its dt seeds the dialog.
			ClientDate v = (ClientDate)objProperty.getCoreValue();
			dlgSelectDateTime dlg = new dlgSelectDateTime();

			dlg.LoadData(v.dt);
			if (clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
				// The value is changed and saved only on OK; on any other result retValue is left
				// untouched and false is returned.
				v.dt = dlg.dRet;

				objProperty.setProperty(v);
				retValue = v;

				return true;
			}
			return false;
		}

		/// <summary>
		/// Together with useSelectionDialog, this sends every edit through the dialog instead of in
		/// place.
		/// </summary>
		public override System.Boolean allowInPlaceEditing()
		{
			return false;
		}

		public override System.Boolean useSelectionDialog()
		{
			return true;
		}
		
		#endregion
	
		#region ISerializable
		
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
		
		protected PropClientDateDesc(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		
		#endregion
	}
}
