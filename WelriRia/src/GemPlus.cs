/*
 * Declares the native entry points and protocol constants for a smart card reader library, each
 * method a static P/Invoke into w32gcr40.dll except the last five, which come from VBTOOL32.dll.
 * Calls work on a channel number: G4_OpenChannel returns it, sessions and APDU exchanges run on
 * it, and G4_CloseSession then G4_CloseChannel end them. The w32gcr40.dll functions return a
 * short; GemPlusCard treats zero as success, and for G4_OpenChannel a non-negative result as the
 * channel number. State crosses the boundary through ref structs and StringBuilder buffers.
 */
using System.Windows.Forms; //used to reference form control
using System.Reflection;   // assembly
using System.Runtime.CompilerServices;
using System.Text;
using System.Runtime.InteropServices;


namespace WelriRia
{
    /// <summary>
    /// Holds no instance state, only constants and extern declarations, so callers go through the
    /// type name, as in GemPlus.G4_OpenChannel.
    /// </summary>
    public class GemPlus
    {
        //****** mandatory defines
        public const int MAX_RESET_LEN         = 33;
        /// <summary>
        /// The 16-bit upper bound 0xFFFF; GemPlusCard limits its sessions to its own APDUMAX of 255
        /// instead.
        /// </summary>
        public const int MAX_APDU_LEN          = 65535;
        public const int MAX_DUMMY_CHANNEL     = 100;
        public const int MAX_DUMMY_SESSION     = 67;
        public const int MAX_IFD_STRING        = 100;
        public const int MAX_IFD_SPECIFIC      = 100;
        public const int MAX_IFD_CHANNEL       = 16;
        public const int COMMAND_LEN           =  4;					// this equal to sizeof(G4_COMMAND_HEADER)
        public const int NULL_LEN              = 65535;				// this equal to NULL


        //***** protocol type defines
        public const int TLP224_PROTOCOL       = 0;
        public const int BLOCK_PROTOCOL        = 1;
        public const int PCCARD_PROTOCOL       = 2;
        public const int AT_G_PROTOCOL         = 3;
        public const int TCPIP_PROTOCOL        = 4;


        //---
        //--- INITIAL MODE for PTS 'Int' negotiation
        //---
        public const int IFD_DEFAULT_MODE                   = 0x00;
        public const int IFD_WITHOUT_PTS_REQUEST            = 0x01;
        public const int IFD_NEGOTIATE_PTS_OPTIMAL          = 0x02;
        public const int IFD_NEGOTIATE_PTS_MANUALLY         = 0x03;
        /// <summary>
        /// PTS1 to PTS3 are single bits 0x10, 0x20 and 0x40, clear of the low mode values 0x00 to
        /// 0x03 above.
        /// </summary>
        public const int IFD_NEGOTIATE_PTS1                 = 0x10;
        public const int IFD_NEGOTIATE_PTS2                 = 0x20;
        public const int IFD_NEGOTIATE_PTS3                 = 0x40;

        // Constants used to negotiate PTS (second method)
        public const int IFD_NEGOTIATE_T0                   = 0x0000;
        public const int IFD_NEGOTIATE_T1                   = 0x0001;


        //---
        //--- 'Voltage' mode used by ICCSetVoltage and ICCGetVoltage 
        //---
        public const int ICC_VCC_5V                         = 0x0000;
        public const int ICC_VCC_3V                         = 0x0001;
        /// <summary>
        /// Same value as ICC_VCC_5V, so a voltage read back as 0 cannot tell the default apart from
        /// 5V.
        /// </summary>
        public const int ICC_VCC_DEFAULT                    = 0x0000;


        /// <summary>
        /// Returns a channel number that every later call takes as ChannelNb; GemPlusCard reads a
        /// negative result as failure and keeps a non-negative one.
        /// </summary>
        [DllImport("w32gcr40.dll")]
        public static extern short G4_OpenChannel (ref G4_CHANNEL_PARAM Channel);

        /// <summary>
        /// GemPlusCard closes any session on the channel before calling this.
        /// </summary>
        [DllImport("w32gcr40.dll")]
        public static extern short G4_CloseChannel ( short ChannelNb );

        [DllImport("w32gcr40.dll")]
        public static extern short G4_LockChannel ( short ChannelNb );
 
        [DllImport("w32gcr40.dll")]
        public static extern short G4_UnlockChannel ( short ChannelNb );

        
        //---
        //--- SESSION API FUNCTIONS FOR CARDS
        //---
        [DllImport("w32gcr40.dll")]
        public static extern short G4_OpenSession ( short ChannelNb, ref G4_SESSION_PARAM Session );

        [DllImport("w32gcr40.dll")]
        public static extern short G4_SwitchSession ( short ChannelNb, ref G4_SESSION_PARAM Session );

        [DllImport("w32gcr40.dll")]
        public static extern short G4_CloseSession ( short ChannelNb );

        /// <summary>
        /// Voltage takes and returns the ICC_VCC_ values defined above.
        /// </summary>
        [DllImport("w32gcr40.dll")]
        public static extern short G4_ICCGetVoltage ( short ChannelNb, ref short Voltage );

        [DllImport("w32gcr40.dll")]
        public static extern short G4_ICCSetVoltage ( short ChannelNb, short Voltage );


        //---
        //--- PTS NEGOTIATION (SECOND METHOD) ONLY 
        //--- DON'T USE WITH THE INT METHOD
        //---
        [DllImport("w32gcr40.dll")]
        public static extern short G4_ICCGetPTS ( short ChannelNb, ref short PTSMode, StringBuilder PTSParameters );

        /// <summary>
        /// PTSParameters is a StringBuilder, so it crosses as a writable ANSI character buffer (the
        /// DllImport default CharSet) whose capacity bounds what the native side may write;
        /// GemPlusCard builds it from four NUL characters.
        /// </summary>
        [DllImport("w32gcr40.dll")]
        public static extern short G4_ICCSetPTS ( short ChannelNb, short  PTSMode, StringBuilder PTSParameters );


        //---
        //--- B - COMMAND/RESPONSE EXCHANGE API 
        //---
        [DllImport("w32gcr40.dll")]
        public static extern short G4_ExchangeApdu ( short ChannelNb, ref G4_APDU_COMM ApduComm, ref G4_APDU_RESP ApduResp );

        /// <summary>
        /// Command timeout pair; GemPlusCard sets 5000 right after a session opens, and a failure
        /// there counts as a failed session.
        /// </summary>
        [DllImport("w32gcr40.dll")]
        public static extern short G4_CmdGetTimeout ( short ChannelNb, ref int Timeout );

        [DllImport("w32gcr40.dll")]
        public static extern short G4_CmdSetTimeout ( short ChannelNb, int Timeout );
        

        //---
        //--- SAM API 
        //---
        [DllImport("w32gcr40.dll")]
        public static extern short G4_ICCSetProtocol ( short ChannelNb, StringBuilder ProtocolFile ); 

        [DllImport("w32gcr40.dll")]
        public static extern short G4_ICCStatus ( short ChannelNb, ref short Protocol, ref int BaudRate, ref G4_SESSION_PARAM Session );

        [DllImport("w32gcr40.dll")]
        public static extern short G4_ICCDetection ( short ChannelNb, short Freq, int FnCheckIcc, short hInst );


        //---
        //--- IFD API FUNCTIONS 
        //---
        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDStatus ( short ChannelNb, ref G4_IFD_STATUS Status );

        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDDownload ( short ChannelNb, StringBuilder MemoryFile );


        //---
        //--- IFD GENERIC COMMAND CALL 
        //---
        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDExchange ( short ChannelNb , int Timeout, int SendLength, StringBuilder SendBuffer, ref int ReadLength, StringBuilder ReadBuffer );


        //---
        //---  IFD POWER TIMEOUT
        //---
        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDGetPowerTimeout ( short ChannelNb, ref int Timeout );

        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDSetPowerTimeout ( short ChannelNb, int Timeout );


        //---
        //--- IFD SPECIFIC : DISPLAY DIRECT CONTROL 
        //---
        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDDisplay ( short ChannelNb, short Value );
        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDDisplayXY ( short ChannelNb, short Row, short Column );
        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDDisplayPrint ( short ChannelNb, StringBuilder Text );
        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDGetKey ( short ChannelNb, short Timeout, int BeepAsked, ref short Row, ref short Column );


        //---
        //--- IFD PERIPHERAL API 
        //---
        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDBeep ( short ChannelNb, short Timeout, int frequency );

        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDRTCRead ( short ChannelNb, ref int YyMmDd, ref int HhMmSs );

        [DllImport("w32gcr40.dll")]
        public static extern short G4_IFDRTCWrite ( short ChannelNb, int YyMmDd, int HhMmSs );


        //---
        //--- SYSTEM AND INSTALLATION API 
        //---
        [DllImport("w32gcr40.dll")]
        public static extern short G4_GetErrorString ( ref short RemainingLength, StringBuilder Message ); 

        /// <summary>
        /// Each string comes back in a StringBuilder buffer, with a length passed by ref alongside
        /// it.
        /// </summary>
        [DllImport("w32gcr40.dll")]
        public static extern short G4_Gr40 ( ref short NameLength, StringBuilder ModuleName, ref short ReleaseLength, StringBuilder Release ); 


        //---
        //--- *********** The following functions work only for the Win 32 dll
        //---
        [DllImport("VBTOOL32.dll")]
        public static extern unsafe int G4_ByteArrayToPtr ( byte* Ptr );

        /// <summary>
        /// These VBTOOL32.dll helpers return nothing and act on a G4_CHANNEL_PARAM passed by ref:
        /// the Write variants take port settings as values, the Read variants hand them back
        /// through ref.
        /// </summary>
        [DllImport("VBTOOL32.dll")]
        public static extern void G4_WritePCCARDComm ( ref G4_CHANNEL_PARAM ChannelParam, short Socket, short IRQ );

        [DllImport("VBTOOL32.dll")]
        public static extern void G4_ReadPCCARDComm ( ref G4_CHANNEL_PARAM ChannelParam, ref short Socket, ref short IRQ );

        /// <summary>
        /// GemPlusCard.OpenChannel and CheckCard call this with objConfig's ComPort, BaudRate and
        /// IRQ before GCRGetReader and G4_OpenChannel.
        /// </summary>
        [DllImport("VBTOOL32.dll")]
        public static extern void G4_WriteSerialComm ( ref G4_CHANNEL_PARAM ChannelParam, short Port, int BaudRate, short IRQ );

        [DllImport("VBTOOL32.dll")]
        public static extern void G4_ReadSerialComm ( ref G4_CHANNEL_PARAM ChannelParam, ref short Port, ref int BaudRate, ref short IRQ );

 }
}
