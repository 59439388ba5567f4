/* Stand-in for CSFTPL32.DLL, the vendor FTP client library that clsCSFTP (CyvoLix/src/clsCS.cs)
   calls. Only the functions clsCSFTP declares. The FTP work is done for real by libcurl: each client
   handle keeps one curl handle, so the server connection and login are reused between calls; the
   current remote folder is kept here as an absolute path and checked on the server when it changes;
   a folder listing is the server's LIST output parsed into FTPFILESTATUS entries (Unix "ls -l" or
   MS-DOS style lines).
   Licence: FtpInitialize accepts no key. It fails for every key, as for a key the library does not
   hold, and FtpGetLastError then gives ERR_LICENSE. Until the library is initialised every other call
   fails with ERR_NOTINITIALIZED (FtpGetLastError and FtpGetErrorString tell it), so the program stops
   at the check. Only FtpOpenForTests, which nothing in the program calls, opens it; FtpUninitialize
   closes it again.
   Return values, as clsCSFTP reads them: a client handle or -1 (FTP_ERROR) from FtpConnect; 0 or -1
   from the other calls; FtpGetFirstFile gives 1 for an entry and -1 when there is none (error "no
   more files"), FtpGetNextFile gives 1 for an entry and 0 at the end of the list or on failure.
   Local file names are handed to the system as they are (no '\' to '/' mapping). */
#include <curl/curl.h>
#include <errno.h>
#include <limits.h>
#include <netdb.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define FTP_ERROR -1
#define FILE_TYPE_IMAGE 2
#define MAX_CLIENTS 32
#define DEFAULT_TIMEOUT 60

enum {
	ERR_NONE, ERR_LICENSE, ERR_HANDLE, ERR_PARAM, ERR_HOST, ERR_CONNECT, ERR_TIMEOUT, ERR_NOTFTP,
	ERR_LOGIN, ERR_NOTLOGGEDIN, ERR_DIRECTORY, ERR_NOTFOUND, ERR_COMMAND, ERR_LOCAL, ERR_TRANSFER,
	ERR_NODIR, ERR_NOFILES, ERR_MEMORY, ERR_NOTINITIALIZED, ERR_COUNT
};

static const char *const messages[ERR_COUNT] = {
	"",
	"Invalid license key: this library holds no runtime license",
	"Invalid client handle",
	"Invalid parameter",
	"Unable to resolve the host name",
	"Unable to connect to the server",
	"The operation timed out",
	"The server did not answer as an FTP server",
	"Login to the server failed",
	"The client is not logged in",
	"Unable to change to the folder on the server",
	"The file was not found on the server",
	"The server rejected the command",
	"Unable to open, read or write the local file",
	"The file transfer failed",
	"No folder listing is open",
	"No more files",
	"Out of memory",
	"The library has not been initialized",
};

typedef struct {
	unsigned short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

typedef struct {	/* as clsCSFTP.FTPFILESTATUS marshals it */
	char szFileName[512];
	char szFileOwner[64];
	char szFileGroup[64];
	int bIsDirectory;
	int dwFileSize;
	int dwFileLinks;
	int dwFileVersion;
	int dwFilePerms;
	SYSTEMTIME stFileDate;
} FTPFILESTATUS;

struct client {
	int used, logged_in, dir_open, count, next;
	CURL *curl;
	char host[256], user[256], pass[256], account[256];
	int port;
	long timeout;
	char cwd[2048];
	FTPFILESTATUS *list;
};

struct buffer {
	char *data;
	size_t len;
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
	return FTP_ERROR;
}

static struct client *client(int h, int need_login)
{
	if (!initialised) {
		fail(ERR_NOTINITIALIZED, NULL);
		return NULL;
	}
	if (h < 1 || h > MAX_CLIENTS || !clients[h - 1].used) {
		fail(ERR_HANDLE, NULL);
		return NULL;
	}
	if (need_login && !clients[h - 1].logged_in) {
		fail(ERR_NOTLOGGEDIN, NULL);
		return NULL;
	}
	return &clients[h - 1];
}

/* Makes an absolute, normalised remote path from the current folder and a name. */
static int resolve(struct client *c, const char *name, char *out, size_t size)
{
	char tmp[4096], *part, *save;
	size_t len = 0;

	if (!name || strchr(name, '\r') || strchr(name, '\n'))
		return fail(ERR_PARAM, name);
	if (name[0] == '/')
		snprintf(tmp, sizeof tmp, "%s", name);
	else
		snprintf(tmp, sizeof tmp, "%s/%s", c->cwd, name);
	out[0] = 0;
	for (part = strtok_r(tmp, "/", &save); part; part = strtok_r(NULL, "/", &save)) {
		if (!strcmp(part, "."))
			continue;
		if (!strcmp(part, "..")) {
			char *slash = strrchr(out, '/');
			len = slash ? (size_t)(slash - out) : 0;
			out[len] = 0;
			continue;
		}
		if (len + strlen(part) + 2 > size)
			return fail(ERR_PARAM, name);
		out[len++] = '/';
		strcpy(out + len, part);
		len += strlen(part);
	}
	if (len == 0)
		strcpy(out, "/");
	return 0;
}

/* URL of an absolute remote path; %2F makes curl start from the server's root folder. */
static char *make_url(struct client *c, const char *path, int folder)
{
	char *url, *part, *save, tmp[4096];
	size_t size = strlen(c->host) + 3 * strlen(path) + 64;

	url = malloc(size);
	if (!url)
		return NULL;
	snprintf(url, size, strchr(c->host, ':') ? "ftp://[%s]:%d/%%2F" : "ftp://%s:%d/%%2F",
		 c->host, c->port);
	snprintf(tmp, sizeof tmp, "%s", path);
	for (part = strtok_r(tmp, "/", &save); part; part = strtok_r(NULL, "/", &save)) {
		char *esc = curl_easy_escape(c->curl, part, 0);
		if (!esc) {
			free(url);
			return NULL;
		}
		strcat(url, "/");
		strcat(url, esc);
		curl_free(esc);
	}
	if (folder)
		strcat(url, "/");
	return url;
}

static size_t keep_reply(char *data, size_t size, size_t n, void *user)
{
	size_t len = size * n;

	(void)user;
	while (len > 0 && (data[len - 1] == '\r' || data[len - 1] == '\n'))
		len--;
	if (len >= 4 && data[0] >= '1' && data[0] <= '5')
		snprintf(reply, sizeof reply, "%.*s", (int)len, data);
	return size * n;
}

static void setup(struct client *c, const char *url)
{
	curl_easy_reset(c->curl);
	curl_easy_setopt(c->curl, CURLOPT_URL, url);
	curl_easy_setopt(c->curl, CURLOPT_PROTOCOLS_STR, "ftp");
	curl_easy_setopt(c->curl, CURLOPT_USERNAME, c->user);
	curl_easy_setopt(c->curl, CURLOPT_PASSWORD, c->pass);
	if (c->account[0])
		curl_easy_setopt(c->curl, CURLOPT_FTP_ACCOUNT, c->account);
	curl_easy_setopt(c->curl, CURLOPT_NOSIGNAL, 1L);
	curl_easy_setopt(c->curl, CURLOPT_CONNECTTIMEOUT, c->timeout);
	curl_easy_setopt(c->curl, CURLOPT_SERVER_RESPONSE_TIMEOUT, c->timeout);
	curl_easy_setopt(c->curl, CURLOPT_LOW_SPEED_LIMIT, 1L);
	curl_easy_setopt(c->curl, CURLOPT_LOW_SPEED_TIME, c->timeout);
	curl_easy_setopt(c->curl, CURLOPT_ERRORBUFFER, errbuf);
	curl_easy_setopt(c->curl, CURLOPT_HEADERFUNCTION, keep_reply);
	errbuf[0] = reply[0] = 0;
}

static int run(struct client *c)
{
	CURLcode res = curl_easy_perform(c->curl);
	int code;

	if (res == CURLE_OK)
		return 0;
	switch (res) {
	case CURLE_COULDNT_RESOLVE_HOST: code = ERR_HOST; break;
	case CURLE_COULDNT_CONNECT: code = ERR_CONNECT; break;
	case CURLE_OPERATION_TIMEDOUT: code = ERR_TIMEOUT; break;
	case CURLE_LOGIN_DENIED: code = ERR_LOGIN; break;
	case CURLE_REMOTE_ACCESS_DENIED: code = ERR_DIRECTORY; break;
	case CURLE_REMOTE_FILE_NOT_FOUND: code = ERR_NOTFOUND; break;
	case CURLE_QUOTE_ERROR: code = ERR_COMMAND; break;
	case CURLE_WRITE_ERROR: case CURLE_READ_ERROR: code = ERR_LOCAL; break;
	case CURLE_OUT_OF_MEMORY: code = ERR_MEMORY; break;
	case CURLE_WEIRD_SERVER_REPLY: code = ERR_NOTFTP; break;
	default: code = ERR_TRANSFER; break;
	}
	/* a refusal by the server is told in the server's own words */
	if (reply[0] >= '4' && code != ERR_TIMEOUT && code != ERR_LOCAL)
		return fail(code, reply);
	return fail(code, errbuf[0] ? errbuf : curl_easy_strerror(res));
}

/* Checks on the server that an absolute path is a folder (curl changes into it, nothing more). */
static int check_folder(struct client *c, const char *path)
{
	char *url = make_url(c, path, 1);
	int r;

	if (!url)
		return fail(ERR_MEMORY, NULL);
	setup(c, url);
	curl_easy_setopt(c->curl, CURLOPT_NOBODY, 1L);
	r = run(c);
	free(url);
	return r;
}

/* Sends one command (DELE, MKD, RMD) with an absolute path. */
static int command(int h, const char *verb, const char *name)
{
	struct client *c = client(h, 1);
	char path[2048], cmd[2100], *url;
	struct curl_slist *list;
	int r;

	if (!c || resolve(c, name, path, sizeof path))
		return FTP_ERROR;
	if (!name[0] || !strcmp(path, "/"))
		return fail(ERR_PARAM, name);
	snprintf(cmd, sizeof cmd, "%s %s", verb, path);
	list = curl_slist_append(NULL, cmd);
	url = make_url(c, "/", 1);
	if (!list || !url) {
		curl_slist_free_all(list);
		free(url);
		return fail(ERR_MEMORY, NULL);
	}
	setup(c, url);
	curl_easy_setopt(c->curl, CURLOPT_NOBODY, 1L);
	curl_easy_setopt(c->curl, CURLOPT_QUOTE, list);
	r = run(c);
	curl_slist_free_all(list);
	free(url);
	return r;
}

static void close_listing(struct client *c)
{
	free(c->list);
	c->list = NULL;
	c->count = c->next = c->dir_open = 0;
}

int FtpInitialize(const char *key, int reserved)
{
	(void)key;
	(void)reserved;
	fail(ERR_LICENSE, NULL);
	return 0;
}

/* Opens the library without a key. It is here only so that tests can begin behind the licence
   check: nothing in the program calls it. */
void FtpOpenForTests(void)
{
	initialised = 1;
}

int FtpGetLastError(void)
{
	return last_error;
}

int FtpGetErrorString(int code, char *text, int size)
{
	if (!text || size <= 0)
		return 0;
	text[0] = 0;
	if (code < 0 || code >= ERR_COUNT)
		snprintf(text, size, "Unknown error %d", code);
	else if (code == last_error && last_detail[0])
		snprintf(text, size, "%s (%s)", messages[code], last_detail);
	else
		snprintf(text, size, "%s", messages[code]);
	return (int)strlen(text);
}

/* Opens a TCP connection to check that an FTP server answers (a 2xx greeting), then says QUIT.
   The session's own connection is made by curl at login. */
static int probe(const char *host, int port, int timeout)
{
	struct addrinfo hints = { 0 }, *res, *ai;
	char service[16], reply[2048], *line, *eol;
	int fd = -1, err = 0, n, len = 0, code = 0;

	hints.ai_socktype = SOCK_STREAM;
	snprintf(service, sizeof service, "%d", port);
	n = getaddrinfo(host, service, &hints, &res);
	if (n)
		return fail(ERR_HOST, gai_strerror(n));
	for (ai = res; ai && fd < 0; ai = ai->ai_next) {
		struct pollfd p;
		socklen_t sl = sizeof err;
		fd = socket(ai->ai_family, ai->ai_socktype | SOCK_NONBLOCK, ai->ai_protocol);
		if (fd < 0) {
			err = errno;
			continue;
		}
		err = 0;
		if (connect(fd, ai->ai_addr, ai->ai_addrlen) == 0)
			err = 0;
		else if (errno != EINPROGRESS)
			err = errno;
		else {
			p.fd = fd;
			p.events = POLLOUT;
			if (poll(&p, 1, timeout * 1000) != 1)
				err = ETIMEDOUT;
			else
				getsockopt(fd, SOL_SOCKET, SO_ERROR, &err, &sl);
		}
		if (err) {
			close(fd);
			fd = -1;
		}
	}
	freeaddrinfo(res);
	if (fd < 0)
		return fail(err == ETIMEDOUT ? ERR_TIMEOUT : ERR_CONNECT, strerror(err));
	/* read the greeting until its last line, "nnn text" */
	while (!code && len < (int)sizeof reply - 1) {
		struct pollfd p = { fd, POLLIN, 0 };
		if (poll(&p, 1, timeout * 1000) != 1) {
			close(fd);
			return fail(ERR_TIMEOUT, "no greeting from the server");
		}
		n = (int)recv(fd, reply + len, sizeof reply - 1 - len, 0);
		if (n <= 0)
			break;
		len += n;
		reply[len] = 0;
		for (line = reply; (eol = strchr(line, '\n')) != NULL; line = eol + 1)
			if (eol - line >= 4 && line[3] == ' ' && line[0] >= '1' && line[0] <= '5')
				code = line[0];
	}
	if (code == '2')
		send(fd, "QUIT\r\n", 6, MSG_NOSIGNAL);
	close(fd);
	return code == '2' ? 0 : fail(ERR_NOTFTP, NULL);
}

int FtpConnect(const char *host, int port, int timeout)
{
	static int curl_ready;
	struct client *c;
	int h;

	if (!initialised)
		return fail(ERR_NOTINITIALIZED, NULL);
	if (!host || !host[0] || strlen(host) >= sizeof c->host || port < 0 || port > 65535)
		return fail(ERR_PARAM, host);
	if (port == 0)
		port = 21;
	if (timeout <= 0)
		timeout = DEFAULT_TIMEOUT;
	for (h = 0; h < MAX_CLIENTS && clients[h].used; h++)
		;
	if (h == MAX_CLIENTS)
		return fail(ERR_MEMORY, "too many clients");
	if (probe(host, port, timeout))
		return FTP_ERROR;
	if (!curl_ready) {
		curl_global_init(CURL_GLOBAL_DEFAULT);
		curl_ready = 1;
	}
	c = &clients[h];
	memset(c, 0, sizeof *c);
	c->curl = curl_easy_init();
	if (!c->curl)
		return fail(ERR_MEMORY, NULL);
	c->used = 1;
	snprintf(c->host, sizeof c->host, "%s", host);
	c->port = port;
	c->timeout = timeout;
	strcpy(c->cwd, "/");
	return h + 1;
}

int FtpSetTimeout(int h, int timeout)
{
	struct client *c = client(h, 0);

	if (!c)
		return FTP_ERROR;
	c->timeout = timeout > 0 ? timeout : DEFAULT_TIMEOUT;
	return 0;
}

int FtpLogin(int h, const char *user, const char *pass, const char *account)
{
	struct client *c = client(h, 0);
	char *url, *entry = NULL;
	int r;

	if (!c)
		return FTP_ERROR;
	if (!user || strlen(user) >= sizeof c->user || (pass && strlen(pass) >= sizeof c->pass)
	    || (account && strlen(account) >= sizeof c->account))
		return fail(ERR_PARAM, NULL);
	if (!c->curl && !(c->curl = curl_easy_init()))
		return fail(ERR_MEMORY, NULL);
	snprintf(c->user, sizeof c->user, "%s", user);
	snprintf(c->pass, sizeof c->pass, "%s", pass ? pass : "");
	snprintf(c->account, sizeof c->account, "%s", account ? account : "");
	url = malloc(strlen(c->host) + 32);
	if (!url)
		return fail(ERR_MEMORY, NULL);
	sprintf(url, strchr(c->host, ':') ? "ftp://[%s]:%d/" : "ftp://%s:%d/", c->host, c->port);
	setup(c, url);
	curl_easy_setopt(c->curl, CURLOPT_NOBODY, 1L);
	r = run(c);
	free(url);
	if (r)
		return FTP_ERROR;
	if (curl_easy_getinfo(c->curl, CURLINFO_FTP_ENTRY_PATH, &entry) == CURLE_OK && entry
	    && entry[0] == '/')
		resolve(c, entry, c->cwd, sizeof c->cwd);
	else
		strcpy(c->cwd, "/");
	c->logged_in = 1;
	return 0;
}

int FtpLogout(int h)
{
	struct client *c = client(h, 0);

	if (!c)
		return FTP_ERROR;
	close_listing(c);
	if (c->curl)
		curl_easy_cleanup(c->curl);	/* says QUIT on the open connection */
	c->curl = NULL;
	c->logged_in = 0;
	c->user[0] = c->pass[0] = c->account[0] = 0;
	return 0;
}

int FtpDisconnect(int h)
{
	struct client *c = client(h, 0);

	if (!c)
		return FTP_ERROR;
	close_listing(c);
	if (c->curl)
		curl_easy_cleanup(c->curl);
	memset(c, 0, sizeof *c);
	return 0;
}

void FtpUninitialize(void)
{
	int h;

	for (h = 1; h <= MAX_CLIENTS && initialised; h++)
		if (clients[h - 1].used)
			FtpDisconnect(h);
	initialised = 0;
}

int FtpSetFileType(int h, int type)
{
	struct client *c = client(h, 0);

	if (!c)
		return FTP_ERROR;
	if (type != FILE_TYPE_IMAGE)	/* transfers are binary, the only type clsCSFTP sets */
		return fail(ERR_PARAM, "file type");
	return 0;
}

int FtpChangeDirectory(int h, const char *dir)
{
	struct client *c = client(h, 1);
	char path[2048];

	if (!c)
		return FTP_ERROR;
	if (!dir || !dir[0])
		return fail(ERR_PARAM, NULL);
	if (resolve(c, dir, path, sizeof path) || check_folder(c, path))
		return FTP_ERROR;
	strcpy(c->cwd, path);
	return 0;
}

int FtpChangeDirectoryUp(int h)
{
	struct client *c = client(h, 1);
	char path[2048];

	if (!c || resolve(c, "..", path, sizeof path) || check_folder(c, path))
		return FTP_ERROR;
	strcpy(c->cwd, path);
	return 0;
}

int FtpGetFile(int h, const char *local, const char *remote, int append)
{
	struct client *c = client(h, 1);
	char path[2048], *url;
	FILE *f;
	int r;

	if (!c || !local || !local[0] || !remote || !remote[0])
		return c ? fail(ERR_PARAM, NULL) : FTP_ERROR;
	if (resolve(c, remote, path, sizeof path))
		return FTP_ERROR;
	url = make_url(c, path, 0);
	if (!url)
		return fail(ERR_MEMORY, NULL);
	f = fopen(local, append ? "ab" : "wb");
	if (!f) {
		free(url);
		return fail(ERR_LOCAL, strerror(errno));
	}
	setup(c, url);
	curl_easy_setopt(c->curl, CURLOPT_WRITEDATA, f);
	r = run(c);
	if (fclose(f) && !r)
		r = fail(ERR_LOCAL, strerror(errno));
	if (r && !append)
		remove(local);
	free(url);
	return r;
}

int FtpPutFile(int h, const char *local, const char *remote, int append)
{
	struct client *c = client(h, 1);
	char path[2048], *url;
	struct stat st;
	FILE *f;
	int r;

	if (!c || !local || !local[0] || !remote || !remote[0])
		return c ? fail(ERR_PARAM, NULL) : FTP_ERROR;
	if (resolve(c, remote, path, sizeof path))
		return FTP_ERROR;
	f = fopen(local, "rb");
	if (!f || fstat(fileno(f), &st) || !S_ISREG(st.st_mode)) {
		r = fail(ERR_LOCAL, f ? "not a file" : strerror(errno));
		if (f)
			fclose(f);
		return r;
	}
	url = make_url(c, path, 0);
	if (!url) {
		fclose(f);
		return fail(ERR_MEMORY, NULL);
	}
	setup(c, url);
	curl_easy_setopt(c->curl, CURLOPT_UPLOAD, 1L);
	curl_easy_setopt(c->curl, CURLOPT_READDATA, f);
	curl_easy_setopt(c->curl, CURLOPT_INFILESIZE_LARGE, (curl_off_t)st.st_size);
	if (append)
		curl_easy_setopt(c->curl, CURLOPT_APPEND, 1L);
	r = run(c);
	fclose(f);
	free(url);
	return r;
}

int FtpRemoveFile(int h, const char *name)
{
	return command(h, "DELE", name);
}

int FtpCreateDirectory(int h, const char *dir)
{
	return command(h, "MKD", dir);
}

int FtpRemoveDirectory(int h, const char *dir)
{
	return command(h, "RMD", dir);
}

/* ---- folder listing ---- */

static size_t collect(char *data, size_t size, size_t n, void *user)
{
	struct buffer *b = user;
	char *p = realloc(b->data, b->len + size * n + 1);

	if (!p)
		return 0;
	memcpy(p + b->len, data, size * n);
	b->data = p;
	b->len += size * n;
	p[b->len] = 0;
	return size * n;
}

static int month_of(const char *s)
{
	static const char names[] = "JanFebMarAprMayJunJulAugSepOctNovDec";
	int i;

	if (strlen(s) != 3)
		return 0;
	for (i = 0; i < 12; i++)
		if (!strncasecmp(s, names + 3 * i, 3))
			return i + 1;
	return 0;
}

static void set_date(FTPFILESTATUS *f, int year, int mon, int day, int hour, int min)
{
	struct tm tm = { 0 };
	time_t t;

	tm.tm_year = year - 1900;
	tm.tm_mon = mon - 1;
	tm.tm_mday = day;
	tm.tm_hour = hour;
	tm.tm_min = min;
	t = timegm(&tm);
	gmtime_r(&t, &tm);
	f->stFileDate.wYear = (unsigned short)year;
	f->stFileDate.wMonth = (unsigned short)mon;
	f->stFileDate.wDay = (unsigned short)day;
	f->stFileDate.wHour = (unsigned short)hour;
	f->stFileDate.wMinute = (unsigned short)min;
	f->stFileDate.wDayOfWeek = (unsigned short)tm.tm_wday;
}

static int clamp(long long size)
{
	return size < 0 ? 0 : size > INT_MAX ? INT_MAX : (int)size;
}

/* "drwxr-xr-x 2 owner group 4096 Mar 05 10:20 name" (group may be missing, "HH:MM" or year). */
static int parse_unix(char *line, FTPFILESTATUS *f)
{
	char *tok[9], *start[9], *p = line, *name;
	int n = 0, m, i, hour = 0, min = 0, year;
	time_t now = time(NULL);
	struct tm tm;

	while (n < 9) {
		while (*p == ' ' || *p == '\t')
			p++;
		if (!*p)
			break;
		start[n] = p;
		while (*p && *p != ' ' && *p != '\t')
			p++;
		tok[n] = strndup(start[n], (size_t)(p - start[n]));
		n++;
	}
	for (m = 3; m < n - 3 && !month_of(tok[m]); m++)
		;
	if (n < 7 || m >= n - 3 || strlen(tok[0]) < 10 || !strchr("-dlcbps", tok[0][0])) {
		m = -1;
		goto done;
	}
	name = start[m + 3];
	if (tok[0][0] == 'l' && strstr(name, " -> "))
		*strstr(name, " -> ") = 0;
	snprintf(f->szFileName, sizeof f->szFileName, "%s", name);
	snprintf(f->szFileOwner, sizeof f->szFileOwner, "%s", tok[2]);
	if (m == 5)
		snprintf(f->szFileGroup, sizeof f->szFileGroup, "%s", tok[3]);
	f->bIsDirectory = tok[0][0] == 'd';
	f->dwFileSize = clamp(atoll(tok[m - 1]));
	f->dwFileLinks = atoi(tok[1]);
	for (i = 1; i < 10; i++)
		if (tok[0][i] != '-')
			f->dwFilePerms |= 1 << (9 - i);
	gmtime_r(&now, &tm);
	year = tm.tm_year + 1900;
	if (sscanf(tok[m + 2], "%d:%d", &hour, &min) == 2) {
		/* no year: the last 12 months, as ls writes it */
		if (month_of(tok[m]) > tm.tm_mon + 1
		    || (month_of(tok[m]) == tm.tm_mon + 1 && atoi(tok[m + 1]) > tm.tm_mday + 1))
			year--;
	} else {
		year = atoi(tok[m + 2]);
		hour = min = 0;
	}
	set_date(f, year, month_of(tok[m]), atoi(tok[m + 1]), hour, min);
done:
	for (i = 0; i < n; i++)
		free(tok[i]);
	return m > 0;
}

/* "03-05-13  10:20AM       <DIR>          name" or "... 1234 name" */
static int parse_dos(const char *line, FTPFILESTATUS *f)
{
	int mon, day, year, hour, min, pos = 0;
	char ampm[3] = "", what[32];

	if (sscanf(line, "%d-%d-%d %d:%d%2s %31s %n", &mon, &day, &year, &hour, &min, ampm, what,
		   &pos) < 7 || !pos || !line[pos])
		return 0;
	if (year < 70)
		year += 2000;
	else if (year < 100)
		year += 1900;
	if (!strcasecmp(ampm, "PM") && hour < 12)
		hour += 12;
	else if (!strcasecmp(ampm, "AM") && hour == 12)
		hour = 0;
	snprintf(f->szFileName, sizeof f->szFileName, "%s", line + pos);
	f->bIsDirectory = !strcmp(what, "<DIR>");
	f->dwFileSize = f->bIsDirectory ? 0 : clamp(atoll(what));
	set_date(f, year, mon, day, hour, min);
	return 1;
}

int FtpOpenDirectory(int h, const char *dir)
{
	struct client *c = client(h, 1);
	struct buffer b = { NULL, 0 };
	char path[2048], *url, *line, *save;
	int r;

	if (!c || resolve(c, dir && dir[0] ? dir : ".", path, sizeof path))
		return FTP_ERROR;
	close_listing(c);
	url = make_url(c, path, 1);
	if (!url)
		return fail(ERR_MEMORY, NULL);
	setup(c, url);
	curl_easy_setopt(c->curl, CURLOPT_WRITEFUNCTION, collect);
	curl_easy_setopt(c->curl, CURLOPT_WRITEDATA, &b);
	r = run(c);
	free(url);
	if (r) {
		free(b.data);
		return FTP_ERROR;
	}
	for (line = b.data ? strtok_r(b.data, "\r\n", &save) : NULL; line;
	     line = strtok_r(NULL, "\r\n", &save)) {
		FTPFILESTATUS f, *grown;
		memset(&f, 0, sizeof f);
		if (!(parse_unix(line, &f) || parse_dos(line, &f)))
			continue;
		if (!strcmp(f.szFileName, ".") || !strcmp(f.szFileName, ".."))
			continue;
		grown = realloc(c->list, (size_t)(c->count + 1) * sizeof f);
		if (!grown) {
			free(b.data);
			close_listing(c);
			return fail(ERR_MEMORY, NULL);
		}
		c->list = grown;
		c->list[c->count++] = f;
	}
	free(b.data);
	c->dir_open = 1;
	return 0;
}

int FtpGetFirstFile(int h, FTPFILESTATUS *status)
{
	struct client *c = client(h, 1);

	if (!c || !status)
		return c ? fail(ERR_PARAM, NULL) : FTP_ERROR;
	if (!c->dir_open)
		return fail(ERR_NODIR, NULL);
	c->next = 0;
	if (c->count == 0)
		return fail(ERR_NOFILES, NULL);
	*status = c->list[c->next++];
	return 1;
}

int FtpGetNextFile(int h, FTPFILESTATUS *status)
{
	struct client *c = client(h, 1);

	if (!c || !status)
		return 0;
	if (!c->dir_open) {
		fail(ERR_NODIR, NULL);
		return 0;
	}
	if (c->next >= c->count) {
		fail(ERR_NOFILES, NULL);
		return 0;
	}
	*status = c->list[c->next++];
	return 1;
}

int FtpCloseDirectory(int h)
{
	struct client *c = client(h, 1);

	if (!c)
		return FTP_ERROR;
	if (!c->dir_open)
		return fail(ERR_NODIR, NULL);
	close_listing(c);
	return 0;
}
