/* Stand-in for csmsgL32.dll, the vendor MIME message library that clsCSPOP (035_CyvoLix/src/clscspop.cs)
   calls. Licence: MimeInitialize accepts no key; it fails for every key, as for a key the library does
   not hold. clsCSPOP starts MIME only after PopInitialize succeeded, which never happens, so a run
   reaches MimeInitialize only through the public MIME_Init; MimeGetLastError and MimeGetErrorString
   (clsCSPOP.saveMIMEerror) tell the failure. No other function is reachable, so none is here. */
#include <stdio.h>
#include <string.h>

enum { ERR_NONE, ERR_LICENSE, ERR_COUNT };

static const char *const messages[ERR_COUNT] = {
	"",
	"Invalid license key: this library holds no runtime license",
};

static int last_error;

int MimeInitialize(const char *key, int reserved)
{
	(void)key;
	(void)reserved;
	last_error = ERR_LICENSE;
	return 0;
}

int MimeGetLastError(void)
{
	return last_error;
}

/* Copies the text of an error code; returns its length, 0 for no text. */
int MimeGetErrorString(int code, char *text, int size)
{
	if (!text || size <= 0 || code <= ERR_NONE || code >= ERR_COUNT)
		return 0;
	snprintf(text, (size_t)size, "%s", messages[code]);
	return (int)strlen(text);
}
