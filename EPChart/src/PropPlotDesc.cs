/*
 * Describes a Plot property that is edited only through a modal dialog, not in place.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using CyvoLix;

namespace EPChart
{
	public class PropPlotDesc : clsPropertyDesc, ICloneable
	{
		object ICloneable.Clone()
		{
			return Clone2();
		}
		protected override void clsInit()
		{
			objProperty=new PropPlot();
		}
		
		public PropPlotDesc()
		{
		}
		
		public PropPlotDesc(int idx,bool common,object sample):base(idx, common, sample)
		{
		}

		static public bool IsValidValue(object v)
		{
			if(v==null || !(v is Plot))
				return false;
			else 
				return true;
		}

		/// <summary>
		/// Loads the current Plot, or a default one, into the dialog. On OK it passes the dialog's
		/// result to setProperty, which keeps it only if it is a Plot, and returns true; otherwise
		/// it returns false.
		/// </summary>
		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			Plot sample = PropPlot.ToPlot(objProperty.getCoreValue());
			dlgPropPlot ax = new dlgPropPlot();
			ax.LoadData(sample);
			if (clsAppGlobals.ShowModule(ax, frmOwner) == DialogResult.OK)
			{
				retValue= ax.objRet;
				objProperty.setProperty(retValue);
				return true;
			}
			else
				return false;
		}
		
		public override bool allowInPlaceEditing()
		{
			return false;
		}

		public override bool useSelectionDialog()
		{
			return true;
		}

	}
}
