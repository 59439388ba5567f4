/*
 * Keeps a chosen printer name as a client settings object and wraps it as a property that is
 * edited through a dialog. PrinterName holds the name, reads and writes it as the registry value
 * "Printer" after the base settings class does its own work, and serializes it under "c".
 * PropPrinterName stores a PrinterName in oValue and reads a null or foreign value as an empty
 * PrinterName. PropPrinterNameDesc opens dlgPrinterName on the current value and stores what the
 * dialog returns when the user confirms.
 */
using System;
using CyvoLix;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace DralaRex
{
	[Serializable]
	public class PrinterName : EPClientSettings , ISerializable, ICloneable
	{
		const string VAL_PRINTER="Printer";

		/// <summary>
		/// The name stays empty until LoadSettings, the deserializing constructor or Clone fills
		/// it, and ToString returns it as the display text.
		/// </summary>
		public string sPrinterName="";//serialized

		public PrinterName():base()
		{
		}

		#region Serialization

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base data is added first, and the name goes under key "c", the same key the
			// deserializing constructor reads.
			base.GetObjectData(info, context);
			info.AddValue("c", sPrinterName);
		}

		protected PrinterName(SerializationInfo info, StreamingContext context):base(info, context)
		{
			sPrinterName = info.GetString("c");
		}		
		
		#endregion Serialization


		#region ICloneable Members

		public override object Clone()
		{
			// The name is copied after the base clone so the copy shows the same printer. Strings
			// are immutable, so sharing the reference is enough.
			PrinterName ret = (PrinterName)base.Clone();
			ret.sPrinterName = sPrinterName;
			return ret;
		}

		#endregion ICloneable Members

		public override string MainRegistryKey
		{
			get { return "PrinterName"; }
		}

		public override string ToString()
		{
			return sPrinterName;
		}
		#region EPClientSettings Overrides
		public override void OnBeforeConfig()
		{
		}
		public override void OnAfterConfig()
		{
		}
		public override void LoadSettings()
		{
			// The base settings load before the name, and SaveSettings keeps the same order when
			// writing.
			base.LoadSettings();
			sPrinterName = GetRegValueString(VAL_PRINTER); 
		}
		public override void SaveSettings()
		{
			base.SaveSettings();
			SetRegValue(VAL_PRINTER, sPrinterName);
		}

		#endregion EPClientSettings Overrides

	}

	#region PropPrinterName
	[Serializable]
	public class PropPrinterName : PropClientSettings, ISerializable, ICloneable
	{
		/// <summary>
		/// This never returns null: a missing or wrong-typed value yields a new PrinterName with an
		/// empty name, so ToString and GetObjectData can use the result directly. An existing
		/// PrinterName is returned as the same object, not a copy.
		/// </summary>
		public static PrinterName ToPrinterName(object p)
		{
			if (p == null)
				return new PrinterName();
			if (p is PrinterName)
				return (PrinterName)p;
			else
				return new PrinterName();
		}

		public PropPrinterName() : base()
		{
			this.oValue = new PrinterName();
		}

		public PropPrinterName(object p): base()
		{
			oValue = PropPrinterName.ToPrinterName(p);
		}



		public override bool setProperty(object oVal)
		{
			if (PropPrinterNameDesc.IsValidValue(oVal))
			{
				// The accepted PrinterName is stored as the same object, so any later change the
				// caller makes to it shows in this property.
				oValue = oVal;
				return true;
			}
			return false;
		}

		#region Serialization

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// Going through ToPrinterName means a null or foreign oValue is written as an empty
			// PrinterName.
			PrinterName p = PropPrinterName.ToPrinterName(this.oValue);
			info.AddValue("c", p, typeof(PrinterName));
		}

		protected PropPrinterName(SerializationInfo info, StreamingContext context):base(info, context)
		{
			// The object read back is stored without the IsValidValue check that setProperty
			// applies.
			this.oValue = info.GetValue("c", typeof(PrinterName));
		}
		
		#endregion Serialization


		#region ICloneable Members

		public object Clone()
		{
			return this.Clone2();
		}

		#endregion
		public override string ToString()
		{
			PrinterName p = PropPrinterName.ToPrinterName(this.oValue);
			return p.ToString();
		}


		public override string ToDispString()
		{
			return ToString();
		}
	}
	#endregion PropPrinterName

	#region PropPrinterNameDesc
	[Serializable]
	public class PropPrinterNameDesc : PropClientSettingsDesc, ICloneable, ISerializable
	{

		protected override void clsInit()
		{
			this.objProperty = new PropPrinterName();
		}

		public PropPrinterNameDesc():base()
		{
		}

		public PropPrinterNameDesc(int idx, bool common, Object sample):base(idx, common, sample)
		{
		}

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return this.Clone2();
		}
		#endregion ICloneable Members

		
		#region IsValidValue
		public static bool IsValidValue(object v)
		{
			if (v != null && v is PrinterName)
			{
				return true;
			}
			return false;
		}
		#endregion IsValidValue

		public override bool showSelectionDialog(Form frmOwner, ref Object retValue)
		{
			// The current value goes through ToPrinterName, so the dialog always receives a
			// PrinterName, with an empty name if none is set.
			PrinterName oVal = PropPrinterName.ToPrinterName(this.objProperty.getCoreValue());
			dlgPrinterName cfgDlg = new dlgPrinterName();

			cfgDlg.LoadData(oVal);
			// On OK, the dialog's objRet is both passed back through retValue and applied to the
			// property. Any other result returns false and leaves retValue and the property as
			// they were.
			if (clsAppGlobals.ShowModule(cfgDlg, frmOwner) == DialogResult.OK)
			{
				oVal = cfgDlg.objRet;
				retValue = oVal;
				this.objProperty.setProperty(retValue);
				return true;
			}
			return false;
		}

		public override bool allowInPlaceEditing()
		{
			return true;
		}

		public override bool useSelectionDialog()
		{
			return true;
		}

		#region Serialization

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		protected PropPrinterNameDesc(SerializationInfo info, StreamingContext context):base(info, context)
		{
		}
		
		#endregion Serialization
	}
	#endregion PropPrinterNameDesc

}
