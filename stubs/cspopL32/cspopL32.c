/* Stand-in for cspopL32.dll, the vendor POP3 client library that clsCSPOP (CyvoLix/src/clscspop.cs)
   calls. Only the functions clsCSPOP calls on its paths. The POP3 work is done for real by libcurl, as
   the CSFTPL32 stand-in does FTP: PopConnect checks that a POP3 server answers (curl connects and reads
   its greeting, without logging in); PopLogin logs in on the client's own curl handle, which keeps the
   session open between calls, so message numbers and deletions hold until PopDisconnect says QUIT.
   PopGetMessageHeader (TOP n 0) and PopGetMessage (RETR n) fetch into the client's buffer, which
   PopRead then hands out piece by piece.
   Licence: PopInitialize accepts no key. It fails for every key, as for a key the library does not
   hold, and PopGetLastError then gives ERR_LICENSE. Until the library is initialised every other call
   fails with ERR_NOTINITIALIZED (PopGetLastError and PopGetErrorString tell it), so the program stops
   at the check. Only PopOpenForTests, which nothing in the program calls, opens it; PopUninitialize
   closes it again.
   Return values, as clsCSPOP reads them: a client handle or -1 (POP_ERROR) from PopConnect; the
   number of messages or -1 from PopGetMessageCount; PopRead gives the bytes it copied, 0 at the end
   of the data; 0 or -1 from the other calls. */
#include <curl/curl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define POP_ERROR -1
#define MAX_CLIENTS 32
#define DEFAULT_TIMEOUT 60

enum {
	ERR_NONE, ERR_LICENSE, ERR_NOTINITIALIZED, ERR_HANDLE, ERR_PARAM, ERR_HOST, ERR_CONNECT,
	ERR_TIMEOUT, ERR_NOTPOP, ERR_LOGIN, ERR_COMMAND, ERR_TRANSFER, ERR_MEMORY, ERR_COUNT
};

static const char *const messages[ERR_COUNT] = {
	"",
	"Invalid license key: this library holds no runtime license",
	"The library has not been initialized",
	"Invalid client handle",
	"Invalid parameter",
	"Unable to resolve the host name",
	"Unable to connect to the server",
	"The operation timed out",
	"The server did not answer as a POP3 server",
	"Login to the server failed",
	"The server rejected the command",
	"The transfer from the server failed",
	"Out of memory",
};

struct client {
	int used;
	CURL *curl;
	char url[300], user[256], pass[256];
	long timeout;
	char *data;	/* the header or message fetched last, handed out by PopRead */
	size_t len, next;
};

static struct client clients[MAX_CLIENTS];
static int initialised;
static int last_error;
static char last_detail[CURL_ERROR_SIZE];
static char errbuf[CURL_ERROR_SIZE];
static char reply[CURL_ERROR_SIZE];	/* the server's last reply line */

static int fail(int code, const char *detail)
{
	last_error = code;
	snprintf(last_detail, sizeof last_detail, "%s", detail ? detail : "");
	return POP_ERROR;
}

static struct client *client(int h)
{
	if (!initialised) {
		fail(ERR_NOTINITIALIZED, NULL);
		return NULL;
	}
	if (h < 1 || h > MAX_CLIENTS || !clients[h - 1].used) {
		fail(ERR_HANDLE, NULL);
		return NULL;
	}
	return &clients[h - 1];
}

static size_t keep_reply(char *data, size_t size, size_t n, void *user)
{
	size_t len = size * n;

	(void)user;
	while (len > 0 && (data[len - 1] == '\r' || data[len - 1] == '\n'))
		len--;
	/* a refusal is kept: curl then closes the session, whose QUIT answers "+OK" */
	if (len >= 3 && (data[0] == '+' || data[0] == '-') && reply[0] != '-')
		snprintf(reply, sizeof reply, "%.*s", (int)len, data);
	return size * n;
}

static size_t collect(char *data, size_t size, size_t n, void *user)
{
	struct client *c = user;
	char *p = realloc(c->data, c->len + size * n + 1);

	if (!p)
		return 0;
	memcpy(p + c->len, data, size * n);
	c->data = p;
	c->len += size * n;
	return size * n;
}

static void setup(CURL *curl, const char *url, long timeout)
{
	curl_easy_reset(curl);
	curl_easy_setopt(curl, CURLOPT_URL, url);
	curl_easy_setopt(curl, CURLOPT_PROTOCOLS_STR, "pop3");
	curl_easy_setopt(curl, CURLOPT_NOSIGNAL, 1L);
	curl_easy_setopt(curl, CURLOPT_CONNECTTIMEOUT, timeout);
	curl_easy_setopt(curl, CURLOPT_SERVER_RESPONSE_TIMEOUT, timeout);
	curl_easy_setopt(curl, CURLOPT_LOW_SPEED_LIMIT, 1L);
	curl_easy_setopt(curl, CURLOPT_LOW_SPEED_TIME, timeout);
	curl_easy_setopt(curl, CURLOPT_ERRORBUFFER, errbuf);
	curl_easy_setopt(curl, CURLOPT_HEADERFUNCTION, keep_reply);
	errbuf[0] = reply[0] = 0;
}

static int run(CURL *curl)
{
	CURLcode res = curl_easy_perform(curl);
	int code;

	if (res == CURLE_OK)
		return 0;
	switch (res) {
	case CURLE_COULDNT_RESOLVE_HOST: code = ERR_HOST; break;
	case CURLE_COULDNT_CONNECT: code = ERR_CONNECT; break;
	case CURLE_OPERATION_TIMEDOUT: code = ERR_TIMEOUT; break;
	case CURLE_LOGIN_DENIED: code = ERR_LOGIN; break;
	case CURLE_WEIRD_SERVER_REPLY: code = reply[0] == '-' ? ERR_COMMAND : ERR_NOTPOP; break;
	case CURLE_OUT_OF_MEMORY: code = ERR_MEMORY; break;
	default: code = ERR_TRANSFER; break;
	}
	/* a refusal by the server is told in the server's own words */
	if (reply[0] == '-' && code != ERR_TIMEOUT)
		return fail(code, reply);
	return fail(code, errbuf[0] ? errbuf : curl_easy_strerror(res));
}

/* Sends one command in the logged-in session; with body, its multi-line answer goes to the buffer. */
static int command(int h, const char *cmd, int body)
{
	struct client *c = client(h);

	if (!c)
		return POP_ERROR;
	setup(c->curl, c->url, c->timeout);
	curl_easy_setopt(c->curl, CURLOPT_USERNAME, c->user);
	curl_easy_setopt(c->curl, CURLOPT_PASSWORD, c->pass);
	curl_easy_setopt(c->curl, CURLOPT_CUSTOMREQUEST, cmd);
	free(c->data);
	c->data = NULL;
	c->len = c->next = 0;
	if (body) {
		curl_easy_setopt(c->curl, CURLOPT_WRITEFUNCTION, collect);
		curl_easy_setopt(c->curl, CURLOPT_WRITEDATA, c);
	} else
		curl_easy_setopt(c->curl, CURLOPT_NOBODY, 1L);
	return run(c->curl);
}

int PopInitialize(const char *key, int reserved)
{
	(void)key;
	(void)reserved;
	fail(ERR_LICENSE, NULL);
	return 0;
}

/* Opens the library without a key. It is here only so that tests can begin behind the licence
   check: nothing in the program calls it. */
void PopOpenForTests(void)
{
	initialised = 1;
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
	if (code == last_error && last_detail[0])
		snprintf(text, (size_t)size, "%s (%s)", messages[code], last_detail);
	else
		snprintf(text, (size_t)size, "%s", messages[code]);
	return (int)strlen(text);
}

int PopConnect(const char *host, int port, int timeout)
{
	static int curl_ready;
	struct client *c;
	CURL *probe;
	int h, r;

	if (!initialised)
		return fail(ERR_NOTINITIALIZED, NULL);
	if (!host || !host[0] || strlen(host) > 256 || port < 0 || port > 65535)
		return fail(ERR_PARAM, host);
	for (h = 0; h < MAX_CLIENTS && clients[h].used; h++)
		;
	if (h == MAX_CLIENTS)
		return fail(ERR_MEMORY, "too many clients");
	if (!curl_ready) {
		curl_global_init(CURL_GLOBAL_DEFAULT);
		curl_ready = 1;
	}
	c = &clients[h];
	memset(c, 0, sizeof *c);
	snprintf(c->url, sizeof c->url, strchr(host, ':') ? "pop3://[%s]:%d/" : "pop3://%s:%d/", host,
		 port ? port : 110);
	c->timeout = timeout > 0 ? timeout : DEFAULT_TIMEOUT;
	/* the server's greeting, on a connection of its own that is closed again */
	probe = curl_easy_init();
	c->curl = curl_easy_init();
	if (!probe || !c->curl) {
		curl_easy_cleanup(probe);
		curl_easy_cleanup(c->curl);
		return fail(ERR_MEMORY, NULL);
	}
	setup(probe, c->url, c->timeout);
	curl_easy_setopt(probe, CURLOPT_CONNECT_ONLY, 1L);
	r = run(probe);
	curl_easy_cleanup(probe);
	if (r) {
		curl_easy_cleanup(c->curl);
		return POP_ERROR;
	}
	c->used = 1;
	return h + 1;
}

int PopLogin(int h, const char *user, const char *pass)
{
	struct client *c = client(h);

	if (!c)
		return POP_ERROR;
	if (!user || !user[0] || strlen(user) >= sizeof c->user || (pass && strlen(pass) >= sizeof c->pass))
		return fail(ERR_PARAM, NULL);
	snprintf(c->user, sizeof c->user, "%s", user);
	snprintf(c->pass, sizeof c->pass, "%s", pass ? pass : "");
	return command(h, "NOOP", 0);
}

int PopDisconnect(int h)
{
	struct client *c = client(h);

	if (!c)
		return POP_ERROR;
	curl_easy_cleanup(c->curl);	/* says QUIT on the open session: the deletions take effect */
	free(c->data);
	memset(c, 0, sizeof *c);
	return 0;
}

void PopUninitialize(void)
{
	int h;

	for (h = 1; h <= MAX_CLIENTS && initialised; h++)
		if (clients[h - 1].used)
			PopDisconnect(h);
	initialised = 0;
}

/* The number of lines of the LIST answer, one a message. */
int PopGetMessageCount(int h)
{
	struct client *c = client(h);
	size_t i;
	int n = 0;

	if (!c || command(h, "LIST", 1))
		return POP_ERROR;
	for (i = 0; i < c->len; i++)
		if (c->data[i] == '\n')
			n++;
	return n;
}

static int fetch(int h, const char *verb, int msg, int *size)
{
	char cmd[64];

	if (!client(h))
		return POP_ERROR;
	if (msg < 1)
		return fail(ERR_PARAM, NULL);
	snprintf(cmd, sizeof cmd, verb, msg);
	if (command(h, cmd, 1))
		return POP_ERROR;
	if (size)
		*size = (int)clients[h - 1].len;
	return 0;
}

int PopGetMessageHeader(int h, int msg, int *size)
{
	return fetch(h, "TOP %d 0", msg, size);
}

int PopGetMessage(int h, int msg, int *size)
{
	return fetch(h, "RETR %d", msg, size);
}

int PopRead(int h, unsigned char *buffer, int size)
{
	struct client *c = client(h);
	size_t n;

	if (!c)
		return POP_ERROR;
	if (!buffer || size <= 0)
		return fail(ERR_PARAM, NULL);
	n = c->len - c->next < (size_t)size ? c->len - c->next : (size_t)size;
	if (n) {
		memcpy(buffer, c->data + c->next, n);
		c->next += n;
	}
	return (int)n;
}

int PopDeleteMessage(int h, int msg)
{
	char cmd[32];

	if (!client(h))
		return POP_ERROR;
	if (msg < 1)
		return fail(ERR_PARAM, NULL);
	snprintf(cmd, sizeof cmd, "DELE %d", msg);
	return command(h, cmd, 0);
}
