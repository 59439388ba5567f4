using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// A date and time kept on the client computer, such as the time of the last data
	/// transfer. Each instance has its own registry value, named by an ID made when the instance
	/// is created and saved with it.
	/// </summary>
	[Serializable]
	public class ClientDate : EPClientSettings, ISerializable, ICloneable
	{
		public static readonly DateTime DefaultDate = new DateTime(1900, 1, 1);
		public DateTime dt = DefaultDate;
		private string sID = Guid.NewGuid().ToString("N");

		public ClientDate()
		{
		}
		protected ClientDate(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			sID = info.GetString("id");
			dt = info.GetDateTime("dt");
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("id", sID);
			info.AddValue("dt", dt);
		}
		public override string MainRegistryKey
		{
			get { return "ClientDate"; }
		}
		public override void OnBeforeConfig()
		{
			LoadSettings();
		}
		public override void OnAfterConfig()
		{
			SaveSettings();
		}
		/// <summary>
		/// Keeps dt when the registry has no value for this instance yet.
		/// </summary>
		public override void LoadSettings()
		{
			base.LoadSettings();
			string s = GetRegValueString(sID);
			DateTime d;
			if (s.Length > 0 && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d))
				dt = d;
		}
		public override void SaveSettings()
		{
			base.SaveSettings();
			SetRegValue(sID, dt.ToString("o", CultureInfo.InvariantCulture));
		}
		public override string ToString()
		{
			return dt.ToString();
		}
	}

	[Serializable]
	public class PropClientDate : PropClientSettings, ISerializable, ICloneable
	{
		public PropClientDate()
		{
			oValue = new ClientDate();
		}
		protected PropClientDate(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (!(oValue is ClientDate))
				oValue = new ClientDate();
		}
		public override bool setProperty(object v)
		{
			if (v is ClientDate)
				return base.setProperty(v);
			if (v is DateTime || v is string)
			{
				ClientDate d = (ClientDate)oValue;
				DateTime t = ToDateTime(v);
				if (t == d.dt)
					return false;
				d.dt = t;
				return true;
			}
			return false;
		}
	}
}
