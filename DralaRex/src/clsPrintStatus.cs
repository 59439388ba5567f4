/*
 * Models a printer status as a set of spooler flag bits and exposes it as an editable property.
 * PropPrintStatus holds the value and sends each value it stores through ToPrintStatus, which asks
 * PropPrintStatusDesc.IsValidValue to check it against a mask built from the descriptor's static
 * name table. The constructors and deserialization turn a rejected value into OFFLINE, while
 * setProperty refuses it and returns false. The same table drives the display text, the selection
 * list and the selected index, so a new enum member also needs a table entry; otherwise values
 * carrying its bit are rejected.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using CyvoLix;

namespace DralaRex
{
	#region enumPrintStatus
	/// <summary>
	/// Each member is a single bit, following the Windows spooler PRINTER_STATUS values. A status
	/// combines them (PAPER_JAM|OFFLINE = 0x88); 0 is a ready printer.
	/// </summary>
	public enum enumPrintStatus
	{
		/// <summary>
		/// The table in PropPrintStatusDesc lists these members in the same ascending bit order, so
		/// display text names the set bits from lowest to highest.
		/// </summary>
		PRINTER_STATUS_PAUSED = 0x00000001,
		PRINTER_STATUS_ERROR = 0x00000002,
		PRINTER_STATUS_PENDING_DELETION = 0x00000004,
		PRINTER_STATUS_PAPER_JAM = 0x00000008,
		PRINTER_STATUS_PAPER_OUT = 0x00000010,
		PRINTER_STATUS_MANUAL_FEED = 0x00000020,
		PRINTER_STATUS_PAPER_PROBLEM = 0x00000040,
		PRINTER_STATUS_OFFLINE = 0x00000080,
		PRINTER_STATUS_IO_ACTIVE = 0x00000100,
		PRINTER_STATUS_BUSY = 0x00000200,
		PRINTER_STATUS_PRINTING = 0x00000400,
		PRINTER_STATUS_OUTPUT_BIN_FULL = 0x00000800,
		PRINTER_STATUS_NOT_AVAILABLE = 0x00001000,
		PRINTER_STATUS_WAITING = 0x00002000,
		PRINTER_STATUS_PROCESSING = 0x00004000,
		PRINTER_STATUS_INITIALIZING = 0x00008000,
		PRINTER_STATUS_WARMING_UP = 0x00010000,
		PRINTER_STATUS_TONER_LOW = 0x00020000,
		PRINTER_STATUS_NO_TONER = 0x00040000,
		PRINTER_STATUS_PAGE_PUNT = 0x00080000,
		PRINTER_STATUS_USER_INTERVENTION = 0x00100000,
		PRINTER_STATUS_OUT_OF_MEMORY = 0x00200000,
		PRINTER_STATUS_DOOR_OPEN = 0x00400000,
		PRINTER_STATUS_SERVER_UNKNOWN = 0x00800000,
		PRINTER_STATUS_POWER_SAVE = 0x01000000,
	}
	#endregion enumPrintStatus

	#region PropPrintStatus
	/// <summary>
	/// Every assignment to oValue in this class goes through ToPrintStatus, so a boxed int that is
	/// handed in is stored as a boxed enumPrintStatus.
	/// </summary>
	[Serializable]
	public class PropPrintStatus : clsProperty, ISerializable, ICloneable
	{

		/// <summary>
		/// A value with an unlisted bit, or null, falls back to OFFLINE.
		/// </summary>
		public static enumPrintStatus ToPrintStatus(object p)
		{
			if (PropPrintStatusDesc.IsValidValue(p))
				return (enumPrintStatus)p;
			return enumPrintStatus.PRINTER_STATUS_OFFLINE;
		}


		/// <summary>
		/// A new property starts as OFFLINE rather than 0, so it does not read as a ready printer
		/// until a real status is set.
		/// </summary>
		public PropPrintStatus() : base()
		{
			this.oValue = enumPrintStatus.PRINTER_STATUS_OFFLINE;
		}

		public PropPrintStatus(object p): base()
		{
			this.oValue = ToPrintStatus(p);
		}


		#region ICloneable Members

		object ICloneable.Clone()
		{
			return this.Clone2();
		}
		#endregion ICloneable Members



		#region Serialization

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Normalizing again before the int cast means a value outside the mask is written as
			// OFFLINE (0x80). The key "d" must match the one read back in the deserializing
			// constructor.
			int v = (int)ToPrintStatus(this.oValue);
			info.AddValue("d", v);
		}

		protected PropPrintStatus(SerializationInfo info, StreamingContext context)
		{
			// The stored int is checked again on read. An int with a bit not in the list becomes
			// OFFLINE.
			int i = info.GetInt32("d");
			this.oValue = ToPrintStatus(i);
		}
		
		#endregion Serialization


		/// <summary>
		/// Unlike the constructors, this refuses an invalid value and keeps the previous status;
		/// for example, 0x02000000 returns false and oValue is unchanged.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if (PropPrintStatusDesc.IsValidValue(oVal))
			{
				oValue = ToPrintStatus(oVal);
				return true;
			}
			return false;
		}

		public override object getCoreValue()
		{
			return this.oValue;
		}

		public override string ToString()
		{
			return ToDispString();
		}


		public override string ToDispString()
		{
			return PropPrintStatusDesc.ToString(this.oValue);
		}
	}
	#endregion PropPrintStatus

	#region PropPrintStatusDesc
	public class PropPrintStatusDesc : clsPropertyDesc, ICloneable
	{

		/// <summary>
		/// This table is shared by all descriptors and has 25 entries, where index i holds bit
		/// 1&lt;&lt;i (index 0 is 0x1, index 7 is 0x80, index 24 is 0x01000000). IsValidValue,
		/// ToString, SelectIndex and GetSelectionList all read it.
		/// </summary>
		static stPropertySelection[] selects;

		static PropPrintStatusDesc()
		{
			selects = new stPropertySelection[25];
			selects[0].sName = "PAUSED";
			selects[0].Value = enumPrintStatus.PRINTER_STATUS_PAUSED;
			selects[1].sName = "ERROR";
			selects[1].Value = enumPrintStatus.PRINTER_STATUS_ERROR;
			selects[2].sName = "PENDING DELETION";
			selects[2].Value = enumPrintStatus.PRINTER_STATUS_PENDING_DELETION;
			selects[3].sName = "PAPER JAM";
			selects[3].Value = enumPrintStatus.PRINTER_STATUS_PAPER_JAM;
			selects[4].sName = "PAPER OUT";
			selects[4].Value = enumPrintStatus.PRINTER_STATUS_PAPER_OUT;
			selects[5].sName = "MANUAL FEED";
			selects[5].Value = enumPrintStatus.PRINTER_STATUS_MANUAL_FEED;
			selects[6].sName = "PAPER PROBLEM";
			selects[6].Value = enumPrintStatus.PRINTER_STATUS_PAPER_PROBLEM;
			selects[7].sName = "OFFLINE";
			selects[7].Value = enumPrintStatus.PRINTER_STATUS_OFFLINE;
			selects[8].sName = "IO ACTIVE";
			selects[8].Value = enumPrintStatus.PRINTER_STATUS_IO_ACTIVE;
			selects[9].sName = "BUSY";
			selects[9].Value = enumPrintStatus.PRINTER_STATUS_BUSY;
			selects[10].sName = "PRINTING";
			selects[10].Value = enumPrintStatus.PRINTER_STATUS_PRINTING;
			selects[11].sName = "OUTPUT BIN FULL";
			selects[11].Value = enumPrintStatus.PRINTER_STATUS_OUTPUT_BIN_FULL;
			selects[12].sName = "NOT AVAILABLE";
			selects[12].Value = enumPrintStatus.PRINTER_STATUS_NOT_AVAILABLE;
			selects[13].sName = "WAITING";
			selects[13].Value = enumPrintStatus.PRINTER_STATUS_WAITING;
			selects[14].sName = "PROCESSING";
			selects[14].Value = enumPrintStatus.PRINTER_STATUS_PROCESSING;
			selects[15].sName = "INITIALIZING";
			selects[15].Value = enumPrintStatus.PRINTER_STATUS_INITIALIZING;
			selects[16].sName = "WARMING UP";
			selects[16].Value = enumPrintStatus.PRINTER_STATUS_WARMING_UP;
			selects[17].sName = "TONER LOW";
			selects[17].Value = enumPrintStatus.PRINTER_STATUS_TONER_LOW;
			selects[18].sName = "NO TONER";
			selects[18].Value = enumPrintStatus.PRINTER_STATUS_NO_TONER;
			selects[19].sName = "PAGE PUNT";
			selects[19].Value = enumPrintStatus.PRINTER_STATUS_PAGE_PUNT;
			selects[20].sName = "USER INTERVENTION";
			selects[20].Value = enumPrintStatus.PRINTER_STATUS_USER_INTERVENTION;
			selects[21].sName = "OUT OF MEMORY";
			selects[21].Value = enumPrintStatus.PRINTER_STATUS_OUT_OF_MEMORY;
			selects[22].sName = "DOOR OPEN";
			selects[22].Value = enumPrintStatus.PRINTER_STATUS_DOOR_OPEN;
			selects[23].sName = "SERVER UNKNOWN";
			selects[23].Value = enumPrintStatus.PRINTER_STATUS_SERVER_UNKNOWN;
			selects[24].sName = "POWER SAVE";
			selects[24].Value = enumPrintStatus.PRINTER_STATUS_POWER_SAVE;
		}

		/// <summary>
		/// The names of the bits set, joined by ", " (empty for 0). A value that cannot be cast to
		/// the enum gives the exception message as the display text.
		/// </summary>
		public static string ToString(object v)
		{
			string s = "";
			try
			{
				enumPrintStatus e = (enumPrintStatus)v;
				// For example, 0x88 matches index 3 (PAPER JAM) and index 7 (OFFLINE), giving
				// "PAPER JAM, OFFLINE". The first match is taken as is, and later matches get the
				// separator.
				for (int i = 0; i < selects.Length; i++)
				{
					if ((e & (enumPrintStatus)selects[i].Value) != 0)
						s = s.Length == 0 ? selects[i].sName : s + ", " + selects[i].sName;
				}
			}
			catch (Exception e2)
			{
				s = e2.Message;
			}
			return s;
		}


		#region ICloneable Members

		object ICloneable.Clone()
		{
			return this.Clone2();
		}
		#endregion ICloneable Members

		/// <summary>
		/// The descriptor's objProperty therefore starts at OFFLINE, and SelectIndex and
		/// ToDispString read that value until another is set.
		/// </summary>
		protected override void clsInit()
		{
			this.objProperty = new PropPrintStatus();
		}
		public PropPrintStatusDesc():base()
		{
		}

		public PropPrintStatusDesc(int idx, bool common, Object sample):base(idx, common, sample)
		{
		}


		#region IsValidValue
		/// <summary>
		/// A combination of the listed bits (0 too) is valid. A boxed int passes as well, because
		/// unboxing to the enum accepts its underlying type. The deserializing constructor relies
		/// on this. Other types fail the cast and return false.
		/// </summary>
		public static bool IsValidValue(object x)
		{
			if (x == null)
				return false;
			bool ret = false;
			try
			{
				enumPrintStatus rs = (enumPrintStatus)x;
				// all becomes 0x01FFFFFF, the OR of the 25 bits. Any higher bit, such as
				// 0x02000000, or a negative int leaves rs & ~all nonzero, so the value is
				// rejected.
				enumPrintStatus all = 0;
				for (int i=0; i < selects.Length; i++)
					all |= (enumPrintStatus)selects[i].Value;
				ret = (rs & ~all) == 0;

			}
			catch
			{
			}
			return ret;
		}
		#endregion IsValidValue




		public override int SelectIndex()
		{
			// Only an exact match counts, so a combined status such as 0x88, or 0, returns -1 even
			// though its bits are in the table.
			enumPrintStatus eAtt = (enumPrintStatus)objProperty.getValue();
			for (int i=0; i < selects.Length; i++)
			{
				if ((enumPrintStatus)selects[i].Value == eAtt)
				{
					return i;
				}
			}
			return -1;

		}

		public override stPropertySelection[] GetSelectionList()
		{
			// Returns the static table itself, so any change a caller makes to the array shows up
			// for every descriptor and in all lookups.
			return selects;
		}

		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override string ToDispString()
		{
			// Reads the raw oValue through getCoreValue and names its bits in the same way as
			// PropPrintStatus.ToDispString.
			return ToString(this.objProperty.getCoreValue());
		}
	}
	#endregion PropPrintStatusDesc
}
