using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;
using CyvoLix;
using System.Runtime.InteropServices;



namespace WelriRia
{
	/// <summary>
	/// Communiciation type of the IFD (InterFace Device , such as card reader)
	/// </summary>
	public enum enmIFDType
	{
		/// <summary>
		/// Handled by server PAYFW (not implemented)
		/// </summary>
		PCCARD=1,
		/// <summary>
		/// Gempoles APDU protocol (not implemented)
		/// </summary>
		GEMPOLES=2,
		/// <summary>
		/// There are three roles using USB in Gemalto smart card products product: GemPC430, GemPC440, GemPC500, 
		/// some are equipped with direct IFD (link to Windows directly), some are equipped with IFD Handler 
		/// (communicate thru Gemalto DLL); 
		/// But its distinguishing geography is the DWORD parameter input in OpenChannel (), 
		/// type enmUSBType, when a role is equipped with direct IFD, this value can be zero . 
		/// Otherwise, this value can be zero. Otherwise (need Handler), 
		/// The application must set this parameter index or number of the usb port that the role is linking to.
		/// </summary>
		USB=3,

		/// <summary>
		/// TCP/IP protocol, use a Gemalto device configured as network, do not use 
		/// the serial-RS-232-linked device (use specific configuration files).
		/// </summary>
		TCPIP=4,
		/// <summary>
		/// RS-232 (RS 232 is an Electronic Industry Association interface standard)
		/// </summary>
		Serial=5,//serial ATR mode	
		/// <summary>
		/// RSA2  GCR402 (not implemented)
		/// </summary>
		RS2=6, 	// RSA2  GCR402
		/// <summary>
		/// Print register is a general term for parallel ports of different versions.
		/// In general, parallel ports are printer ports, which means that printers are linked to computers through parallel ports. 
		/// The port of the computer connected to the printer is the parallel port. Because the printer interface requires a character (eg, being) in parallel 
		/// (that is, simultaneous transmission of multiple data bits of binary bits), thus we will call it Parallel ports.
		/// </summary>
		LPT=8,	// Print register

		/// <summary>
		/// Use SCSI port protocol, for some external tape drive connect to direct port (not implemented).
		/// </summary>
		SCSI=9,	// SCSI port for external linking equipment

	};
	/// <summary>
	/// Specify the maximum length of command APDU (read command)
	/// This command only applies to APDU Mode communication (ISO 7816-3).
	/// I.ATR session parameters (SessionParam in ATRSession function) have defined 
	/// what is maximum length of the APDU command and response. By default, 
	/// card reader uses this value in data exchange. 
	/// The length of APDU command can not exceed 258 (256 + 2 (CLA, INS) default values. 
	/// This default value is also supported by smart cards). 
	/// If the smart card does not support wholesale should use larger command of APDU length 
	/// , The application needs to use this command to reset the appropriate value. 
	/// This command has no impact on the TLP mode communication.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	public delegate int G4SetApduLenMax(int hChannel,[In]ref int lParams);
	/// <summary>
	/// 變更時間單位
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	public delegate int G4SetTimeUnit(int hChannel,[In] ref int lpParams);

	/// <summary>
	/// This command is an order of an integer interpretation of resource deployment (). 
	/// This order is performed on an ATR (restoring) session.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	public delegate int G4AnswerToResetInterpret(int hChannel,[In]byte[] ATR,int ATRLen,[Out]byte[] HistBytes,out int HistLen,[Out]byte[] hi,out int hi_len,[Out] byte[] lo,out int lo_len,out int Contacts,out int Contactless);

	/// <summary>
	/// Close it when the communication channel was closed.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	public delegate int G4CloseChannel(int hChannel);
	/// <summary>
	/// Explicit offsets and Size fix the byte layout used when the struct is marshalled. Size is
	/// the full block even where the fields cover less. Here Address is a single byte at offset 4,
	/// followed by three bytes with no field.
	/// </summary>
	[StructLayout(LayoutKind.Explicit,Size=8)]
	public struct COM_TCPIP
	{
		[FieldOffset(0)] public int Port;//Not used
		[FieldOffset(4)] public byte Address; //IP address
	}

	/// <summary>
	/// A single 4-byte field fills the whole block.
	/// </summary>
	[StructLayout(LayoutKind.Explicit,Size=4)]
	public struct COM_HOOK
	{
		[FieldOffset(0)] public int Port;
	}
	/// <summary>
	/// Three consecutive 4-byte fields, 12 bytes in all.
	/// </summary>
	[StructLayout(LayoutKind.Explicit,Size=12)]
	public struct COM_SERIAL
	{
		[FieldOffset(0)] public int Port;
		[FieldOffset(4)] public int BaudRate;
		[FieldOffset(8)] public int ITNumber;
	}
	[StructLayout(LayoutKind.Explicit,Size=8)]
	public struct COM_PCCARD
	{
		[FieldOffset(0)] public int Socket;
		[FieldOffset(4)] public int ITNumber;
	}
	[StructLayout(LayoutKind.Explicit,Size=4)]
	public struct COM_LPT
	{
		[FieldOffset(0)] public int Port;

	}

	[StructLayout(LayoutKind.Explicit,Size=12)]
	public struct COM_SCSI
	{
		[FieldOffset(0)] public int  Address;
		[FieldOffset(4)] public int  HostId;
		[FieldOffset(8)] public int  PeriphId;
	}
	[StructLayout(LayoutKind.Explicit,Size=12)]
	public struct COM_ASPI
	{
		[FieldOffset(0)] public int  HostId;
		[FieldOffset(4)] public int  PeriphId;
		[FieldOffset(8)] public int  BoardNumber;
	}


	/// <summary>
	/// Inquire the method.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Winapi)]
	public delegate int G4GetIFDStatus(int hChannel,[In,Out] byte[] ppStatus);
	/// <summary>
	/// The declared fields cover only bytes 0 to 12. Size 112 reserves the rest, so this struct
	/// fills offsets 0 to 111 of G4_IFD_STATUS.
	/// </summary>
	[StructLayout(LayoutKind.Explicit,Size=112)]
	public struct G4_CHANNEL_PARAM
	{
		[FieldOffset(0)] public int IFDType;
		[FieldOffset(4)] public int IFDBaudRate;
		[FieldOffset(8)] public int IFDMode;
		[FieldOffset(12)] public byte Dummy;
	}
	[StructLayout(LayoutKind.Explicit,Size=328)]
	public struct G4_IFD_STATUS
	{
		[FieldOffset(0)] public G4_CHANNEL_PARAM Parameters;
		/// <summary>
		/// Starts right after the 112-byte Parameters block.
		/// </summary>
		[FieldOffset(112)] public int Protocol;
		[FieldOffset(116)] public int ExchangeSize;
		[FieldOffset(120)] public int OSLength;
		/// <summary>
		/// Only the first byte of a 100-byte area running from offset 124 to 223; the other bytes
		/// have no field.
		/// </summary>
		[FieldOffset(124)] public byte OSString;
		[FieldOffset(224)] public int SpecificLength;
		/// <summary>
		/// First byte of the 100 bytes from 228 to the end of the 328-byte block.
		/// </summary>
		[FieldOffset(228)] public byte Specific;
	}
	
	[StructLayout(LayoutKind.Explicit,Size=120)]
	public struct G4_SESSION_PARAM
	{
		[FieldOffset(0)] public int ICCType; //ATR: 0 TLP: 1
		[FieldOffset(4)] public int ApduLenMax; //maximum length of the response APDU array expected by App - is size of APDUResp.DataOut
		[FieldOffset(8)] public int ResetLen; //Max Length of ATR (age = 0)
		[FieldOffset(12)] public int HistLen; //The maximum length of historic range (= 0)
		[FieldOffset(16)] public int HistOffset; //Pointer to the history (dumb)
		[FieldOffset(20)] public byte ResetChar; //The maximum length of the byte back (= 0) always be 0
		//The maximum length of history available data byte array. If Age - Params [13] == 0, function return to success. 
		//Otherwise, storage space is not enough (or is set to 0), couldn't back to (Define ERR_BUFSIZETOOSMALL return) into the array and its length
		[FieldOffset(53)] public byte Dummy;
	}
	[StructLayout(LayoutKind.Explicit,Size=16)]
	public struct G4_APDU_COMM
	{
		/// <summary>
		/// One byte at offset 0. Bytes 1 to 3 are padding before LengthIn at 4.
		/// </summary>
		[FieldOffset(0)] public byte Command;
		[FieldOffset(4)] public int LengthIn;
		[FieldOffset(8)] public int DataIn;
		[FieldOffset(12)] public int LengthExpected;
	}
	/// <summary>
	/// Three 4-byte fields with no gaps, 12 bytes in all.
	/// </summary>
	[StructLayout(LayoutKind.Explicit,Size=12)]
	public struct G4_APDU_RESP
	{
		[FieldOffset(0)] public int LengthOut;
		[FieldOffset(4)] public int DataOut;
		[FieldOffset(8)] public int Status;
	}

	/// <summary>
	/// The kinds of card event GemPlusCard.FireEvet raises.
	/// </summary>
	public class GemPlusEvent
	{
		public const short SMARTCARD_IN = 1;
		public const short SMARTCARD_OUT = 2;
		public const short SMARTCARD_DROPPED = 3;
		public const short SMARTCARD_COUNTDOWN = 4;
	}

	/// <summary>
	/// Handles a drop of the card's value; v is the drop in seconds of use.
	/// </summary>
	public delegate void fnCardValueChange(short v);

	/// <summary>
	/// A ushort and its two bytes in memory order.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	struct WORDBYTES
	{
		[FieldOffset(0)] public ushort w;
		[FieldOffset(0)] public byte b1;
		[FieldOffset(1)] public byte b2;
	}

	public partial class GemPlusCard
	{
		/// <summary>
		/// Sends one command to the card: CLA INS P1 P2 with lc bytes of DataInBuf, and reads le
		/// bytes of the answer into DataOutBuf. The channel must be open (OpenChannel); the card
		/// session is opened by the first command and closed when a command fails, so a card put
		/// in later is powered up anew. Returns G_OK, the reader's error code or, when the reader
		/// worked but the card refused, the card's status word.
		/// </summary>
		private unsafe short cardCmd(byte cla, byte ins, byte p1, byte p2, byte lc, byte le)
		{
			if (!bChannelOpened)
			{
				sErrMsg = "The card reader is not open";
				return -1;
			}
			if (!openCardSession())
				return -1;
			G4_APDU_COMM comm = new G4_APDU_COMM();
			G4_APDU_RESP resp = new G4_APDU_RESP();
			byte* cmd = &comm.Command;
			cmd[0] = cla;
			cmd[1] = ins;
			cmd[2] = p1;
			cmd[3] = p2;
			comm.LengthIn = lc;
			comm.LengthExpected = le;
			short rc;
			fixed (byte* pIn = DataInBuf, pOut = DataOutBuf)
			{
				comm.DataIn = GemPlus.G4_ByteArrayToPtr(pIn);
				resp.DataOut = GemPlus.G4_ByteArrayToPtr(pOut);
				rc = GemPlus.G4_ExchangeApdu(ChannelNb, ref comm, ref resp);
			}
			if (rc == G_OK && resp.Status != 0x9000)
				rc = (short)resp.Status;
			if (rc != G_OK)
			{
				sErrMsg = "Card command " + ins.ToString("X2") + " failed: " + rc.ToString();
				CloseSession();
			}
			return rc;
		}
	}
}
