/*
 * Keeps the modem's serial-port parameters and the dialing codes of the modem's own location,
 * stores them through the base class's registry helpers, and carries them through serialization
 * and cloning. PropPortSetting wraps one EPPortSettings as a property value. It replaces a null
 * value or one of another type with a fresh default object. PropPortSettingDesc edits that value
 * only through a modal dialog. It reloads the stored values into the wrapped object, shows
 * dlgPropPort filled from it, and on OK writes the object back to the registry and into the
 * property.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using CyvoLix;

namespace EPPhone
{
	[Serializable]
	public class EPPortSettings : EPClientSettings, ISerializable, ICloneable
	{
		/// <summary>
		/// Each constant is both the registry value name and the serialization key. Changing one
		/// means values saved earlier and serialized projects no longer match it.
		/// </summary>
		public const string PORT = "Port";
		public const string RATE = "Rate";
		public const string DATABITS = "DataBits";
		public const string PARITY = "Parity";
		public const string STOPBITS = "StopBits";
		public const string FLOWCTRL = "FlowControl";
		public const string CountryCode = "CountryCode";
		public const string AreaCode = "AreaCode";
		public const string InternationalCode = "InternationalCode";
		public const string LongDistCode = "LongDistanceCode";

		/// <summary>
		/// These defaults stay only until LoadSettings finds a stored PORT value: port 1, 9600
		/// baud, 8 data bits, no parity, one stop bit, country code "1", international prefix
		/// "011", long distance prefix "1" and an empty area code.
		/// </summary>
		public short port = 1;
		public int rate = 9600;
		public byte databits = 8;
		public Rs232C.DataParity parity = Rs232C.DataParity.Parity_None;
		public Rs232C.DataStopBit stopbits = Rs232C.DataStopBit.StopBit_1;
		/// <summary>
		/// These four strings describe where the modem itself is. PhoneDialer.dial compares the
		/// target number's country and area codes with countryCode and areaCode to choose which
		/// prefix to add.
		/// </summary>
		public string countryCode = "1";
		public string internationalCode = "011";
		public string areaCode = "";
		public string longDistCode = "1";


		public EPPortSettings()
		{
		}
		
		/// <summary>
		/// Base values are written first, then each field. The byte and both enums are stored as
		/// ints, so LoadSettings must cast them back in the same way.
		/// </summary>
		public override void SaveSettings()
		{
			base.SaveSettings ();


			SetRegValue(PORT,port);
			SetRegValue(RATE,rate);
			SetRegValue(DATABITS,(int)databits);
			SetRegValue(PARITY,(int)parity);
			SetRegValue(STOPBITS,(int)stopbits);
			SetRegValue(CountryCode,countryCode);
			SetRegValue(InternationalCode, internationalCode);
			SetRegValue(AreaCode, areaCode);
			SetRegValue(LongDistCode, longDistCode);
		}
		public override void LoadSettings()
		{
			base.LoadSettings ();
			// Nothing saved yet: the values in hand stay (the helpers give 0 and "" for missing values).
			if (!HasValue(PORT))
			{
				return;
			}

			// Values read here replace the field defaults.
			port = GetRegValueShort(PORT);
			rate = GetRegValueInt(RATE);
			databits = (byte)GetRegValueInt(DATABITS);
			parity = (Rs232C.DataParity)GetRegValueInt(PARITY);
			stopbits = (Rs232C.DataStopBit)GetRegValueInt(STOPBITS);
			countryCode = GetRegValueString(CountryCode);
			internationalCode = GetRegValueString(InternationalCode);
			areaCode = GetRegValueString(AreaCode);
			longDistCode = GetRegValueString(LongDistCode);
		}
		/// <summary>
		/// The same fixed key name for every instance, so all instances read and write the same
		/// stored values.
		/// </summary>
		public override string MainRegistryKey 
		{
			get
			{
				return  "PortSettings";
			}
		}


		public override void OnBeforeConfig()
		{

		}
		public override void OnAfterConfig()
		{

		}
		#region Serialize/De-serialize
			/// <summary>
			/// The fields are saved with the project under the names of their registry values.
			/// </summary>
			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				// Field types here must match the reads in the deserialization constructor (Int16,
				// Int32, Byte, Int32 for both enums, String). A type change on one side needs the
				// same change on the other.
				base.GetObjectData(info, context);
				info.AddValue(PORT, port);
				info.AddValue(RATE, rate);
				info.AddValue(DATABITS, databits);
				info.AddValue(PARITY, (int)parity);
				info.AddValue(STOPBITS, (int)stopbits);
				info.AddValue(CountryCode, countryCode);
				info.AddValue(InternationalCode, internationalCode);
				info.AddValue(AreaCode, areaCode);
				info.AddValue(LongDistCode, longDistCode);
			}
			protected EPPortSettings(SerializationInfo info, StreamingContext context): base (info, context)
			{	
				// SerializationInfo throws SerializationException when a name is missing, so data
				// lacking any of these entries cannot be deserialized.
				port = info.GetInt16(PORT);
				rate = info.GetInt32(RATE);
				databits = info.GetByte(DATABITS);
				parity = (Rs232C.DataParity)info.GetInt32(PARITY);
				stopbits = (Rs232C.DataStopBit)info.GetInt32(STOPBITS);
				countryCode = info.GetString(CountryCode);
				internationalCode = info.GetString(InternationalCode);
				areaCode = info.GetString(AreaCode);
				longDistCode = info.GetString(LongDistCode);
			}
			public override object Clone()
			{
				// Relies on base.Clone returning an EPPortSettings. With any other type, the
				// as-cast yields null and the copies below throw.
				EPPortSettings copy = base.Clone() as EPPortSettings;
				copy.port = port;
				copy.rate = rate;
				copy.databits = databits;
				copy.parity = parity;
				copy.stopbits = stopbits;
				// Strings are immutable, so sharing the references gives the copy independent
				// values.
				copy.countryCode = countryCode;
				copy.internationalCode = internationalCode;
				copy.areaCode = areaCode;
				copy.longDistCode = longDistCode;

				return copy;
			}
		#endregion
	}

	[Serializable]
	public class PropPortSetting : PropClientSettings, ISerializable, ICloneable
	{
		/// <summary>
		/// Both constructors leave oValue holding an EPPortSettings. An argument that is null or of
		/// another type is replaced by fresh defaults.
		/// </summary>
		public PropPortSetting()
		{
			oValue = new EPPortSettings();
		}
		public PropPortSetting(object p)
		{
			if (p != null && p is EPPortSettings)
			{
				oValue = p;
			}
			else
			{
				oValue = new EPPortSettings();
			}
		}

		object ICloneable.Clone()
		{ 
			return Clone2();
		}

		#region Serialization
			public override void GetObjectData(SerializationInfo info, StreamingContext context) 
			{
				// A null value is replaced by defaults so that the single "s" entry always holds
				// an EPPortSettings for the constructor below to read back.
				if (oValue == null)
				{
					oValue = new EPPortSettings();
				}
				info.AddValue("s", oValue, typeof(EPPortSettings));
			}	
			protected PropPortSetting(SerializationInfo info, StreamingContext context)
			{	
				oValue = info.GetValue("s", typeof(EPPortSettings));
			}
		#endregion

		/// <summary>
		/// Anything but an EPPortSettings is refused with false and leaves the current value in
		/// place.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if (oVal != null && oVal is EPPortSettings)
			{
				oValue = oVal;
				return true;
			}
			return false;
		}
	}

	[Serializable]
	public class PropPortSettingDesc : PropClientSettingsDesc, ICloneable, ISerializable
	{
		protected override void clsInit()
		{
			// showSelectionDialog casts this property's core value to EPPortSettings, so the
			// descriptor must be built around a PropPortSetting.
			objProperty = new PropPortSetting();
		}
		public PropPortSettingDesc()
		{
		}
		public PropPortSettingDesc(int idx, bool common,object sample) : base(idx, common, sample)
		{
		}


		object ICloneable.Clone()
		{ 
			return Clone2();
		}
 		/// <summary>
 		/// Edits the wrapped settings object in place. LoadSettings first overwrites it with the
 		/// stored values, then the dialog is filled from it. On OK the same object is saved,
 		/// returned through retValue and set back into the property. Any other result saves nothing
 		/// and returns false.
 		/// </summary>
 		public override bool showSelectionDialog(Form frmOwner, ref object retValue)
		{
			EPPortSettings settings = (EPPortSettings)objProperty.getCoreValue();
			dlgPropPort dlg = new dlgPropPort();
			
			settings.LoadSettings();
			dlg.LoadData(settings);

			if (clsAppGlobals.ShowModule(dlg,frmOwner) == DialogResult.OK)
			{
				settings.SaveSettings();
				retValue = settings;
				objProperty.setProperty(settings);
				return true;
			}
			return false;
		}
		/// <summary>
		/// With in-place editing off and the selection dialog on, showSelectionDialog is the only
		/// way these settings are edited.
		/// </summary>
		public override bool allowInPlaceEditing() 
		{ 
			return false; 
		}
		public override bool useSelectionDialog()
		{
			return true;
		}

		#region Serialize/De-serialize
		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData(info, context);
		}	
		protected PropPortSettingDesc(SerializationInfo info, StreamingContext context): base (info,context)
		{	
		}
		#endregion
	}
}
