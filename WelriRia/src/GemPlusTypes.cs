/*
 * Groups integer constants for the reader library: ICCType codes, IFDType codes with port and
 * interrupt values, and card kind codes. Several names share one value, such as GCR200 and
 * GCR400FD_A (3) or ISOCARD, COSCARD, GCL8K and GCR680_ASIC (2), so a value cannot be mapped back
 * to a single name. The same number also means different things across groups: G_COM1 and G_LPT
 * are both 1.
 */
namespace WelriRia
{
    /// <summary>
    /// Only the const members are reached through the type; GemPlusCard uses G_SERIAL and GPM103.
    /// </summary>
    public class GemPlusTypes
    {
        //--- Values for ICCType field when using generic API functions 
        public const int GCR200                         = 0x0003;
        public const int GCR400FD_A                     = 0x0003;
        public const int gCR400FD_B                     = 0x0005;
        public const int GCR400                         = 0x0004;
        public const int GCR500                         = 0x0005;
        public const int GCI400DC                       = 0x0005;
        public const int GCR610                         = 0x0006;
        public const int GCR680                         = 0x0007;
        public const int GCC_GCR680                     = 0x0007;
        /// <summary>
        /// These keep GCR680's low byte 0x07 and add one bit in the upper byte: 0x01, 0x02 or 0x04.
        /// </summary>
        public const int SM1_GCR680                     = 0x0107;
        public const int GCL_GCR680                     = 0x0207;
        public const int SM2_GCR680                     = 0x0407;
        public const int GCR420                         = 0x0008;
        public const int GCR410                         = 0x0009;
        public const int GCR500ECM                      = 0x0009;
        public const int E_PAD                          = 0x0009;
        public const int GPR                            = 0x000C;
        public const int GPR400                         = 0x000D;
        public const int GCM_AUTO                       = 0x0020;
        public const int GCM_CONN                       = 0x0021;
        public const int IFD140                         = 0x00FF;
        public const int IFD140_200                     = 0x00FF;
        public const int IFD140_400                     = 0x00FD;
        public const int IFD220                         = 0x00FE;
        public const int TLP224                         = 0x0002;
        public const int JERRY                          = 0x000B;
        public const int TRACE_SYR                      = 0x0080;

        //--- Values for IFDType field when using generic API functions 
        public const int G_SERIAL                       = 0x00;
        public const int G_LPT                          = 0x01;
        public const int G_SCSI                         = 0x02;
        public const int G_PCCARD                       = 0x03;
        public const int G_ASPI                         = 0x04;
        public const int G_HOOK                         = 0x05;
        public const int G_TCPIP                        = 0x06;
        public const int G_COM1                         = 0x01;
        public const int G_COM2                         = 0x02;
        public const int G_COM3                         = 0x03;
        public const int G_COM4                         = 0x04;
        /// <summary>
        /// In each GRIa_b, a sits in the low hex digit and b in the high one: GRI3_2 is 0x23.
        /// </summary>
        public const int GRI1_1                         = 0x11;
        public const int GRI1_2                         = 0x21;
        public const int GRI2_1                         = 0x12;
        public const int GRI2_2                         = 0x22;
        public const int GRI3_1                         = 0x13;
        public const int GRI3_2                         = 0x23;
        public const int GRI4_1                         = 0x14;
        public const int GRI4_2                         = 0x24;
        /// <summary>
        /// 0x00FF fits in a short, so DEFAULT_IT stays 255.
        /// </summary>
        public const int DEFAULT_IT                     = unchecked ( (short)0x00FF );
        /// <summary>
        /// Cast to short before widening to int, so G_LPT1 to G_LPT4 hold -1, -2, -3 and -4, not
        /// 0xFFFF to 0xFFFC.
        /// </summary>
        public const int G_LPT1                         = unchecked ( (short)0xFFFF );
        public const int G_LPT2                         = unchecked ( (short)0xFFFE );
        public const int G_LPT3                         = unchecked ( (short)0xFFFD );
        public const int G_LPT4                         = unchecked ( (short)0xFFFC );
        public const int NO_IT                          = 0x00FE;

        //--- Cards supported by GCR 
        public const int ISOCARD                        = 0x0002;
        public const int COSCARD                        = 0x0002;
        public const int FASTISOCARD                    = 0x0012;
        public const int GFM                            = 0x0006;
        /// <summary>
        /// GPM103 (7) is GemPlusCard's default nCardType, passed to OpenSession as the ICCType.
        /// </summary>
        public const int GPM103                         = 0x0007;
        public const int GPM256                         = 0x0003;
        public const int GPM271                         = 0x000E;
        public const int GPM276                         = 0x000D;
        public const int GPM416                         = 0x0004;
        public const int GPM416R                        = 0x0014;
        public const int GPM896                         = 0x0004;
        public const int GPM896R                        = 0x0014;
        public const int GPM2K                          = 0x0009;
        public const int GPM8K                          = 0x0008;
        public const int GAM                            = 0x000A;
        public const int GAM144                         = 0x000A;
        public const int GAM226                         = 0x000F;
        public const int GSM1K                          = 0x00F4;
        public const int GSM4K                          = 0x00F6;
        public const int GCL8K                          = 0x0002;
        public const int GCR680_ASIC                    = 0x0002;

        private byte[] COM_GENERIC = new byte[8];


    }
}
