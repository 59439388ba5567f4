/* Stand-in for cspopL32.dll, the vendor POP3 client library that clsCSPOP (035_CyvoLix/src/clscspop.cs)
   calls. Licence: PopInitialize accepts no key; it fails for every key, as for a key the library does
   not hold, and the library stays uninitialised. A run then reaches only PopGetLastError and
   PopGetErrorString (clsCSPOP.savePopError) and PopConnect (ReceiveMailHeader -> POP_connect), which
   opens no session in an uninitialised library. Nothing else is reachable, so nothing else is here. */
#include <stdio.h>
#include <string.h>

#define POP_ERROR -1

enum { ERR_NONE, ERR_LICENSE, ERR_NOTINITIALIZED, ERR_COUNT };

static const char *const messages[ERR_COUNT] = {
	"",
	"Invalid license key: this library holds no runtime license",
	"The library has not been initialized",
};

static int last_error;

int PopInitialize(const char *key, int reserved)
{
	(void)key;
	(void)reserved;
	last_error = ERR_LICENSE;
	return 0;
}

int PopGetLastError(void)
{
	return last_error;
}

/* Copies the text of an error code; returns its length, 0 for no text. */
int PopGetErrorString(int code, char *text, int size)
{
	if (!text || size <= 0 || code <= ERR_NONE || code >= ERR_COUNT)
		return 0;
	snprintf(text, (size_t)size, "%s", messages[code]);
	return (int)strlen(text);
}

int PopConnect(const char *host, int port, int timeout)
{
	(void)host;
	(void)port;
	(void)timeout;
	last_error = ERR_NOTINITIALIZED;
	return POP_ERROR;
}
