/* Stand-in for OSKUtil.dll (fnOpenOSK) and OSK2k.dll (fnOpenOSK2k; EPOSK.dll.config maps it here), with
   which the on-screen keyboard performer (EPOSK) starts Windows' on-screen keyboard program and
   gets the keyboard's window for its host form to hold. Both start the program named and wait for
   it; the name is a Windows one (the performer gives it in lower case, with '\' before "osk.exe"), so
   '\' is a separator and each part is found whatever its case. The program here (stubs/osk/osk.exe)
   has no window of its own: the keyboard's window, class "OSKMainClass", titled with the caption
   given, is made in the table of the user32 stand-in (libuser32.so beside this library), where the
   performer's user32 calls (SetParent, SetWindowPos, GetWindowRect) find it. The keyboard runs once:
   while its window exists, it is given again. fnOpenOSK places it at the rectangle given and leaves
   that rectangle as the keyboard's; fnOpenOSK2k places it at the top left corner with the keyboard's
   size. Both give 0 when the program cannot be found or fails. */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <sys/wait.h>

#define KBD_WIDTH 600
#define KBD_HEIGHT 300

extern char **environ;

typedef intptr_t (*CREATEWINDOWEX)(int, const char *, const char *, int, int, int, int, int, intptr_t, intptr_t,
	intptr_t, intptr_t);
typedef int (*ISWINDOW)(intptr_t);
typedef int (*SETPARENT)(intptr_t, intptr_t);
typedef int (*SETWINDOWTEXT)(intptr_t, const char *);
typedef int (*SETWINDOWPOS)(intptr_t, intptr_t, int, int, int, int, int);

static intptr_t kbd;

static void *user32(const char *fn)
{
	static void *lib;
	Dl_info info;
	char path[4096];
	const char *slash;

	if (!lib)
	{
		if (!dladdr((void *)user32, &info) || !info.dli_fname || !(slash = strrchr(info.dli_fname, '/')))
			return NULL;
		snprintf(path, sizeof path, "%.*s/libuser32.so", (int)(slash - info.dli_fname), info.dli_fname);
		if (!(lib = dlopen(path, RTLD_NOW)))
			return NULL;
	}
	return dlsym(lib, fn);
}

/* The path of a Windows file name. */
static int find_path(const char *name, char *path, size_t size)
{
	size_t len = 0;
	DIR *dir;
	struct dirent *e;
	int found;

	if (*name == '/' || *name == '\\')
		path[0] = 0;
	else
		len = (size_t)snprintf(path, size, ".");
	while (*name)
	{
		size_t n = strcspn(name, "/\\");
		if (n > 0)
		{
			if (!(dir = opendir(len ? path : "/")))
				return 0;
			found = 0;
			while (!found && (e = readdir(dir)))
				if (strlen(e->d_name) == n && strncasecmp(e->d_name, name, n) == 0)
				{
					len += (size_t)snprintf(path + len, size - len, "/%s", e->d_name);
					found = 1;
				}
			closedir(dir);
			if (!found || len >= size)
				return 0;
		}
		name += n;
		if (*name)
			name++;
	}
	return 1;
}

static int run(const char *file)
{
	char path[4096];
	char *argv[2];
	pid_t pid;
	int status;

	if (!file || !find_path(file, path, sizeof path))
		return 0;
	argv[0] = path;
	argv[1] = NULL;
	if (posix_spawn(&pid, path, NULL, NULL, argv, environ))
		return 0;
	return waitpid(pid, &status, 0) == pid && WIFEXITED(status) && WEXITSTATUS(status) == 0;
}

static intptr_t open_osk(const char *file, const char *caption, int x, int y, int cx, int cy)
{
	CREATEWINDOWEX create = (CREATEWINDOWEX)user32("CreateWindowEx");
	ISWINDOW is_window = (ISWINDOW)user32("IsWindow");
	SETPARENT set_parent = (SETPARENT)user32("SetParent");
	SETWINDOWTEXT set_text = (SETWINDOWTEXT)user32("SetWindowText");
	SETWINDOWPOS set_pos = (SETWINDOWPOS)user32("SetWindowPos");

	if (!create || !is_window || !set_parent || !set_text || !set_pos || !run(file))
		return 0;
	if (kbd && is_window(kbd))
	{
		set_parent(kbd, 0);
		set_text(kbd, caption);
		set_pos(kbd, 0, x, y, cx, cy, 0);
	}
	else
		kbd = create(0, "OSKMainClass", caption, 0, x, y, cx, cy, 0, 0, 0, 0);
	return kbd;
}

intptr_t fnOpenOSK(const char *file, const char *caption, int *left, int *top, int *right, int *bottom)
{
	return open_osk(file, caption, *left, *top, *right - *left, *bottom - *top);
}

intptr_t fnOpenOSK2k(const char *file, const char *caption)
{
	return open_osk(file, caption, 0, 0, KBD_WIDTH, KBD_HEIGHT);
}
