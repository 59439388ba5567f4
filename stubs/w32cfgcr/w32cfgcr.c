/* Stand-in for w32cfgcr.dll, GemPlus's reader configuration library, as WelriRia's GemPlusCard
   (WelriRia) calls it. No reader configuration is kept here (GCRSelectReader's dialog is not), so
   the reader is the one the caller's channel names (the serial port of the card settings): reader 0. */
typedef struct {
	int IFDType, IFDBaudRate, IFDMode;
	int Port, BaudRate, ITNumber;
	unsigned char rest[88];
} CHANNEL_PARAM;

short GCRGetReader(short *num, CHANNEL_PARAM *ch)
{
	*num = 0;
	return ch->Port > 0 ? 0 : -1;
}
