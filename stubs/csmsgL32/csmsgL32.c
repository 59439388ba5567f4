/* Stand-in for csmsgL32.dll, the vendor MIME message library that clsCSPOP (CyvoLix/src/clscspop.cs)
   calls, and that pop3vb.dll (stubs/pop3vb) reads header fields through. Only the functions they call.
   The work is done for real by own code: a message is imported from a file (header, empty line, body);
   part 0 is the message itself, and the parts of a multipart body follow from 1 on (the parts of a
   nested multipart in its place). A part's text, and the file extracted from it, is its body decoded
   from base64 or quoted-printable (other encodings as they are); a multipart has no text of its own.
   A part's file name is the filename of its Content-Disposition, else the name of its Content-Type.
   A '\' in a file name is a folder separator, as Mono's MONO_IOMAP reads the caller's own paths.
   Licence: MimeInitialize accepts no key. It fails for every key, as for a key the library does not
   hold, and MimeGetLastError then gives ERR_LICENSE. Until the library is initialised every other call
   fails with ERR_NOTINITIALIZED (MimeGetLastError and MimeGetErrorString tell it). Only
   MimeOpenForTests, which nothing in the program calls, opens it; MimeUninitialize closes it again.
   Return values, as clsCSPOP reads them: a message handle or -1 (MIME_ERROR) from MimeCreateMessage;
   1 or 0 from MimeImportMessage, MimeExtractFile and MimeDeleteMessage; the length copied or -1 from
   MimeGetMessageText and MimeGetMessageHeader; the part count or -1; 0 or -1 from MimeSetMessagePart;
   the name's length, 0 for none, from MimeGetAttachedFileName. */
#include <ctype.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MIME_ERROR -1
#define MAX_MESSAGES 64

enum {
	ERR_NONE, ERR_LICENSE, ERR_NOTINITIALIZED, ERR_HANDLE, ERR_PARAM, ERR_FILE, ERR_MEMORY, ERR_COUNT
};

static const char *const messages[ERR_COUNT] = {
	"",
	"Invalid license key: this library holds no runtime license",
	"The library has not been initialized",
	"Invalid message handle",
	"Invalid parameter",
	"Unable to open, read or write the file",
	"Out of memory",
};

struct part {
	const char *head, *body;
	size_t head_len, body_len;
	int multipart;
};

struct message {
	int used, count, current;
	char *data;
	struct part *parts;
};

static struct message msgs[MAX_MESSAGES];
static int initialised;
static int last_error;
static char last_detail[256];

static int fail(int code, const char *detail)
{
	last_error = code;
	snprintf(last_detail, sizeof last_detail, "%s", detail ? detail : "");
	return MIME_ERROR;
}

static struct message *message(int h)
{
	if (!initialised) {
		fail(ERR_NOTINITIALIZED, NULL);
		return NULL;
	}
	if (h < 1 || h > MAX_MESSAGES || !msgs[h - 1].used) {
		fail(ERR_HANDLE, NULL);
		return NULL;
	}
	return &msgs[h - 1];
}

/* The current part of an imported message, else NULL. */
static struct part *current(struct message *m)
{
	if (!m)
		return NULL;
	if (!m->count) {
		fail(ERR_PARAM, "no message imported");
		return NULL;
	}
	return &m->parts[m->current];
}

static void clear(struct message *m)
{
	free(m->data);
	free(m->parts);
	m->data = NULL;
	m->parts = NULL;
	m->count = m->current = 0;
}

/* Copies the unfolded value of a header field into out; its length, or -1 for no such field. */
static int field(const struct part *pt, const char *name, char *out, size_t size)
{
	const char *p = pt->head, *end = pt->head + pt->head_len, *eol;
	size_t n = strlen(name), k = 0;

	for (; p < end; p = eol + 1) {
		eol = memchr(p, '\n', (size_t)(end - p));
		if (!eol)
			eol = end;
		if ((size_t)(eol - p) <= n || p[n] != ':' || strncasecmp(p, name, n))
			continue;
		for (p += n + 1;; p = eol + 1) {	/* the line and its continuation lines */
			for (; p < eol; p++)
				if (*p != '\r' && k + 1 < size && (k > 0 || (*p != ' ' && *p != '\t')))
					out[k++] = *p;
			if (eol + 1 >= end || (eol[1] != ' ' && eol[1] != '\t'))
				break;
			eol = memchr(eol + 1, '\n', (size_t)(end - eol - 1));
			if (!eol)
				eol = end;
		}
		while (k > 0 && isspace((unsigned char)out[k - 1]))
			k--;
		out[k] = 0;
		return (int)k;
	}
	return -1;
}

/* Copies a parameter ("; name=value" or "; name=\"value\"") of a field's value into out. */
static int param(const char *value, const char *name, char *out, size_t size)
{
	const char *p = value;
	size_t n = strlen(name), k = 0;

	while ((p = strchr(p, ';')) != NULL) {
		for (p++; *p == ' ' || *p == '\t'; p++)
			;
		if (strncasecmp(p, name, n) || p[n] != '=')
			continue;
		p += n + 1;
		if (*p == '"')
			for (p++; *p && *p != '"'; p++) {
				if (k + 1 < size)
					out[k++] = *p;
			}
		else
			for (; *p && *p != ';' && !isspace((unsigned char)*p); p++)
				if (k + 1 < size)
					out[k++] = *p;
		out[k] = 0;
		return (int)k;
	}
	return -1;
}

static int add(struct message *m, const struct part *pt)
{
	struct part *grown = realloc(m->parts, (size_t)(m->count + 1) * sizeof *pt);

	if (!grown)
		return -1;
	m->parts = grown;
	m->parts[m->count++] = *pt;
	return 0;
}

/* 1 for the line "--boundary", 2 for "--boundary--" (trailing blanks allowed), else 0. */
static int delimiter(const char *p, const char *eol, const char *boundary)
{
	size_t n = strlen(boundary);
	int kind = 1;

	if ((size_t)(eol - p) < n + 2 || p[0] != '-' || p[1] != '-' || strncmp(p + 2, boundary, n))
		return 0;
	p += n + 2;
	if (eol - p >= 2 && p[0] == '-' && p[1] == '-') {
		p += 2;
		kind = 2;
	}
	for (; p < eol; p++)
		if (!isspace((unsigned char)*p))
			return 0;
	return kind;
}

static int parse(struct message *m, const char *text, size_t len, int depth);

/* Adds the parts between the delimiter lines of a multipart body. */
static int subparts(struct message *m, const char *body, size_t len, const char *boundary, int depth)
{
	const char *p = body, *end = body + len, *start = NULL, *eol;
	int kind;

	for (; p < end; p = eol + 1) {
		eol = memchr(p, '\n', (size_t)(end - p));
		if (!eol)
			eol = end;
		kind = delimiter(p, eol, boundary);
		if (!kind)
			continue;
		if (start) {
			const char *stop = p;	/* the line break before a delimiter belongs to it */
			if (stop > start && stop[-1] == '\n')
				stop--;
			if (stop > start && stop[-1] == '\r')
				stop--;
			if (parse(m, start, (size_t)(stop - start), depth))
				return -1;
		}
		if (kind == 2)
			return 0;
		start = eol + 1 < end ? eol + 1 : end;
	}
	return start ? parse(m, start, (size_t)(end - start), depth) : 0;
}

/* Adds an entity: header up to the first empty line, then its body; a multipart in the place of
   its parts, except the message itself (part 0). */
static int parse(struct message *m, const char *text, size_t len, int depth)
{
	const char *p = text, *end = text + len, *eol;
	char type[1024], boundary[256];
	struct part pt;

	memset(&pt, 0, sizeof pt);
	pt.head = text;
	pt.head_len = len;
	pt.body = end;
	for (; p < end; p = eol + 1) {
		eol = memchr(p, '\n', (size_t)(end - p));
		if (!eol)
			break;
		if (eol == p || (eol == p + 1 && *p == '\r')) {
			pt.head_len = (size_t)(p - text);
			pt.body = eol + 1;
			break;
		}
	}
	pt.body_len = (size_t)(end - pt.body);
	pt.multipart = depth < 8 && field(&pt, "Content-Type", type, sizeof type) > 0
		&& !strncasecmp(type, "multipart/", 10) && param(type, "boundary", boundary, sizeof boundary) > 0;
	if ((!pt.multipart || depth == 0) && add(m, &pt))
		return -1;
	return pt.multipart ? subparts(m, pt.body, pt.body_len, boundary, depth + 1) : 0;
}

static int b64(int c)
{
	const char *digits = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
	const char *d = c ? strchr(digits, c) : NULL;

	return d ? (int)(d - digits) : -1;
}

static int hex(int c)
{
	return isdigit(c) ? c - '0' : toupper(c) - 'A' + 10;
}

/* The body of a part, decoded by its Content-Transfer-Encoding (malloc'ed, NUL-terminated). */
static char *decode(const struct part *pt, size_t *len)
{
	const unsigned char *s = (const unsigned char *)pt->body;
	size_t n = pt->body_len, i, k = 0;
	char enc[64], *out = malloc(n + 1);
	unsigned long acc = 0;
	int bits = 0, d;

	if (!out)
		return NULL;
	if (field(pt, "Content-Transfer-Encoding", enc, sizeof enc) < 0)
		enc[0] = 0;
	if (!strcasecmp(enc, "base64")) {
		for (i = 0; i < n && s[i] != '='; i++) {
			if ((d = b64(s[i])) < 0)
				continue;
			acc = (acc << 6 | (unsigned long)d) & 0xffffff;
			bits += 6;
			if (bits >= 8) {
				bits -= 8;
				out[k++] = (char)(acc >> bits);
			}
		}
	} else if (!strcasecmp(enc, "quoted-printable")) {
		for (i = 0; i < n; i++) {
			if (s[i] == '=' && i + 1 < n && (s[i + 1] == '\r' || s[i + 1] == '\n'))
				i += s[i + 1] == '\r' && i + 2 < n && s[i + 2] == '\n' ? 2 : 1;	/* soft break */
			else if (s[i] == '=' && i + 2 < n && isxdigit(s[i + 1]) && isxdigit(s[i + 2])) {
				out[k++] = (char)(hex(s[i + 1]) * 16 + hex(s[i + 2]));
				i += 2;
			} else
				out[k++] = (char)s[i];
		}
	} else {
		memcpy(out, s, n);
		k = n;
	}
	out[k] = 0;
	*len = k;
	return out;
}

/* A file name of the caller, with '\' as a folder separator. */
static char *local_name(const char *name)
{
	char *s = strdup(name), *p;

	for (p = s; p && *p; p++)
		if (*p == '\\')
			*p = '/';
	return s;
}

int MimeInitialize(const char *key, int reserved)
{
	(void)key;
	(void)reserved;
	fail(ERR_LICENSE, NULL);
	return 0;
}

/* Opens the library without a key. It is here only so that tests can begin behind the licence
   check: nothing in the program calls it. */
void MimeOpenForTests(void)
{
	initialised = 1;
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
	if (code == last_error && last_detail[0])
		snprintf(text, (size_t)size, "%s (%s)", messages[code], last_detail);
	else
		snprintf(text, (size_t)size, "%s", messages[code]);
	return (int)strlen(text);
}

void MimeUninitialize(void)
{
	int h;

	for (h = 0; h < MAX_MESSAGES && initialised; h++)
		if (msgs[h].used) {
			clear(&msgs[h]);
			msgs[h].used = 0;
		}
	initialised = 0;
}

int MimeCreateMessage(void)
{
	int h;

	if (!initialised)
		return fail(ERR_NOTINITIALIZED, NULL);
	for (h = 0; h < MAX_MESSAGES && msgs[h].used; h++)
		;
	if (h == MAX_MESSAGES)
		return fail(ERR_MEMORY, "too many messages");
	memset(&msgs[h], 0, sizeof msgs[h]);
	msgs[h].used = 1;
	return h + 1;
}

int MimeDeleteMessage(int h)
{
	struct message *m = message(h);

	if (!m)
		return 0;
	clear(m);
	m->used = 0;
	return 1;
}

int MimeImportMessage(int h, const char *file)
{
	struct message *m = message(h);
	char *name;
	FILE *f;
	long size;

	if (!m)
		return 0;
	if (!file || !(name = local_name(file))) {
		fail(ERR_PARAM, NULL);
		return 0;
	}
	clear(m);
	f = fopen(name, "rb");
	if (!f || fseek(f, 0, SEEK_END) || (size = ftell(f)) < 0 || fseek(f, 0, SEEK_SET)
	    || !(m->data = malloc((size_t)size + 1)) || fread(m->data, 1, (size_t)size, f) != (size_t)size) {
		fail(f && !m->data ? ERR_MEMORY : ERR_FILE, f ? name : strerror(errno));
		if (f)
			fclose(f);
		free(name);
		clear(m);
		return 0;
	}
	fclose(f);
	free(name);
	m->data[size] = 0;
	if (parse(m, m->data, (size_t)size, 0)) {
		clear(m);
		fail(ERR_MEMORY, NULL);
		return 0;
	}
	return 1;
}

/* A header field of the message (pop3vb_getHeader); 0 and an empty value for a field it lacks. */
int MimeGetMessageHeader(int h, const char *name, char *value, int size)
{
	struct message *m = message(h);
	int n;

	if (!current(m))
		return MIME_ERROR;
	if (!name || !value || size <= 0)
		return fail(ERR_PARAM, NULL);
	n = field(&m->parts[0], name, value, (size_t)size);
	if (n < 0)
		value[0] = 0;
	return n < 0 ? 0 : n;
}

int MimeGetMessagePartCount(int h)
{
	struct message *m = message(h);

	return m ? m->count : MIME_ERROR;
}

int MimeSetMessagePart(int h, int part)
{
	struct message *m = message(h);

	if (!current(m))
		return MIME_ERROR;
	if (part < 0 || part >= m->count)
		return fail(ERR_PARAM, "no such part");
	m->current = part;
	return 0;
}

int MimeGetMessageText(int h, int offset, char *text, int size)
{
	struct part *pt = current(message(h));
	size_t len, n = 0;
	char *s;

	if (!pt)
		return MIME_ERROR;
	if (!text || size <= 0 || offset < 0)
		return fail(ERR_PARAM, NULL);
	if (pt->multipart) {
		text[0] = 0;
		return 0;
	}
	if (!(s = decode(pt, &len)))
		return fail(ERR_MEMORY, NULL);
	if ((size_t)offset < len) {
		n = len - (size_t)offset < (size_t)size - 1 ? len - (size_t)offset : (size_t)size - 1;
		memcpy(text, s + offset, n);
	}
	text[n] = 0;
	free(s);
	return (int)n;
}

int MimeGetAttachedFileName(int h, char *name, int size)
{
	struct part *pt = current(message(h));
	char value[1024];
	int n = -1;

	if (!pt)
		return 0;
	if (!name || size <= 0) {
		fail(ERR_PARAM, NULL);
		return 0;
	}
	if (field(pt, "Content-Disposition", value, sizeof value) >= 0)
		n = param(value, "filename", name, (size_t)size);
	if (n <= 0 && field(pt, "Content-Type", value, sizeof value) >= 0)
		n = param(value, "name", name, (size_t)size);
	if (n <= 0)
		name[0] = 0;
	return n > 0 ? n : 0;
}

int MimeExtractFile(int h, const char *file)
{
	struct part *pt = current(message(h));
	char *s, *name;
	size_t len;
	FILE *f;
	int ok;

	if (!pt)
		return 0;
	if (!file || !file[0] || !(name = local_name(file))) {
		fail(ERR_PARAM, NULL);
		return 0;
	}
	if (!(s = decode(pt, &len))) {
		free(name);
		fail(ERR_MEMORY, NULL);
		return 0;
	}
	f = fopen(name, "wb");
	ok = f && fwrite(s, 1, len, f) == len;
	if (f && fclose(f))
		ok = 0;
	if (!ok)
		fail(ERR_FILE, strerror(errno));
	free(s);
	free(name);
	return ok;
}
