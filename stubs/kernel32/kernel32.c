/* Stand-in for the Windows kernel32.dll: GetWindowsDirectory, which clsPathUtil and clsCSPOP
   (CyvoLix) declare, GetTempPath, which the Word performers declare, and WritePrivateProfileString, with which EP's setup wizard writes
   autorun.inf (below), GetSystemDirectory and GetTickCount (at the end). GetWindowsDirectory's callers use the Windows folder as the last writable place for mail
   temp files and attachments (clsCSPOP.getTmpFilePath, verifyAttachPath, POP_Init's "<windir>\temp"),
   so the folder given is a writable one of this machine: $HOME, else /tmp. As the Windows call does,
   it returns the length copied (without the NUL), or the size needed (with the NUL) when the buffer
   is too small. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <time.h>
#include <stdio.h>
#include <stdlib.h>
#include <strings.h>
#include <dirent.h>
#include <libgen.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

unsigned int GetWindowsDirectory(char *buffer, unsigned int size)
{
	const char *dir = getenv("HOME");
	struct stat st;
	size_t len;

	if (!dir || dir[0] != '/' || stat(dir, &st) || !S_ISDIR(st.st_mode) || access(dir, W_OK))
		dir = "/tmp";
	len = strlen(dir);
	if (!buffer || len + 1 > size)
		return (unsigned int)(len + 1);
	memcpy(buffer, dir, len + 1);
	return (unsigned int)len;
}

/* Sets key=value in section [app] of an INI file, making the file, section or key as needed; a NULL
   value deletes the key, a NULL key the whole section. Lines are kept as they are and new ones end
   with CR LF, as Windows writes them. Returns 0 when the file cannot be read or written. */
static int is_section(const char *line, const char *app)
{
	size_t n = strlen(app);
	return line[0] == '[' && strncasecmp(line + 1, app, n) == 0 && line[n + 1] == ']';
}
static int is_key(const char *line, const char *key)
{
	size_t n = strlen(key);
	while (*line == ' ' || *line == '\t')
		line++;
	if (strncasecmp(line, key, n))
		return 0;
	line += n;
	while (*line == ' ' || *line == '\t')
		line++;
	return *line == '=';
}
/* File names are not case sensitive on Windows: an existing file whose name differs only in case is
   the one meant. */
static const char *find_file(const char *file, char *found, size_t size)
{
	char d[4096], b[4096];
	DIR *dir;
	struct dirent *e;

	snprintf(d, sizeof d, "%s", file);
	snprintf(b, sizeof b, "%s", file);
	if (!(dir = opendir(dirname(d))))
		return file;
	while ((e = readdir(dir))) {
		if (strcasecmp(e->d_name, basename(b)) == 0) {
			snprintf(d, sizeof d, "%s", file);
			snprintf(found, size, "%s/%s", dirname(d), e->d_name);
			file = found;
			break;
		}
	}
	closedir(dir);
	return file;
}
int WritePrivateProfileString(const char *app, const char *key, const char *value, const char *file)
{
	char **lines = NULL, buf[4096], found[4096];
	size_t count = 0, i;
	long sec = -1, end = -1, at = -1;
	FILE *f = fopen(file = find_file(file, found, sizeof found), "r");

	if (!app)
		return 0;
	while (f && fgets(buf, sizeof buf, f)) {
		buf[strcspn(buf, "\r\n")] = 0;
		lines = realloc(lines, (count + 1) * sizeof *lines);
		lines[count++] = strdup(buf);
	}
	if (f)
		fclose(f);
	for (i = 0; i < count; i++) {
		if (lines[i][0] == '[') {
			if (sec >= 0 && end < 0)
				end = (long)i;
			if (sec < 0 && is_section(lines[i], app))
				sec = (long)i;
		} else if (sec >= 0 && end < 0 && at < 0 && key && is_key(lines[i], key))
			at = (long)i;
	}
	if (sec >= 0 && end < 0)
		end = (long)count;
	f = fopen(file, "w");
	if (!f)
		return 0;
	for (i = 0; i < count; i++) {
		int in_sec = sec >= 0 && (long)i >= sec && (long)i < end;
		if (in_sec && !key)
			continue;
		if ((long)i == at) {
			if (value)
				fprintf(f, "%s=%s\r\n", key, value);
		} else
			fprintf(f, "%s\r\n", lines[i]);
		if (key && value && at < 0 && sec >= 0 && (long)i == end - 1)
			fprintf(f, "%s=%s\r\n", key, value);
		free(lines[i]);
	}
	if (sec < 0 && key && value)
		fprintf(f, "[%s]\r\n%s=%s\r\n", app, key, value);
	free(lines);
	return fclose(f) == 0;
}

/* GetTempPath, declared by the Word performers (EPWord10, ZalbeVia): the folder for temporary files, with its
   separator at the end as Windows gives it: $TMPDIR, else /tmp. Returns the length copied
   (without the NUL), or the size needed when the buffer is too small. */
unsigned int GetTempPath(unsigned int size, char *buffer)
{
	const char *dir = getenv("TMPDIR");
	size_t len;

	if (!dir || dir[0] != '/')
		dir = "/tmp";
	len = strlen(dir);
	if (dir[len - 1] == '/')
		len--;
	if (!buffer || len + 2 > size)
		return (unsigned int)(len + 2);
	memcpy(buffer, dir, len);
	buffer[len] = '/';
	buffer[len + 1] = 0;
	return (unsigned int)(len + 1);
}

/* GetSystemDirectory, declared by the on-screen keyboard performer (EPOSK), which looks there for
   the keyboard program: the folder of the system's stand-ins, that is of this library (and of
   the osk.exe stand-in). Returns the length copied, or the size needed when the buffer is too
   small. */
unsigned int GetSystemDirectory(char *buffer, unsigned int size)
{
	Dl_info info;
	char dir[4096];
	const char *slash;
	size_t len;

	if (!dladdr((void *)GetSystemDirectory, &info) || !info.dli_fname || !(slash = strrchr(info.dli_fname, '/')))
		return 0;
	len = (size_t)(slash - info.dli_fname);
	snprintf(dir, sizeof dir, "%.*s", (int)len, info.dli_fname);
	if (!buffer || len + 1 > size)
		return (unsigned int)(len + 1);
	memcpy(buffer, dir, len + 1);
	return (unsigned int)len;
}

/* GetTickCount, declared by the Mover (EPMover): the milliseconds since the system started,
   wrapping at 2^32 as Windows' count does. */
unsigned int GetTickCount(void)
{
	struct timespec ts;

	clock_gettime(CLOCK_MONOTONIC, &ts);
	return (unsigned int)((unsigned long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
}
