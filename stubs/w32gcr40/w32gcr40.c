/* Stand-in for w32gcr40.dll, the GemCore card reader library of GemPlus that WelriRia's GemPlusCard
   (WelriRia) calls: only the functions it calls. No reader is here, so this library is the reader,
   and it holds one card in memory: a binary area of 256 bytes (READ BINARY, INS B0, offset P1P2) and 16
   records of 8 bytes (READ RECORD B2 / WRITE RECORD D2, record P1); other commands get status 6D00.
   The card in the reader is given by $GEMCORE_CARD as "CODE@ADDR:VALUE", e.g. "11.12.13.14@5:21064":
   the dotted code bytes are put into the binary area at ADDR and VALUE into the counter record 5 (two
   bytes, high byte first), the record GPM103 counter cards keep their units in. Without $GEMCORE_CARD no
   card is in the reader; a new value is a new card, taken when a session is opened (a card taken out or
   changed ends the open sessions). The card's memory lives as long as the process. A channel's data
   buffers are named by the 32-bit values VBTOOL32's G4_ByteArrayToPtr hands out (gcr_buffer_token), as
   a 64-bit address does not fit the int fields of G4_APDU_COMM and G4_APDU_RESP.
   Return codes: 0, a channel number, or a negative error (ERR_ below). */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_CHANNELS 4
#define MAX_TOKENS 64
#define COUNTER_RECORD 5
#define ERR_CHANNEL -1
#define ERR_NO_CARD -2
#define ERR_NO_SESSION -3
#define ERR_CARD_CHANGED -4
#define ERR_BUFFER -5

typedef struct {
	int IFDType, IFDBaudRate, IFDMode;
	int Port, BaudRate, ITNumber;
	unsigned char rest[88];
} CHANNEL_PARAM;
typedef struct {
	int ICCType, ApduLenMax, ResetLen, HistLen, HistOffset;
	unsigned char ResetChar[100];
} SESSION_PARAM;
typedef struct {
	unsigned char Command[4];
	int LengthIn, DataIn, LengthExpected;
} APDU_COMM;
typedef struct {
	int LengthOut, DataOut, Status;
} APDU_RESP;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct {
	int present, serial;
	char source[256];
	unsigned char mem[256], rec[16][8];
} card;
static struct {
	int open, session, serial, timeout;
} channels[MAX_CHANNELS];
static void *tokens[MAX_TOKENS];
static int next_token;

/* A 32-bit name for a buffer, valid for the next MAX_TOKENS names given. */
int gcr_buffer_token(void *p)
{
	int t;

	pthread_mutex_lock(&lock);
	t = next_token;
	next_token = (next_token + 1) % MAX_TOKENS;
	tokens[t] = p;
	pthread_mutex_unlock(&lock);
	return t + 1;
}

static unsigned char *buffer(int token)
{
	return token > 0 && token <= MAX_TOKENS ? tokens[token - 1] : NULL;
}

/* Takes the card $GEMCORE_CARD names when it is another than the one held; 1 if a card is in. */
static int load_card(void)
{
	const char *e = getenv("GEMCORE_CARD");
	unsigned addr, value, b;
	const char *at, *p;
	int n = 0;

	if (!e || !*e)
	{
		card.present = 0;
		card.source[0] = 0;
		return 0;
	}
	if (card.present && !strcmp(e, card.source))
		return 1;
	at = strchr(e, '@');
	if (!at || sscanf(at, "@%u:%u", &addr, &value) != 2 || addr > 255 || value > 0xFFFF)
		return card.present = 0;
	memset(card.mem, 0, sizeof card.mem);
	memset(card.rec, 0, sizeof card.rec);
	for (p = e; p < at && addr + n < 256; n++)
	{
		b = (unsigned)strtoul(p, (char **)&p, 10);
		card.mem[addr + n] = (unsigned char)b;
		if (*p == '.')
			p++;
		else if (p < at)
			break;
	}
	card.rec[COUNTER_RECORD][0] = (unsigned char)(value >> 8);
	card.rec[COUNTER_RECORD][1] = (unsigned char)value;
	snprintf(card.source, sizeof card.source, "%s", e);
	card.present = 1;
	card.serial++;
	return 1;
}

static int valid(short ch)
{
	return ch >= 0 && ch < MAX_CHANNELS && channels[ch].open;
}

short G4_OpenChannel(CHANNEL_PARAM *param)
{
	short ch = ERR_CHANNEL;

	if (!param || param->Port <= 0)
		return ERR_CHANNEL;
	pthread_mutex_lock(&lock);
	for (int i = 0; i < MAX_CHANNELS && ch < 0; i++)
		if (!channels[i].open)
		{
			memset(&channels[i], 0, sizeof channels[i]);
			channels[i].open = 1;
			ch = (short)i;
		}
	pthread_mutex_unlock(&lock);
	return ch;
}

short G4_CloseChannel(short ch)
{
	pthread_mutex_lock(&lock);
	if (ch >= 0 && ch < MAX_CHANNELS)
		channels[ch].open = channels[ch].session = 0;
	pthread_mutex_unlock(&lock);
	return 0;
}

short G4_ICCSetPTS(short ch, short mode, char *params)
{
	short rc;

	pthread_mutex_lock(&lock);
	rc = !valid(ch) ? ERR_CHANNEL : !load_card() ? ERR_NO_CARD : 0;
	pthread_mutex_unlock(&lock);
	return rc;
}

/* Powers the card up and gives its answer to reset (3B 02 14 50: protocol T=0, two history bytes). */
short G4_OpenSession(short ch, SESSION_PARAM *s)
{
	static const unsigned char atr[] = { 0x3B, 0x02, 0x14, 0x50 };
	short rc = 0;

	pthread_mutex_lock(&lock);
	if (!valid(ch))
		rc = ERR_CHANNEL;
	else if (!load_card())
		rc = ERR_NO_CARD;
	else
	{
		channels[ch].session = 1;
		channels[ch].serial = card.serial;
		s->ResetLen = sizeof atr;
		s->HistLen = 2;
		s->HistOffset = 2;
		memcpy(s->ResetChar, atr, sizeof atr);
	}
	pthread_mutex_unlock(&lock);
	return rc;
}

short G4_CloseSession(short ch)
{
	pthread_mutex_lock(&lock);
	if (ch >= 0 && ch < MAX_CHANNELS)
		channels[ch].session = 0;
	pthread_mutex_unlock(&lock);
	return 0;
}

short G4_CmdSetTimeout(short ch, int timeout)
{
	short rc = ERR_CHANNEL;

	pthread_mutex_lock(&lock);
	if (valid(ch))
	{
		channels[ch].timeout = timeout;
		rc = 0;
	}
	pthread_mutex_unlock(&lock);
	return rc;
}

short G4_ExchangeApdu(short ch, APDU_COMM *c, APDU_RESP *r)
{
	unsigned char ins = c->Command[1], p1 = c->Command[2], p2 = c->Command[3];
	unsigned char *in, *out;
	int offset = (p1 << 8) | p2;
	short rc = 0;

	pthread_mutex_lock(&lock);
	in = buffer(c->DataIn);
	out = buffer(r->DataOut);
	r->LengthOut = 0;
	if (!valid(ch) || !channels[ch].session)
		rc = ERR_NO_SESSION;
	else if (!load_card() || card.serial != channels[ch].serial)
	{
		channels[ch].session = 0;
		rc = ERR_CARD_CHANGED;
	}
	else if ((c->LengthIn > 0 && !in) || (c->LengthExpected > 0 && !out))
		rc = ERR_BUFFER;
	else if (ins == 0xB0)
	{
		if (offset + c->LengthExpected > 256)
			r->Status = 0x6B00;
		else
		{
			memcpy(out, card.mem + offset, c->LengthExpected);
			r->LengthOut = c->LengthExpected;
			r->Status = 0x9000;
		}
	}
	else if (ins == 0xB2 || ins == 0xD2)
	{
		int n = ins == 0xB2 ? c->LengthExpected : c->LengthIn;

		if (p1 >= 16 || n > 8)
			r->Status = 0x6A83;
		else if (ins == 0xB2)
		{
			memcpy(out, card.rec[p1], n);
			r->LengthOut = n;
			r->Status = 0x9000;
		}
		else
		{
			memcpy(card.rec[p1], in, n);
			r->Status = 0x9000;
		}
	}
	else
		r->Status = 0x6D00;
	pthread_mutex_unlock(&lock);
	return rc;
}
