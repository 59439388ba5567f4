/* Stand-in for VBTOOL32.dll, GemPlus's helpers for filling the GemCore reader structures from Visual
   Basic, as WelriRia's GemPlusCard (WelriRia) calls them. G4_ByteArrayToPtr names a byte buffer by a
   32-bit value the reader stand-in (libw32gcr40.so, linked here) resolves, since a 64-bit address does
   not fit the int fields it goes into. */
#include <string.h>

typedef struct {
	int IFDType, IFDBaudRate, IFDMode;
	int Port, BaudRate, ITNumber;
	unsigned char rest[88];
} CHANNEL_PARAM;

int gcr_buffer_token(void *p);

/* Puts the serial port settings (COM port, baud rate, interrupt) into the channel's COM_SERIAL part. */
void G4_WriteSerialComm(CHANNEL_PARAM *ch, short port, int baud, short irq)
{
	ch->Port = port;
	ch->BaudRate = baud;
	ch->ITNumber = irq;
}

int G4_ByteArrayToPtr(unsigned char *p)
{
	return gcr_buffer_token(p);
}
