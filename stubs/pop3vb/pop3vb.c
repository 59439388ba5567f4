/* Stand-in for pop3vb.dll, the helper library that clsCSPOP (CyvoLix/src/clscspop.cs) calls to read
   one header field of a MIME message into a .NET string (pop3vb_getHeader). The message is a handle of
   the MIME library, so the field is read by the csmsgL32 stand-in (MimeGetMessageHeader), which this
   library is linked against. A field the message lacks, or a call the MIME library refuses (not
   initialised, no such message), gives an empty string. */
int MimeGetMessageHeader(int hMessage, const char *name, char *value, int size);

void pop3vb_getHeader(int hMsg, const char *header, char *ret, int size)
{
	if (!ret || size <= 0)
		return;
	if (MimeGetMessageHeader(hMsg, header, ret, size) < 0)
		ret[0] = 0;
}
