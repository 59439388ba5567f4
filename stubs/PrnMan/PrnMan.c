/* Stand-in for PrnMan.dll, the print-job monitor behind DralaRex's PrintWatch (DralaRex/src/FRMRES.cs).
   The Windows spooler and its printers are not here, so this library is a small spooler of its own:
   a printer is a folder below $PRNMAN_SPOOL (default /tmp/PrnMan), and a file put into that folder is a
   print job of that printer (user: the file's owner; document: the file name; pages: its parts separated
   by form feeds). While a printer is monitored, a thread takes new files as jobs, spools them, prints one
   page every $PRNMAN_TICK_MS milliseconds (default 1000), deletes each file printed, and posts to the
   monitor window the WM_USER+n messages FRMRES handles, a text in the window caption as SetWindowText
   puts it there. The window is a Mono Windows Forms window, reached through Mono's own runtime (the
   library is loaded into it), in the application domain that started the monitor: see post_message. Return codes are Windows error numbers: 0 success,
   6 (invalid handle) for a job no longer queued, 1801 (invalid printer name) for a printer without a
   folder. */
#include <dirent.h>
#include <limits.h>
#include <pthread.h>
#include <pwd.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>
#include <mono/jit/jit.h>
#include <mono/metadata/debug-helpers.h>
#include <mono/metadata/threads.h>

/* Mono's GC-safe regions (mono-threads-api): a thread that has joined the runtime is in a safe region
   while it runs only native code, so a collection does not wait for it. */
void *mono_threads_enter_gc_safe_region(void **stackdata);
void mono_threads_exit_gc_safe_region(void *cookie, void **stackdata);
void *mono_threads_enter_gc_unsafe_region(void **stackdata);
void mono_threads_exit_gc_unsafe_region(void *cookie, void **stackdata);

#define WM_USER 0x400
#define PRINTER_NAME (WM_USER + 100)
#define SHARE_NAME (WM_USER + 101)
#define FIELD_STATUS (WM_USER + 102)
#define JOB_USER_NAME (WM_USER + 103)
#define JOB_DOCUMENT (WM_USER + 104)
#define JOB_TOTAL_PAGES (WM_USER + 105)
#define JOB_PAGES_PRINTED (WM_USER + 106)
#define JOB_SUBMITTED (WM_USER + 107)
#define JOB_STATUS (WM_USER + 108)
#define JOB_SIZE (WM_USER + 110)
#define MONITOR_START (WM_USER + 200)
#define MONITOR_STOP (WM_USER + 201)

#define JOB_STATUS_SPOOLING 8
#define JOB_STATUS_PRINTING 16
#define JOB_STATUS_PRINTED 128
#define PRINTER_STATUS_PRINTING 0x400
#define MAX_JOBS 64

struct job {
	int id, pages, printed, size, status;
	char file[NAME_MAX + 1], user[64], submitted[32];
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct job jobs[MAX_JOBS];
static int njobs, next_id = 1, printer_status;
static char spool[PATH_MAX];
static volatile int stopping;
static int running;
static pthread_t thread;
static intptr_t wnd;
static MonoDomain *domain;

static MonoMethod *method(MonoClass *c, const char *desc)
{
	MonoMethodDesc *d = mono_method_desc_new(desc, 0);
	MonoMethod *m = mono_method_desc_search_in_class(d, c);

	mono_method_desc_free(d);
	return m;
}

/* typeof(generic<args>) */
static MonoObject *generic_type(MonoDomain *dom, const char *name, int n, MonoClass **args)
{
	MonoClass *type_class = mono_class_from_name(mono_get_corlib(), "System", "Type");
	MonoObject *t = (MonoObject *)mono_type_get_object(dom, mono_class_get_type(mono_class_from_name(mono_get_corlib(), "System", name)));
	MonoArray *a = mono_array_new(dom, type_class, n);
	MonoObject *exc = NULL;
	void *p[1] = { a };

	for (int i = 0; i < n; i++)
		mono_array_setref(a, i, (MonoObject *)mono_type_get_object(dom, mono_class_get_type(args[i])));
	t = mono_runtime_invoke(mono_object_get_virtual_method(t, method(type_class, ":MakeGenericType(Type[])")), t, p, &exc);
	return exc ? NULL : t;
}

static void post_to_window(long msg, long w, long l, const char *text);

/* Posts a message to the window as Windows' PostMessage does: the window's own thread gets it
   (Control.BeginInvoke) and sends it to the window there (Mono's XplatUI.SendMessage). A text is first
   made the window caption (Control.Text) the same way, so captions and messages keep their order. */
static void post_message(long msg, long w, long l, const char *text)
{
	void *stack, *cookie = mono_threads_enter_gc_unsafe_region(&stack);

	post_to_window(msg, w, l, text);
	mono_threads_exit_gc_unsafe_region(cookie, &stack);
}

static void post_to_window(long msg, long w, long l, const char *text)
{
	MonoDomain *dom = mono_domain_get();
	MonoImage *swf = mono_image_loaded("System.Windows.Forms");
	MonoClass *ctl_class, *del_class, *msg_class, *ip = mono_get_intptr_class();
	MonoObject *exc = NULL, *ctl, *del, *type;
	MonoArray *args;
	void *p[3];
	int m = (int)msg;

	if (!swf)
		return;
	ctl_class = mono_class_from_name(swf, "System.Windows.Forms", "Control");
	del_class = mono_class_from_name(mono_get_corlib(), "System", "Delegate");
	msg_class = mono_class_from_name(swf, "System.Windows.Forms", "Msg");
	p[0] = &wnd;
	ctl = mono_runtime_invoke(method(ctl_class, ":FromHandle(intptr)"), NULL, p, &exc);
	if (!ctl || exc)
		return;
	if (text)
	{
		MonoClass *str = mono_get_string_class();

		p[0] = generic_type(dom, "Action`1", 1, &str);
		p[1] = ctl;
		p[2] = mono_string_new(dom, "set_Text");
		del = mono_runtime_invoke(method(del_class, ":CreateDelegate(Type,object,string)"), NULL, p, &exc);
		if (!p[0] || !del || exc)
			return;
		args = mono_array_new(dom, mono_get_object_class(), 1);
		mono_array_setref(args, 0, mono_string_new(dom, text));
		p[0] = del;
		p[1] = args;
		mono_runtime_invoke(method(ctl_class, ":BeginInvoke(Delegate,object[])"), ctl, p, &exc);
	}
	{
		MonoClass *sig[5] = { ip, msg_class, ip, ip, ip };

		type = generic_type(dom, "Func`5", 5, sig);
	}
	p[0] = type;
	p[1] = mono_method_get_object(dom, method(mono_class_from_name(swf, "System.Windows.Forms", "XplatUI"), ":SendMessage(intptr,Msg,intptr,intptr)"), NULL);
	del = mono_runtime_invoke(method(del_class, ":CreateDelegate(Type,MethodInfo)"), NULL, p, &exc);
	if (!type || !del || exc)
		return;
	args = mono_array_new(dom, mono_get_object_class(), 4);
	mono_array_setref(args, 0, mono_value_box(dom, ip, &wnd));
	mono_array_setref(args, 1, mono_value_box(dom, msg_class, &m));
	mono_array_setref(args, 2, mono_value_box(dom, ip, &w));
	mono_array_setref(args, 3, mono_value_box(dom, ip, &l));
	p[0] = del;
	p[1] = args;
	mono_runtime_invoke(method(ctl_class, ":BeginInvoke(Delegate,object[])"), ctl, p, &exc);
}

static int known(const char *file)
{
	for (int i = 0; i < njobs; i++)
		if (!strcmp(jobs[i].file, file))
			return 1;
	return 0;
}

static int count_pages(const char *path)
{
	FILE *f = fopen(path, "rb");
	int c, last = '\f', pages = 0;

	if (!f)
		return 1;
	while ((c = fgetc(f)) != EOF)
	{
		if (c == '\f')
			pages++;
		last = c;
	}
	fclose(f);
	return pages + (last != '\f' || pages == 0);
}

static void remove_job(int i)
{
	char path[PATH_MAX];

	snprintf(path, sizeof path, "%s/%s", spool, jobs[i].file);
	unlink(path);
	memmove(&jobs[i], &jobs[i + 1], (njobs - i - 1) * sizeof jobs[0]);
	njobs--;
}

/* One step of the spooler: new files become jobs, jobs spooled last step get their pages, and the
   first ready job prints one page. */
static void step(void)
{
	DIR *d = opendir(spool);
	struct dirent *e;
	int printing = 0, status;

	for (int i = 0; i < njobs; i++)
	{
		struct job *j = &jobs[i];
		char path[PATH_MAX];

		snprintf(path, sizeof path, "%s/%s", spool, j->file);
		if (j->status == JOB_STATUS_SPOOLING)
		{
			j->pages = count_pages(path);
			j->status = 0;
			post_message(JOB_TOTAL_PAGES, j->pages, j->id, NULL);
			post_message(JOB_STATUS, j->status, j->id, NULL);
		}
		else if (!printing)
		{
			printing = 1;
			if (j->status != JOB_STATUS_PRINTING)
			{
				j->status = JOB_STATUS_PRINTING;
				post_message(JOB_STATUS, j->status, j->id, NULL);
			}
			else
			{
				post_message(JOB_PAGES_PRINTED, ++j->printed, j->id, NULL);
				if (j->printed >= j->pages)
				{
					post_message(JOB_STATUS, JOB_STATUS_PRINTED, j->id, NULL);
					remove_job(i--);
					printing = 0;
				}
			}
		}
	}
	while (d && (e = readdir(d)) && njobs < MAX_JOBS)
	{
		char path[PATH_MAX];
		struct stat st;
		struct passwd *pw;
		struct job *j = &jobs[njobs];
		time_t now = time(NULL);

		snprintf(path, sizeof path, "%s/%s", spool, e->d_name);
		if (e->d_name[0] == '.' || known(e->d_name) || stat(path, &st) || !S_ISREG(st.st_mode))
			continue;
		memset(j, 0, sizeof *j);
		j->id = next_id++;
		j->size = (int)st.st_size;
		j->status = JOB_STATUS_SPOOLING;
		snprintf(j->file, sizeof j->file, "%s", e->d_name);
		pw = getpwuid(st.st_uid);
		snprintf(j->user, sizeof j->user, "%s", pw ? pw->pw_name : "");
		strftime(j->submitted, sizeof j->submitted, "%Y-%m-%d %H:%M:%S", localtime(&now));
		njobs++;
		post_message(JOB_SUBMITTED, 0, j->id, j->submitted);
		post_message(JOB_USER_NAME, 0, j->id, j->user);
		post_message(JOB_DOCUMENT, 0, j->id, j->file);
		post_message(JOB_SIZE, j->size, j->id, NULL);
		post_message(JOB_STATUS, j->status, j->id, NULL);
	}
	if (d)
		closedir(d);
	status = printing ? PRINTER_STATUS_PRINTING : 0;
	if (status != printer_status)
		post_message(FIELD_STATUS, printer_status = status, 0, NULL);
}

static void *monitor(void *arg)
{
	const char *t = getenv("PRNMAN_TICK_MS");
	int tick = t && atoi(t) > 0 ? atoi(t) : 1000;
	MonoThread *mt = mono_thread_attach(domain);
	void *stack, *cookie = mono_threads_enter_gc_safe_region(&stack);

	while (!stopping)
	{
		for (int i = 0; i < tick / 10 && !stopping; i++)
			usleep(10000);
		pthread_mutex_lock(&lock);
		if (!stopping)
			step();
		pthread_mutex_unlock(&lock);
	}
	mono_threads_exit_gc_safe_region(cookie, &stack);
	mono_thread_detach(mt);
	return NULL;
}

void fnPrnManCloseMonitor(void)
{
	if (!running)
		return;
	stopping = 1;
	pthread_join(thread, NULL);
	running = 0;
	post_message(MONITOR_STOP, 0, 0, NULL);
}

int fnPrnManMonitor(void *hWnd, const char *printer)
{
	const char *root = getenv("PRNMAN_SPOOL");
	struct stat st;

	fnPrnManCloseMonitor();
	snprintf(spool, sizeof spool, "%s/%s", root && *root ? root : "/tmp/PrnMan", printer ? printer : "");
	njobs = 0;
	printer_status = 0;
	if (!printer || !*printer || strchr(printer, '/') || stat(spool, &st) || !S_ISDIR(st.st_mode))
		return 1801;
	wnd = (intptr_t)hWnd;
	domain = mono_domain_get();
	post_message(PRINTER_NAME, 0, 0, printer);
	post_message(SHARE_NAME, 0, 0, "");
	post_message(FIELD_STATUS, printer_status, 0, NULL);
	post_message(MONITOR_START, 0, 0, NULL);
	stopping = 0;
	if (pthread_create(&thread, NULL, monitor, NULL))
		return 1;
	running = 1;
	return 0;
}
int fnPrnManDeleteJob(int id)
{
	int ok = 0;

	pthread_mutex_lock(&lock);
	for (int i = 0; i < njobs && !ok; i++)
		if (jobs[i].id == id)
		{
			remove_job(i);
			ok = 1;
		}
	pthread_mutex_unlock(&lock);
	return ok;
}

int fnPrnManGetJobAttrs(int id, int *color, unsigned *pages, unsigned *printed, unsigned *copies, unsigned *status)
{
	int res = 6;

	pthread_mutex_lock(&lock);
	for (int i = 0; i < njobs; i++)
		if (jobs[i].id == id)
		{
			*color = 0;
			*pages = jobs[i].pages;
			*printed = jobs[i].printed;
			*copies = 1;
			*status = jobs[i].status;
			res = 0;
		}
	pthread_mutex_unlock(&lock);
	return res;
}

/* The job status bits as words; returns the length needed with the NUL. */
int fnPrnManGetJobStatusStr(int status, char *buf, int size)
{
	static const char *const names[] = { "Paused", "Error", "Deleting", "Spooling", "Printing", "Offline",
		"Paper out", "Printed", "Deleted", "Blocked", "User intervention", "Restarting", "Complete" };
	char s[256] = "";

	for (int i = 0; i < 13; i++)
		if (status & (1 << i))
		{
			if (*s)
				strcat(s, " - ");
			strcat(s, names[i]);
		}
	if (buf && size > 0)
		snprintf(buf, size, "%s", s);
	return (int)strlen(s) + 1;
}
